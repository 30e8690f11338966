/*
 * Holds the game's configuration tables as static fields, filled by Initial through ConfigLoader
 * and then queried by ID, type or condition. Lookups scan the lists in order and most return the
 * first matching row. When a table or row is absent they fall back to 0, -1, false, null or an
 * empty string. Scene and item getters build new filtered lists sorted by their sort fields. The
 * character and vehicle getters instead re-sort and reassign the shared static lists. Scene
 * listing also depends on tutorial progress and an SDK flag that hides certain scene IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;

//配置数据
public class ConfigData
{
    #region 配置参数

    /// <summary>
    /// Every table here has a private setter and is assigned only inside Initial, so callers can
    /// read but not swap them.
    /// </summary>
    public static GlobalDefine.ConfigData_Game game { get; private set; }

    public static List<GlobalDefine.ConfigData_Character> characters { get; private set; }

    public static List<GlobalDefine.ConfigData_Vehicle> vehicles { get; private set; }

    public static List<GlobalDefine.ConfigData_Achievement> achievements { get; private set; }

    public static List<GlobalDefine.ConfigData_Expression> expressions { get; private set; }

    //配置文件---------
    public static List<GlobalDefine.ConfigData_Scene> scenes  { get; private set; }                   //场景信息

    public static List<GlobalDefine.ConfigData_SceneObject> sceneObjects { get; private set; }        //场景物件

    public static List<GlobalDefine.ConfigData_Item> items { get; private set; }                  //商品信息

    /// <summary>
    /// Uses the same row type as items but is loaded from a separate file and read only through
    /// GetFirstPurchase.
    /// </summary>
    public static List<GlobalDefine.ConfigData_Item> firstPurchase { get; private set; }          //首冲信息

    public static List<GlobalDefine.ConfigData_Common> commons { get; private set; }            //通用配置项目

    public static List<GlobalDefine.ConfigData_RegisterReward> registerReward { get; private set; }

    public static List<GlobalDefine.ConfigData_OnlineReward> onlineReward { get; private set; }

    public static List<GlobalDefine.ConfigData_GameTips> gameTips { get; private set; }


    #endregion

    #region 初始化数值

    /// <summary>
    /// Must run before any lookup below; until then every table is null and the getters fall back
    /// to 0, -1, null or empty results.
    /// </summary>
    public static void Initial()
    {
        // Each assignment replaces a whole list, so calling Initial again also discards the sort
        // order applied by GetCharacterList or GetVehicleList.
        game = ConfigLoader.LoadGameConfig();
        characters = ConfigLoader.LoadConfig<GlobalDefine.ConfigData_Character>("Configs/CharacterConfig");
        vehicles = ConfigLoader.LoadConfig<GlobalDefine.ConfigData_Vehicle>("Configs/VehicleConfig");
        scenes = ConfigLoader.LoadConfig<GlobalDefine.ConfigData_Scene>("Configs/SceneConfig");            //场景信息
        sceneObjects = ConfigLoader.LoadSceneObjectConfig();
        items = ConfigLoader.LoadConfig<GlobalDefine.ConfigData_Item>("Configs/ItemConfig");              //商品信息
        firstPurchase = ConfigLoader.LoadConfig<GlobalDefine.ConfigData_Item>("Configs/FirstPurchaseConfig");
        commons = ConfigLoader.LoadConfig<GlobalDefine.ConfigData_Common>("Configs/CommonConifg");
        registerReward = ConfigLoader.LoadConfig<GlobalDefine.ConfigData_RegisterReward>("Configs/RegisterRewardConfig");
        onlineReward = ConfigLoader.LoadConfig<GlobalDefine.ConfigData_OnlineReward>("Configs/OnlineRewardConfig");

        gameTips = ConfigLoader.LoadConfig<GlobalDefine.ConfigData_GameTips>("Configs/GameTips");        //游戏描述


        achievements = ConfigLoader.LoadAchievementConfig();

        expressions = ConfigLoader.LoadExpressionConfig();
    }
    #endregion

    #region 功能接口

    public static int GetSceneNumber()
    {
        if (scenes == null)
        {
            return 0;
        }
        // Reports one less than the row count: 5 loaded scenes give 4. A one-row table gives 0,
        // the same as an unloaded one, and an empty table gives -1.
        return scenes.Count - 1;
    }

    public static int GetCharacterNumber()
    {
        if(characters == null)
        {
            return 0;
        }
        // Unlike the scene and vehicle counts, this returns the full row count with no
        // subtraction.
        return characters.Count;
    }

    public static int GetVehicleNumber()
    {
        if (vehicles == null)
        {
            return 0;
        }
        // Same minus-one rule as GetSceneNumber: 3 vehicle rows report 2.
        return vehicles.Count - 1;
    }

    public static bool IsTutorialScene(int sceneID)
    {
        // Decided by ID alone, without consulting the scene table.
        return sceneID == 0;
    }

    public static List<GlobalDefine.ConfigData_Character> GetCharacterList()
    {
        // There is no null check, so this must follow Initial. The sorted copy replaces the static
        // list, so later reads of characters see sort order. OrderBy is stable, so rows with equal
        // sort keep their load order.
        characters = characters.OrderBy(p => p.sort).ToList();

        return characters;
    }

    public static List<GlobalDefine.ConfigData_Vehicle> GetVehicleList()
    {
        // Same as GetCharacterList: the shared vehicles list is reassigned in sort order.
        vehicles = vehicles.OrderBy(p => p.sort).ToList();

        return vehicles;
    }

    //得到所有考场数据
    public static List<GlobalDefine.ConfigData_Scene> GetAllGameScenes()
    {
        if (scenes == null)
        {
            return null;
        }
        List<GlobalDefine.ConfigData_Scene> list = new List<GlobalDefine.ConfigData_Scene>();

        // Tutorial scenes are listed only while tutorial progress is exactly 0.
        bool includeTutorial = (TutorialManager.TutorialProgress == 0);

        foreach (GlobalDefine.ConfigData_Scene scene in scenes)
        {
            if(Singleton<SDKBinding>.Instance.hideScene1)
            {
                // Scenes 1, 4 and 8 are dropped while the SDK flag is set, before the tutorial
                // check runs.
                if(scene.ID == 1 || scene.ID == 4 || scene.ID == 8)
                {
                    continue;
                }
            }
            if(scene.IsTutorial())
            {
                if(includeTutorial)
                {
                    list.Add(scene);
                }
            }
            else
            {
                list.Add(scene);
            }

        }

        // The result is a fresh list, so callers may change it without touching scenes.
        list = list.OrderBy(p => p.sort).ToList();

        return list;
    }

    public static List<GlobalDefine.ConfigData_Scene> GetGameScenesByType(GlobalDefine.GameSceneType sceneType)
    {
        if (scenes == null)
        {
            return null;
        }
        List<GlobalDefine.ConfigData_Scene> list = new List<GlobalDefine.ConfigData_Scene>();

        bool includeTutorial = (TutorialManager.TutorialProgress == 0);

        foreach (GlobalDefine.ConfigData_Scene scene in scenes)
        {
            // Filters on ModelID. Unlike GetAllGameScenes, it does not apply the SDK hide flag for
            // scenes 1, 4 and 8.
            if(scene.ModelID == sceneType)
            {
                if(scene.IsTutorial())
                {
                    if (includeTutorial)
                    {
                        list.Add(scene);
                    }
                }
                else
                {
                    list.Add(scene);
                }
            }
        }

        list = list.OrderBy(p => p.sort).ToList();

        return list;
    }


    public static int GetStickManExpressionByCondition(GlobalDefine.CharacterType characterType, GlobalDefine.ExpressionEventType eventType)
    {
        if (expressions == null)
        {
            DebugTools.LogError("缺少人物表情配置文件");
            return -1;
        }

        foreach (var data in expressions)
        {
            if(data.persontype == (int)characterType)
            {
                // The state holds comma-separated event numbers. For example, state "2,5" matches
                // event value 5.
                string[] strs = data.state.Split(',');

                foreach (string str in strs)
                {
                    // Compared as text, so an entry with spaces such as " 5" does not match 5.
                    if(str == ((int)eventType).ToString())
                    {
                        DebugTools.LogDetail(eventType.ToString() + "  " + data.expression);
                        return data.expression;
                    }
                }
            }
        }

        // Returns -1 both when no row matches and when the table is missing.
        return -1;
    }

    public static bool GetSceneInitialUnlockState(int sceneID)
    {
        if (scenes != null)
        {
            foreach (GlobalDefine.ConfigData_Scene scene in scenes)
            {
                if (scene.ID == sceneID)
                {
                    // A scene starts unlocked only when its row lists no unlock conditions. An
                    // unknown ID gives false. With duplicate IDs, the loop keeps scanning past a
                    // row that has conditions.
                    if (scene.GetUnlockInfo().Count == 0)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public static bool GetCharacterInitialUnlockState(GlobalDefine.CharacterType characterType)
    {
        if (characters != null)
        {
            foreach (GlobalDefine.ConfigData_Character data in characters)
            {
                if (data.ID == (int)characterType)
                {
                    if (data.GetUnlockInfo().Count == 0)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public static bool GetVehicleInitialUnlockState(GlobalDefine.VehicleType vehicleType)
    {
        // AppleOS counts as unlocked even when the vehicle table is not loaded.
        if(vehicleType == GlobalDefine.VehicleType.AppleOS)
        {
            return true;
        }

        if (vehicles != null)
        {
            foreach (GlobalDefine.ConfigData_Vehicle data in vehicles)
            {
                if (data.ID == (int)vehicleType)
                {
                    if (data.GetUnlockInfo().Count == 0)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    //获取场景中元素属性配置
    public static float[] GetSceneObjectConfig(int sceneID, SceneObjectType type, int unitID)
    {
        if(sceneObjects == null)
        {
            return null;
        }

        //当没有配置unitID的时候，视为1
        if (unitID == 0)
        {
            unitID = 1;
        }
        foreach (GlobalDefine.ConfigData_SceneObject info in sceneObjects)
        {
            if (info.MapID == sceneID && info.Type == type && unitID == info.UnitID)
            {
                // Returns a new array of the three power values from the first row matching scene,
                // type and unit.
                return new float[3] {info.PowerValue1, info.PowerValue2, info.PowerValue3 };
            }
        }

        DebugTools.LogWarning("元素配置信息为空:" + type);
        return null;
    }

    public static int GetCurrencyImageIDByNumber(string currency, int number)
    {
        // The number argument is ignored, and both recognised currencies give image ID 1. The
        // comparison is case-sensitive.
        if(currency == "Coins")
        {
            return 1;
        }
        else if (currency == "Diamonds")
        {
            return 1;
        }

        // Any other currency string gives -1.
        return -1;
    }

    public static GlobalDefine.ConfigData_Item GetFirstPurchase(int id)
    {
        if (firstPurchase != null)
        {
            foreach (GlobalDefine.ConfigData_Item info in firstPurchase)
            {
                // First row with this ID wins; the result is null if there is none or if the table
                // is not loaded.
                if (info.ID == id)
                {
                    return info;
                }
            }
        }

        return null;
    }

    public static List<GlobalDefine.ConfigData_Item> GetItems(GlobalDefine.GoodsType goodType)
    {
        if(items == null)
        {
            DebugTools.LogError("商品信息配置文件为空");
            return null;
        }
        List<GlobalDefine.ConfigData_Item> allItems = new List<GlobalDefine.ConfigData_Item>();

        foreach (GlobalDefine.ConfigData_Item item in items)
        {
            if(item.GoodsType == goodType)
            {
                allItems.Add(item);
            }
        }

        // Sorted by GoodsSort, not the sort field used for scenes and characters.
        allItems = allItems.OrderBy(p => p.GoodsSort).ToList();

        return allItems;
    }

    public static string GetCommonConfigContent(int id)
    {
        if (commons != null)
        {
            foreach (GlobalDefine.ConfigData_Common info in commons)
            {
                if (info.ID == id)
                {
                    return info.content;
                }
            }
        }

        // Missing ID and unloaded table both give an empty string, which
        // GetCommonConfigContentVec3 turns into an empty list.
        return string.Empty;
    }

    public static List<Vector3Int> GetCommonConfigContentVec3(int id)
    {
        List<Vector3Int> list = new List<Vector3Int>();

        try
        {
            string content = GetCommonConfigContent(id);

            // Expected content is comma-separated triples joined by '丨'. For example,
            // "1丨2丨3,4丨5丨6" yields (1,2,3) and (4,5,6).
            string[] strs = content.Split(',');

            foreach (string str in strs)
            {
                string[] args = str.Split('丨');

                // A short or non-numeric entry throws here. The catch then ends parsing, keeping
                // the triples added before it. Empty content splits to one empty string, whose
                // int.Parse fails, so the list comes back empty.
                list.Add(new Vector3Int(int.Parse(args[0]),  int.Parse(args[1]),  int.Parse(args[2])));
            }
        }
        catch
        {

        }

        return list;
    }

    public static bool IsWomen(GlobalDefine.CharacterType characterType)
    {
        // True only for the Women value.
        return characterType == GlobalDefine.CharacterType.Women;
    }

    #endregion
}
