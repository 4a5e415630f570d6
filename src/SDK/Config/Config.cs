/*
 * Reads key=value text into a string dictionary and answers lookups from it. The text comes
 * through Unity's WWW when the path contains "://", and from a local file otherwise. load must run
 * before getField returns anything, and getPath builds a path under one of Unity's standard
 * folders.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace SDK.Config
{
	public abstract class ConfigBase<T> 
	{
		public Dictionary<string, T> _config = new Dictionary<string, T>();
		public abstract void load(string path);

		public abstract string getField(string key);
	}

	public class ConfigProperty : ConfigBase<string>
	{
		public override void load(string path)
		{
			string resultText;
			if (path.Contains("://"))
			{

				WWW www = new WWW(path);
				// Busy-waits, blocking the calling thread until the download finishes.
				while (!www.isDone) { }
				// On error nothing is added and the dictionary keeps its previous contents.
				if (!String.IsNullOrEmpty(www.error))
				{
					Debug.LogError("ConfigProperty error:\n" + www.error);
					www.Dispose();
					return;
				}
				resultText = www.text;
				www.Dispose();
				Debug.Log("ConfigProperty\n" +resultText);
			}
			else
				resultText = File.ReadAllText(path);

			if (String.IsNullOrEmpty(resultText)) return;
		    try
			{
				// One pair a line, split at its first '='. CR and LF both end a line, and blank
				// lines are skipped, so CRLF files read the same.
				string[] lines=  resultText.Split("\n\r".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				
				for (int i = 0; i < lines.Length; i++)
				{
					// A line without '=' has no value and is dropped.
					int split = lines[i].IndexOf('=');
					if (split < 0)
						continue;

					// Nothing is trimmed: "host=a=b" gives key "host" and value "a=b", while "a =
					// b" gives key "a " and value " b".
					string key = lines[i].Substring(0, split);
					if (String.IsNullOrEmpty(key)) return;
					string first = key.Substring(0, 1);
					// A key starting with '#' skips its whole line.
					if ( first.Equals("#"))
						continue;

					string value = lines[i].Substring(split + 1);
					// A repeated key makes Add throw; the catch logs it, earlier pairs stay and
					// later lines are not read.
					_config.Add(key, value);
				}

			}
			catch (Exception e)
			{
				Debug.Log(e.ToString());
			}
		}

		public override string getField(string key)
		{
			// A missing key and an empty value both return an empty string.
			return _config == null || !_config.ContainsKey(key) ? string.Empty : _config[key];
		}

		public string getPath(ConfigEnum folder, string file)
		{
			switch (folder)
			{
				case ConfigEnum.DATA_PATH:
					return Path.Combine(Application.dataPath, file);
				case ConfigEnum.PERSISTENT_DATA_PATH:
					return Path.Combine(Application.persistentDataPath, file);
				case ConfigEnum.STREAM_ASSETS_PATH:
					return Path.Combine(Application.streamingAssetsPath, file);
				case ConfigEnum.TEMPORARY_CACHE_PATH:
					return Path.Combine(Application.temporaryCachePath, file);
				default:
					throw new ArgumentNullException();
			}
			
		}

		~ConfigProperty()
		{
			_config.Clear();
			_config = null;
		}
	}

	/// <summary>
	/// 暂时未实现
	/// </summary>
	public class TxtConfig : ConfigBase<string>
	{
	    public override void load(string path)
	    {
	        throw new NotImplementedException();
	    }

	    public override string getField(string key)
	    {
	        throw new NotImplementedException();
	    }
	}
}
