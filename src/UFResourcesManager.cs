/*
 * Loads assets from Resources by path, with an optional cache of the loaded originals keyed by
 * that path. LoadResources always returns a fresh instantiated copy, never the cached original.
 * PreloadResources fills the cache ahead of time, and ClearCache or ClearAllCache only drop
 * dictionary entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/*
 *资源加载管理器:预加载关键资源
 *提供资源加载接口api 
 *提供资源缓存功能
     */

public class UFResourcesManager : UFSingleton<UFResourcesManager> {
    public Dictionary<string, object> resourcesList = new Dictionary<string, object>();
    public void PreloadResources<T>(string resourcesPath) where T:UnityEngine.Object
    {
        T resource = Resources.Load<T>(resourcesPath);
        if(resource == null)
        {
            Debug.LogError("Resources Is Null! Path=>" + resourcesPath);
            return;
        }
        if (resource.name.Contains("(Clone)"))
        {
            resource.name = resource.name.Replace("(Clone)", string.Empty);
        }
        // A path that is already cached keeps its first entry.
        if(!resourcesList.ContainsKey(resourcesPath))
        {
            resourcesList.Add(resourcesPath, resource);
        }
    }

    public T LoadResources<T>(string resourcesPath,bool cache = false) where T : UnityEngine.Object
    {
        #region
        T resource = null;
        object cacheObject;
        //没有找到对应资源的缓存资源
        //直接加载
        if (!resourcesList.TryGetValue(resourcesPath,out cacheObject))
        {
            resource = Resources.Load<T>(resourcesPath);
            Asserts.Assert(resource != null, resourcesPath);
            if (cache)
            {
                resourcesList.Add(resourcesPath, resource); //加入缓存
            }
        }
        else//若找到缓存，则调用缓存资源
        {
            // The cast throws InvalidCastException if this path was cached as an asset type other
            // than T.
            resource = (T)cacheObject;
        }
        T res = UnityEngine.Object.Instantiate(resource);
        // Strips the "(Clone)" suffix that Instantiate adds, so a prefab named Enemy yields an
        // instance named Enemy.
        res.name = res.name.Replace("(Clone)", string.Empty);
        #endregion
        return res;
    }

    public void ClearCache(string resourcesPath)
    {
        if (resourcesList.ContainsKey(resourcesPath))
        {
            resourcesList.Remove(resourcesPath);
        }
    }
    public void ClearAllCache()
    {
        resourcesList.Clear();
    }
}
