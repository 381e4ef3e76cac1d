/// <summary>
/// 池单例
/// </summary>
public class SingleTPool<T> : SimpleSingleton<T> where T : class, new()
{
}
