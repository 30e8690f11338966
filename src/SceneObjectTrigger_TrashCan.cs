/*
 * Holds a flies effect and a trash can transform; its Update is empty.
 */
using UnityEngine;

/// <summary>
/// 垃圾桶
/// </summary>
public class SceneObjectTrigger_TrashCan : SceneObjectStaticBase
{

    public GameObject fliesFx;
    public Transform trashCan;

    private void Update()
    {

    }

}
