/// <summary>
/// 单例: 第一次使用时创建, 永不为空
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            // Created on the first read with the parameterless constructor; every later read
            // returns that same object.
            if (mInstance == null)
                mInstance = new T();
            return mInstance;
        }
    }
}
