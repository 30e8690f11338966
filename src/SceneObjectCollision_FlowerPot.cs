/*
 * Activates on any collision. When the hit passes CheckCollision with a threshold of 100, it hides
 * the leaves and shows a leaf effect at the pot.
 */
using UnityEngine;

public class SceneObjectCollision_FlowerPot : SceneObjectCollisionBase
{
    //初始状态
    public GameObject leaves;
    protected override void _OnCollisionEnter(Collision2D collision)
    {
        base._OnCollisionEnter(collision);
        if (StickManUtils.CheckCollision(collision, 100))
        {
            leaves.gameObject.SetActive(false);
            FxManager.Instance.ShowFx(ResourceManager.EffectsResName.Leaves.ToString(), transform.position);
        }
    }
}
