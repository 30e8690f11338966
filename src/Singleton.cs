/// <summary>
/// Singleton base for plain classes that are not MonoBehaviours: the instance is created on first
/// use. UFSingleton is the MonoBehaviour counterpart.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T _Instance;

    public static T Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new T();
            }
            return _Instance;
        }
    }
}
