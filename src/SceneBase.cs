/*
 * Base for scene roots. Setup moves the root to the origin, treats its first six children as
 * layers with fixed sorting orders, and tags the collision objects under Layer_5/Collision. Each
 * frame the first five layers shift in proportion to the stick man's position in the scene, which
 * gives a parallax effect; subclasses can replace this by overriding OnUpdate. The coordinate and
 * spawn getters read named transforms under Common.
 */
using UnityEngine;

/// <summary>
/// 场景基类
/// </summary>
public class SceneBase : MonoBehaviour
{
    private GameObject[] layers;

    public float[] LAYER_MOVEMENT_RANGE = new float[] { 0, 0.8f, 1.4f, 0.8f, 1 };

    private void Awake()
    {
        OnAwake();
    }

    protected virtual void OnAwake()
    {
        transform.position = Vector3.zero;

        //初始化层级
        layers = new GameObject[6];
        // Needs at least six children in order; GetChild throws if there are fewer.
        for (var i = 0; i < layers.Length; i++)
        {
            layers[i] = transform.GetChild(i).gameObject;
        }
        for (var i = 0; i < layers.Length; i++)
        {
            StickManUtils.SetLayerSorting(layers[i], GlobalDefine.SortingLayer.SCENE_LAYER_ORDERS[i]);
        }

        //初始化碰撞
        var collisions = transform.Find("Layer_5/Collision");
        if (collisions != null)
        {
            var boundary = collisions.Find("Boundary");
            // Every direct child except Boundary becomes Ground. Boundary itself is not tagged;
            // only its children get the Boundary tag.
            foreach (Transform tran in collisions)
            {
                if (tran != boundary)
                {
                    tran.tag = "Ground";
                }
            }
            if (boundary != null)
            {
                foreach (Transform tran in boundary)
                {
                    tran.tag = "Boundary";
                }
            }
        }
    }

    private void UpdateSceneLayersPosition()
    {
        float percentX = 1 - UFSingleton<GameplayManager>.Instance.GetStickManPositionInScene().x;
        float percentY = UFSingleton<GameplayManager>.Instance.GetStickManPositionInScene().y;

        // Stops at the fifth layer, so the sixth, which holds collision, never moves;
        // LAYER_MOVEMENT_RANGE has one entry per moving layer. Example: a range of 1.4 with an x
        // of 0.25 gives 1.4 * 7 * 0.75 = 7.35.
        for (int i = 0; i < layers.Length - 1; i++)
        {
            float offsetX = LAYER_MOVEMENT_RANGE[i] * 7 * percentX;
            float offsetY = LAYER_MOVEMENT_RANGE[i] * 7 * percentY;
            layers[i].transform.position = new Vector3(offsetX, offsetY, layers[i].transform.position.z);
        }
    }

    void Update()
    {
        OnUpdate();
    }

    protected virtual void OnUpdate()
    {
        UpdateSceneLayersPosition();
    }

    public Vector2 GetSceneOrigion()
    {
        return transform.Find("Common/Coordinate/LeftBottom").position;
    }

    public Vector2 GetSceneDest()
    {
        return transform.Find("Common/Coordinate/RightTop").position;
    }

    public Vector2 GetSceneSize()
    {
        return GetSceneDest() - GetSceneOrigion();
    }

    public Transform GetStickManSpawnPos()
    {
        return transform.Find("Common/PlayerPos");
    }

    public Transform GetStickManSpawnPosWithVehicle()
    {
        return transform.Find("Common/VehiclePos");
    }
}
