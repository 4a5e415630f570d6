using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 资源管理器
/// </summary>
public class ResourcesManager : Singleton<ResourcesManager>
{
	/// <summary>
	/// AssetBundle 字典
	/// </summary>
	private Dictionary<string, AssetBundle> mAssetBundles = new Dictionary<string, AssetBundle>();

	/// <summary>
	/// 资源下载完毕
	/// </summary>
	public void OnAssetBundle(string name, AssetBundle assetBundle)
	{
		// A later bundle with the same name replaces the earlier entry in the dictionary without
		// unloading it.
		mAssetBundles[name] = assetBundle;
	}

	/// <summary>
	/// 资源加载
	/// </summary>
	/// <param name="type">类型</param>
	/// <param name="name">名称</param>
	public T Load<T>(string type, string name) where T : Object
	{
		AssetBundle assetBundle = null;
		// The key is the type argument, not the asset name; with no bundle for that type the asset
		// falls back to Resources under the same name.
		if (mAssetBundles.TryGetValue(type, out assetBundle))
		{
			return assetBundle.LoadAsset(name, typeof(T)) as T;
		}

		return Resources.Load<T>(name);
	}

	/// <summary>
	/// 资源清理
	/// </summary>
	public void Clear()
	{
		Resources.UnloadUnusedAssets();
	}
}
