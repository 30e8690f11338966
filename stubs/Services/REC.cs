// Stand-in for the native screen recorder (REC) that VideoTapePage starts and stops: nothing is
// recorded here; it only keeps whether a recording is running.
using UnityEngine;

public class REC : MonoBehaviour
{
    private static REC _instance;

    /// <summary>
    /// Nothing places a recorder in the scenes, so one is created on first use, as UFSingleton
    /// does, and kept across scene loads.
    /// </summary>
    public static REC instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("REC").AddComponent<REC>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public void StartRecord()
    {
        Debug.Log("[REC stand-in] recording started (nothing is recorded)");
    }

    public void StopRecord()
    {
        Debug.Log("[REC stand-in] recording stopped");
    }
}
