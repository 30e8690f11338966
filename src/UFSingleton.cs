/*
 * Gives each subclass one lazily found-or-created instance. The first read of Instance looks for
 * an existing component of type T and, failing that, adds one to a new GameObject, which is then
 * kept across scene loads.
 */
using UnityEngine;

/// <summary>
/// 单例基类，场景中没有实例时自动创建
/// </summary>
public class UFSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _Instance;
    private static readonly object _lock = new object();

    public static T Instance
    {
        get
        {
            if (_Instance == null)
            {
                lock (_lock)
                {
                    if (_Instance == null)
                    {
                        _Instance = FindObjectOfType(typeof(T)) as T;
                        if (_Instance == null)
                        {
                            string typeName = typeof(T).ToString();
                            // Keeps only the text after the last dot, so a type named
                            // Game.AudioManager gives an object named AudioManager.
                            string objName = typeName.Substring(typeName.LastIndexOf('.') + 1);
                            _Instance = new GameObject(objName).AddComponent<T>();
                            DebugTools.LogDetail("创建实例：" + objName);
                        }
                        DontDestroyOnLoad(_Instance.gameObject);
                    }
                }
            }
            return _Instance;
        }
    }
}
