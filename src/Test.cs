/*
 * Debug input hook: pressing Q calls SetBodyAngle(true) and pressing T calls SetBodyAngle(false)
 * on the assigned stickMan.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public StickManBase stickMan;
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Q))
        {
            stickMan.SetBodyAngle(true);
        }
        if(Input.GetKeyDown(KeyCode.T))
        {
            stickMan.SetBodyAngle(false);
        }
    }
}
