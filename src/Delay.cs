using UnityEngine;

/// <summary>
/// Hides this object in Start and turns it back on after delayTime seconds.
/// </summary>
public class Delay : MonoBehaviour
{
    public float delayTime = 1f;
    // Start is called before the first frame update
    void Start()
    {
        // Deactivating stops this component too, but the Invoke queued next still fires.
        gameObject.SetActiveRecursively(false);
        Invoke("DelayFunc", delayTime);
    }

    void DelayFunc()
    {
        gameObject.SetActiveRecursively(true);
    }
}
