/*
 * Drops a hidden stone when something enters the trigger while scene objects may act. The stone is
 * shown, sent down at 5 units per second and given the configured mass. Only the first entry after
 * a reset does this, since ResetData moves the stone back to origionPos and hides it.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 巨石
/// </summary>
public class SceneObjectTrigger_GiantStone : SceneObjectStaticBase
{

    public GameObject stone;
    public Transform origionPos;

    private float mass;

    protected override void InitialComponent()
    {
        base.InitialComponent();
        mass = 1000;
    }

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);

        if (configData != null && configData.Length > 0)
        {
            // Divided by 10, so a config of 10000 gives the default of 1000.
            mass = configData[0] / 10;
        }
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive())
        {
            return;
        }

        base._OnTriggerEnter(targetGo);

        if (!stone.activeSelf)
        {
            stone.SetActive(true);
            stone.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
            stone.GetComponent<Rigidbody2D>().mass = mass;
        }
    }

    protected override void ResetData()
    {
        base.ResetData();

        stone.transform.position = origionPos.position;
        stone.SetActive(false);
    }
}
