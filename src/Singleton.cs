/// <summary>
/// Singleton base for plain classes that are not MonoBehaviours: the instance is created on first
/// use. UFSingleton is the MonoBehaviour counterpart.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T _Instance;
    private static readonly object _lock = new object();

    public static T Instance
    {
        get
        {
            // The first check skips the lock on the common path. The second check inside the lock
            // stops two threads from both creating an instance.
            if (_Instance == null)
            {
                lock (_lock)
                {
                    if (_Instance == null)
                    {
                        _Instance = new T();
                    }
                }
            }
            return _Instance;
        }
    }
}
