using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 池对象的数据结构
/// </summary>
public class PoolObjectData
{
    //组件和使用情况存储结构体
    public GameObject prefab;                       //克隆的对象
    /// <summary>
    /// An object is in exactly one of the two lists while it is handled through this pool.
    /// </summary>
    public LinkedList<GameObject> unusedObjects;    //没用过的对象集合
    public LinkedList<GameObject> usedObjects;      //用过的对象集合

    public PoolObjectData(GameObject _prefab)
    {
        prefab = _prefab;
        unusedObjects = new LinkedList<GameObject>();
        usedObjects = new LinkedList<GameObject>();
    }
}

public class CacheObjectData : MonoBehaviour
{
    public string tags = string.Empty;
    // Counts the times the pool has handed the object out, so a delayed release knows its use.
    public int uses;
}

/// <summary>
/// 池缓存管理器
/// </summary>
public class UFObjectsPool : UFSingleton<UFObjectsPool>
{
    private Transform container;    //放置池对象的容器

    /// <summary>
    /// 可用的对象键值对
    /// </summary>
    private Dictionary<string, PoolObjectData> allObjectsDic = new Dictionary<string, PoolObjectData>();

    private void Awake()
    {
        // A single container is kept across scenes so that pooled objects are not destroyed on
        // scene load.
        GameObject go = new GameObject("ObjectsContainer");
        DontDestroyOnLoad(go);
        container = go.transform;
        // Parked far above the scene as well as deactivated.
        container.transform.position = new Vector3(0, 10000, 0);
    }

    /// <summary>
    /// 给池对象的字典添加对象
    /// </summary>
    /// <param name="tags"></param>
    /// <param name="prefab"></param>
    /// <param name="number"></param>
    public void AddObjectToCaches(string tags, GameObject prefab, int number)
    {
        PoolObjectData data;
        // When the tag already exists, the prefab argument is ignored and new clones come from
        // data.prefab, so the prefab is fixed by the first call.
        if (!allObjectsDic.TryGetValue(tags, out data))
        {
            data = new PoolObjectData(prefab);
            allObjectsDic.Add(tags, data);
        }
        //装载进去
        for (int i = 0; i < number; i++)
        {
            GameObject go = GameObject.Instantiate(prefab);
            data.unusedObjects.AddLast(go);
            //设置初始状态
            OnObjectCreated(go, tags);
        }
    }

    /// <summary>
    /// 按照指定的tags从池中获取一个可用的对象
    /// 返回可用对象
    /// </summary>
    /// <param name="tags"></param>
    /// <returns></returns>
    public GameObject RequestObject(string tags)
    {
        GameObject go = null;
        PoolObjectData data;
        if (allObjectsDic.TryGetValue(tags, out data))
        {
            // An empty pool grows by 5 objects. Requests therefore never fail for a known tag.
            if (data.unusedObjects.Count < 1)
            {
                AddObjectToCaches(tags, data.prefab, 5);
            }
            //从头部拿出
            go = data.unusedObjects.First.Value;
            data.unusedObjects.RemoveFirst();
            //把拿出的对象添加到暂用队列
            data.usedObjects.AddLast(go);
            OnObjectUsed(go);
        }
        // Returns null for a tag that was never added.
        return go;
    }

    /// <summary>
    /// 从池中获取多个可用的对象
    /// </summary>
    /// <param name="tags">标签名</param>
    /// <param name="number">请求的数量</param>
    /// <returns></returns>
    public GameObject[] RequestObjects(string tags, int number)
    {
        // Unknown tags leave null entries in the array.
        GameObject[] goArray = new GameObject[number];
        for (int i = 0; i < goArray.Length; i++)
        {
            goArray[i] = RequestObject(tags);
        }
        return goArray;
    }

    /// <summary>
    /// 使池对象恢复到可用状态
    /// 根据对象上的标签取得池中的对象
    /// 把对象放到未使用的队列中，更新使用中的队列
    /// </summary>
    /// <param name="go"></param>
    public void ReplaceObject(GameObject go)
    {
        if (go == null)
            return;
        // The object must carry CacheObjectData, meaning it was created by this pool, or
        // GetComponent returns null and this line throws.
        string tag = go.GetComponent<CacheObjectData>().tags;//获取cacheObject上的标签
        PoolObjectData data;
        if (allObjectsDic.TryGetValue(tag, out data))
        {
            // Objects that are not in use are ignored, so releasing the same object twice is
            // harmless.
            if (data.usedObjects.Contains(go))
            {
                data.usedObjects.Remove(go);
                data.unusedObjects.AddLast(go);
                //当进入回收复用状态
                OnObjectUnused(go);
            }
        }
    }

    /// <summary>
    /// 指定秒数后重置
    /// </summary>
    /// <param name="go"></param>
    /// <param name="delayTime"></param>
    public void ReplaceObject(GameObject go, float delayTime)
    {
        StartCoroutine(IEnum_ReplaceObjectWithDelay(go, delayTime));
    }

    /// <summary>
    /// 使一组对象恢复可以利用的状态
    /// </summary>
    /// <param name="goArray"></param>
    public void ReplaceObject(GameObject[] goArray)
    {
        if (goArray == null)
            return;
        for (int i = 0; i < goArray.Length; i++)
        {
            ReplaceObject(goArray[i]);
        }
    }

    /// <summary>
    /// 将队列中的某个类型tag的对象全部重置---感觉比较没有效率
    /// </summary>
    /// <param name="tags"></param>
    public void ResetObject(string tags)
    {
        PoolObjectData data;
        if (allObjectsDic.TryGetValue(tags, out data))
        {
            // Objects are moved from the front of the used list in order, and each one is
            // deactivated and reparented.
            while (data.usedObjects.Count > 0)
            {
                GameObject go = data.usedObjects.First.Value;
                data.unusedObjects.AddLast(go);
                data.usedObjects.RemoveFirst();
                //当进入回收复用状态
                OnObjectUnused(go);
            }
        }
    }

    /// <summary>
    /// 全部重置---主要用某个场景或游戏结束时重置所有对象池对象
    /// </summary>
    public void ResetObjects()
    {
        foreach (KeyValuePair<string, PoolObjectData> kv in allObjectsDic)
        {
            PoolObjectData data = kv.Value;
            while (data.usedObjects.Count > 0)
            {
                GameObject go = data.usedObjects.First.Value;
                data.unusedObjects.AddLast(go);
                data.usedObjects.RemoveFirst();
                //当进入回收复用状态
                OnObjectUnused(go);
            }
        }
    }

    /// <summary>
    /// 延迟重置池中的对象(某个固定对象，可能从其在队列的位置后或前面）
    /// </summary>
    /// <param name="go"></param>
    /// <param name="delayTime"></param>
    /// <returns></returns>
    private IEnumerator IEnum_ReplaceObjectWithDelay(GameObject go, float delayTime)
    {
        CacheObjectData coData = go != null ? go.GetComponent<CacheObjectData>() : null;
        int uses = coData != null ? coData.uses : 0;
        yield return new WaitForSeconds(delayTime);
        // The object may have been returned, or taken again, during the delay. Once taken again it
        // belongs to its new holder and is left alone; if only returned, ReplaceObject ignores it.
        if (coData == null || coData.uses == uses)
        {
            ReplaceObject(go);
        }
    }

    //---------------------------对象池池对象的3种状态设置-------将环境设置和对象的添加解耦
    /// <summary>
    /// 对象被创建时的状态设置
    /// </summary>
    /// <param name="go"></param>
    /// <param name="tags"></param>
    void OnObjectCreated(GameObject go, string tags)
    {
        go.transform.SetParent(container);
        CacheObjectData coData = go.GetComponent<CacheObjectData>();
        if (coData == null)
        {
            coData = go.AddComponent<CacheObjectData>();
        }
        // The tag is what ReplaceObject uses to find the owning pool.
        coData.tags = tags;
        go.SetActive(false);
    }

    /// <summary>
    /// 对象被请求使用时的状态设置
    /// </summary>
    /// <param name="go"></param>
    void OnObjectUsed(GameObject go)
    {
        if (go == null)
            return;
        go.GetComponent<CacheObjectData>().uses++;
        go.SetActive(true);
    }

    /// <summary>
    /// 对象被重置回收状态
    /// </summary>
    /// <param name="go"></param>
    void OnObjectUnused(GameObject go)
    {
        if (go == null)
            return;
        go.SetActive(false);
        go.transform.SetParent(container);
    }
}
