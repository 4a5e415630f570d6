using UnityEngine;

/// <summary>
/// Unity工具类
/// </summary>
public static class UnityTools
{
	/// <summary>
	/// 加载子物体
	/// </summary>
	/// <param name="name">路径</param>
	public static Transform AddChild(string name)
	{
		// This overload has no parent; the local transform is reset on a root object, so it lands
		// at the world origin.
		Transform prefab = Resources.Load<Transform>(name);
		if (prefab == null)
		{
			Debug.LogErrorFormat("WindowTools: 找不到预设体[{0}]", name);
			return null;
		}

		Transform transform = GameObject.Instantiate(prefab);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;

		return transform;
	}
	
	/// <summary>
	/// 加载子物体
	/// </summary>
	/// <param name="name">路径</param>
	public static Transform AddChild(string name, GameObject parent)
	{
		return AddChild(name, parent.transform);
	}
	
	/// <summary>
	/// 加载子物体
	/// </summary>
	/// <param name="name">路径</param>
	public static Transform AddChild(string name, Component parent)
	{
		Transform prefab = Resources.Load<Transform>(name);
		if (prefab == null)
		{
			Debug.LogErrorFormat("WindowTools: 找不到预设体[{0}]", name);
			return null;
		}

		// The transform is reset again after instantiation so the child sits at the parent's
		// origin whatever the prefab's own values were.
		Transform transform = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity, parent.transform);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;

		return transform;
	}

	/// <summary>
	/// 加载子物体
	/// </summary>
	/// <param name="prefab">预设体</param>
	/// <param name="parent">父物体</param>
	public static Transform AddChild(GameObject prefab, GameObject parent)
	{
		return AddChild(prefab.transform, parent.transform);
	}

	/// <summary>
	/// 加载子物体
	/// </summary>
	/// <param name="prefab">预设体</param>
	/// <param name="parent">父物体</param>
	public static Transform AddChild(GameObject prefab, Component parent)
	{
		return AddChild(prefab.transform, parent);
	}

	/// <summary>
	/// 加载子物体
	/// </summary>
	/// <param name="prefab">预设体</param>
	/// <param name="parent">父物体</param>
	public static Transform AddChild(Component prefab, GameObject parent)
	{
		return AddChild(prefab, parent.transform);
	}

	/// <summary>
	/// 加载子物体
	/// </summary>
	/// <param name="prefab">预设体</param>
	/// <param name="parent">父物体</param>
	public static Transform AddChild(Component prefab, Component parent)
	{
		Transform transform = GameObject.Instantiate(prefab.transform, parent.transform);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;

		return transform;
	}

	/// <summary>
	/// 显隐
	/// </summary>
	/// <param name="target">目标</param>
	/// <param name="value">值</param>
	public static void SetActive(GameObject target, bool value)
	{
		target.SetActive(value);
	}

	/// <summary>
	/// 显隐
	/// </summary>
	/// <param name="target">目标</param>
	/// <param name="value">值</param>
	public static void SetActive(Component target, bool value)
	{
		target.gameObject.SetActive(value);
	}

	/// <summary>
	/// 设置split screen layer
	/// </summary>
	/// <param name="gameObject">游戏物体</param>
	/// <param name="layer">Layer</param>
	public static void SetLayer(GameObject gameObject, int layer)
	{
		SetLayer(gameObject.transform, layer);
	}

	/// <summary>
	/// 设置split screen layer
	/// </summary>
	/// <param name="target">目标</param>
	/// <param name="layer">Layer</param>
	public static void SetLayer(Component target, int layer)
	{
		target.gameObject.layer = layer;
		// Recurses through the whole subtree so every descendant shares the layer.
		for (int i = 0; i < target.transform.childCount; i++)
		{
			Transform child = target.transform.GetChild(i);
			SetLayer(child, layer);
		}
	}

	/// <summary>
	/// 删除
	/// </summary>
	/// <param name="target"></param>
	public static void Destroy(GameObject target)
	{
		GameObject.Destroy(target);
	}

	/// <summary>
	/// 删除
	/// </summary>
	/// <param name="target"></param>
	public static void Destroy(Component target)
	{
		// Destroys the whole GameObject, not only the component.
		GameObject.Destroy(target.gameObject);
	}

	/// <summary>
	/// 设置携带数据
	/// </summary>
	/// <param name="data"></param>
	public static void SetUserData(this GameObject gameObject, object data)
	{
		SetUserData(gameObject.transform, data);
	}

	/// <summary>
	/// 设置携带数据
	/// </summary>
	/// <param name="data"></param>
	public static void SetUserData(this Component component, object data)
	{
		// The UserData component is reused if present, so repeated calls overwrite earlier data.
		UserData userData = component.GetComponent<UserData>();
		if (userData == null)
		{
			userData = component.gameObject.AddComponent<UserData>();
		}
		userData.Data = data;
	}

	/// <summary>
	/// 获取携带数据
	/// </summary>
	public static T GetUserData<T>(this GameObject gameObject)
	{
		return GetUserData<T>(gameObject.transform);
	}

	/// <summary>
	/// 获取携带数据
	/// </summary>
	public static T GetUserData<T>(this Component component)
	{
		UserData userData = component.GetComponent<UserData>();
		// A cast to the wrong T throws; missing UserData yields default(T).
		return userData ? (T)userData.Data : default(T);
	}

	/// <summary>
	/// 获取或添加组件
	/// </summary>
	/// <typeparam name="T">组件类型</typeparam>
	/// <param name="component"></param>
	/// <returns></returns>
	public static T AddComponent<T>(this Component component) where T : Component
	{
		// Despite the "get or add" summary, this always adds a new component, even when one of
		// that type already exists.
		return component.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// 获取指定路径组件
	/// </summary>
	/// <typeparam name="T">组件类型</typeparam>
	/// <param name="gameObject"></param>
	/// <param name="path">路径</param>
	/// <returns></returns>
	public static T GetComponent<T>(this GameObject gameObject, string path) where T : Component
	{
		return GetComponent<T>(gameObject.transform, path);
	}

	/// <summary>
	/// 获取指定路径组件
	/// </summary>
	/// <typeparam name="T">组件类型</typeparam>
	/// <param name="component"></param>
	/// <param name="path">路径</param>
	/// <returns></returns>
	public static T GetComponent<T>(this Component component, string path) where T : Component
	{
		// A path that finds no transform returns null instead of throwing.
		Transform target = component.transform.Find(path);
		if (target == null)
			return null;

		return target.GetComponent<T>();
	}
}
