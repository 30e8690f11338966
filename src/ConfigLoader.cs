/*
 * Static helpers that read JSON text assets from Resources and turn them into lists of config rows
 * with LitJson, returning null when the asset is missing. The scene-object loader also renumbers
 * UnitID within each map, so repeated object types get increasing IDs.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using LitJson;

public class ConfigLoader
{
    /// <summary>
    /// Generic form of the loaders below. The path is relative to a Resources folder and has no
    /// file extension.
    /// </summary>
    public static List<T> LoadConfig<T>(string path)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(path);
        if (textAsset == null)
            return null;

        return JsonMapper.ToObject<List<T>>(textAsset.text);
    }

    public static GlobalDefine.ConfigData_Game LoadGameConfig()
    {
        return null;
    }

    /// <summary>
    /// 读取成就配置表
    /// </summary>
    /// <returns></returns>
    public static List<GlobalDefine.ConfigData_Achievement> LoadAchievementConfig()
    {
        string path = "Configs/AchievementConfig";
        TextAsset textAsset = Resources.Load<TextAsset>(path);
        if (textAsset == null)
            return null;

        return JsonMapper.ToObject<List<GlobalDefine.ConfigData_Achievement>>(textAsset.text);
    }

    /// <summary>
    /// 读取人物表情动作配置表
    /// </summary>
    /// <returns></returns>
    public static List<GlobalDefine.ConfigData_Expression> LoadExpressionConfig()
    {
        string path = "Configs/ExpressionConfig";
        TextAsset textAsset = Resources.Load<TextAsset>(path);
        if (textAsset == null)
            return null;

        return JsonMapper.ToObject<List<GlobalDefine.ConfigData_Expression>>(textAsset.text);
    }

    public static List<GlobalDefine.ConfigData_SceneObject> LoadSceneObjectConfig()
    {
        string path = "Configs/SceneObjectConfig";
        TextAsset textAsset = Resources.Load<TextAsset>(path);
        if (textAsset == null)
            return null;

        // Rows are expected to be grouped by MapID, since the per-map type list restarts whenever
        // MapID differs from the previous row.
        List<GlobalDefine.ConfigData_SceneObject> sceneObjects = JsonMapper.ToObject<List<GlobalDefine.ConfigData_SceneObject>>(textAsset.text);
        //重排UnitID
        int currentMapID = -1;
        int currentUnitID = 1;
        SceneObjectType currentType = SceneObjectType.None;
        List<SceneObjectType> currentMapObjectType = new List<SceneObjectType>();

        foreach (var item in sceneObjects)
        {
            //遍历到新关卡
            if(item.MapID != currentMapID)
            {
                currentMapObjectType = new List<SceneObjectType>();
                currentMapID = item.MapID;
                currentUnitID = 1;
            }
            //遍历到新物体类型
            if(item.Type != currentType)
            {
                currentType = item.Type;
                // The counter resumes after the rows of this type the level already has. With A,
                // A, B, A in one map, the last A gets 3.
                currentUnitID = Math.Max(1, currentMapObjectType.FindAll(p => p == item.Type).Count);
            }

            // The first row of a type in a map keeps the UnitID from the config. Each later row of
            // that type gets the incremented counter, for example 2 for a second consecutive A.
            if (currentMapObjectType.Contains(item.Type))
            {
                currentUnitID++;
                item.UnitID = currentUnitID;
                currentMapObjectType.Add(item.Type);
            }
            else
            {
                currentMapObjectType.Add(item.Type);
            }
        }
                
        return sceneObjects;
    }
}
