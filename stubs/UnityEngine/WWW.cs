// Stand-in for the Unity engine (UnityEngine.WWW): answers from files under stubs/www/<host>/<path>
// (the stand-in for the announcement web server); an unknown URL gives an error.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public bool isDone = true;
        public string error;
        public byte[] bytes;

        public WWW(string url)
        {
            string file = null;
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri))
                file = uri.IsFile ? uri.LocalPath : Path.Combine(Application.dataPath, "..", "stubs", "www", uri.Host, uri.AbsolutePath.TrimStart('/'));
            if (file != null && File.Exists(file))
                bytes = File.ReadAllBytes(file);
            else
                error = "404 Not Found: " + url;
        }

        public string text
        {
            get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>Lets go of what was downloaded.</summary>
        public void Dispose()
        {
            bytes = null;
        }
    }
}
