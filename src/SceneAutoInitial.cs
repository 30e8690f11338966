/*
 * Holds a scene auto-type setting. Its recursive helper walks a transform tree and gives a
 * BoxCollider2D to every object that has a SpriteRenderer but no BoxCollider2D.
 */
using UnityEngine;

/// <summary>
/// 自动初始化场景内元素类型(代码或Unity界面内配置)
/// </summary>
public class SceneAutoInitial : MonoBehaviour
{

    public SceneAutoType autoType;

    void Start()
    {

    }

    private void AddCollider2D(Transform tran)
    {
        if (tran == null)
        {
            return;
        }
        if (tran.GetComponent<SpriteRenderer>() != null && tran.GetComponent<BoxCollider2D>() == null)
            tran.gameObject.AddComponent<BoxCollider2D>();
        if (tran.childCount == 0)
        {
            return;
        }
        foreach (Transform childTran in tran)
        {
            AddCollider2D(childTran);
        }
    }

}
