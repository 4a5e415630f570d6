namespace SDK.Config
{
	/// <summary>
	/// ConfigProperty.getPath 使用的目录
	/// </summary>
	public enum ConfigEnum
	{
		DATA_PATH,
		PERSISTENT_DATA_PATH,
		STREAM_ASSETS_PATH,
		TEMPORARY_CACHE_PATH,
	}
}
