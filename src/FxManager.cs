/*
 * Plays visual effects taken from an object pool. Initial has to run first: it loads the effect
 * prefabs from Resources and registers each with the pool under a tag and cache count read from
 * its name. Each show method requests an instance by tag, places it and hands it back to the
 * pool's ReplaceObject with a delay. That delay is the fixed constant, or the given duration for
 * effects that follow the stick man.
 */
using UnityEngine;
using UnityFramework.UI;

public class FxManager : UFSingleton<FxManager>
{
    /// <summary>
    /// Delay passed to ReplaceObject by every show method except ShowFxWithStickMan.
    /// </summary>
    private const float FX_REPLACE_WAIT_TIME = 3f;
    /// <summary>
    /// Cache count used when a prefab name has no valid numeric suffix.
    /// </summary>
    private const int DEFAULT_FX_CACHE_NUMBER = 5;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Initial()
    {
        AddFxToObjectPool();
    }

    /// <summary>
    /// 播放一个特效
    /// </summary>
    /// <param name="fxTag"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    public GameObject ShowFx(string fxTag, Vector3 position)
    {
        GameObject ret = UFSingleton<UFObjectsPool>.Instance.RequestObject(fxTag);
        // The pool can return no instance for the tag; callers then get null.
        if (ret == null)
        {
            return null;
        }

        ret.transform.position = position;
        // Scale is reset because the scale overload can leave a custom scale on pooled instances
        // of the same tag.
        ret.transform.localScale = Vector3.one;
        UFSingleton<UFObjectsPool>.Instance.ReplaceObject(ret,FX_REPLACE_WAIT_TIME);

        return ret;
    }

    /// <summary>
    /// 播放一个特效
    /// </summary>
    /// <param name="fxTag"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    public GameObject ShowFx(string fxTag, Vector3 position, Vector3 scale)
    {
        GameObject ret = UFSingleton<UFObjectsPool>.Instance.RequestObject(fxTag);
        if (ret == null)
        {
            return null;
        }

        ret.transform.position = position;
        ret.transform.localScale = scale;
        UFSingleton<UFObjectsPool>.Instance.ReplaceObject(ret, FX_REPLACE_WAIT_TIME);

        return ret;
    }

    public GameObject ShowUIFx(string fxTag, Vector3 position, UIFormBase uiForm)
    {
        GameObject ret = UFSingleton<UFObjectsPool>.Instance.RequestObject(fxTag);
        if (ret == null)
        {
            return null;
        }

        ret.transform.position = position;
        ret.transform.localScale = Vector3.one;
        UFSingleton<UFObjectsPool>.Instance.ReplaceObject(ret, FX_REPLACE_WAIT_TIME);

        // The "=" mode puts the effect's sorting order equal to the form's current order, so it
        // draws at that form's level.
        StickManUtils.SetFxSortingOrder(ret, uiForm.currentOrder, "=");
        return ret;
    }

    public void ShowFxWithStickMan(string fxTag, float duration)
    {
        GameObject ret = UFSingleton<UFObjectsPool>.Instance.RequestObject(fxTag);
        if (ret == null)
        {
            return;
        }

        // The effect starts at the stick man's position and follows it through
        // FxScript_FollowTarget.
        ret.transform.position = UFSingleton<GameplayManager>.Instance.GetStickManPosition();
        UFSingleton<UFObjectsPool>.Instance.ReplaceObject(ret, duration);
        // The component is reused when an earlier call already added it to this pooled instance.
        var fxScript = ret.GetComponent<FxScript_FollowTarget>();
        if (fxScript == null)
        {
            fxScript = ret.AddComponent<FxScript_FollowTarget>();
        }
        fxScript.Initial(UFSingleton<GameplayManager>.Instance.GetStickMan().transform, UFSingleton<GameplayManager>.Instance.GetStickMan().GetRigidBody(), Vector3.zero);
    }

    public GameObject ShowFx(string fxTag, Vector3 position, Vector3 eulerAngle, Vector3 localScale)
    {
        GameObject ret = UFSingleton<UFObjectsPool>.Instance.RequestObject(fxTag);
        // Unlike the other overloads, this one asserts on a missing instance instead of returning
        // null.
        Asserts.Assert(ret != null);

        ret.transform.position = position;
        // This is the only overload that sets rotation; the others keep whatever rotation the
        // instance already has.
        ret.transform.eulerAngles = eulerAngle;
        ret.transform.localScale = localScale;
        UFSingleton<UFObjectsPool>.Instance.ReplaceObject(ret, FX_REPLACE_WAIT_TIME);

        return ret;
    }

    /// <summary>
    /// 添加特效到对象池
    /// </summary>
    private void AddFxToObjectPool()
    {
        //加载特效资源
        //Resources.LoadAll(string path) <= 这个方法加载出的Object编辑器模式下，Object.name会把 ".prefab"后缀名也加在name字段后！
        //Resources.LoadAll返回UnityEngine.Object[]
        string path = "Prefabs/GameFx";
        GameObject[] gameFx = Resources.LoadAll<GameObject>(path);

        for (int i = 0; i < gameFx.Length; i++)
        {
            var prefabName = gameFx[i].name;
            // Example: "Hit_8" gives tag "Hit" and 8 cached copies. "Hit" or "Hit_big" gives tag
            // "Hit" and 5 copies. "A_B_3" splits into three parts, so it gives tag "A" and 5
            // copies.
            var result = prefabName.Split('_');
            var realPrefabName = result[0];
            int cacheNumber;
            if(result.Length == 2)
            {
                if (!int.TryParse(result[1], out cacheNumber))
                {
                    cacheNumber = DEFAULT_FX_CACHE_NUMBER;
                }                
            }
            else
            {
                cacheNumber = DEFAULT_FX_CACHE_NUMBER;
            }            
            UFSingleton<UFObjectsPool>.Instance.AddObjectToCaches(realPrefabName, gameFx[i], cacheNumber);
        }
    }
}
