/*
 * Collects the game's shared tuning values, lookup tables, enums and config row types, all nested
 * in GlobalDefine, so callers name them as GlobalDefine.GameConfig, GlobalDefine.VehicleType and
 * so on. Tuning numbers, resource paths, tag and layer names and sorting orders are plain
 * constants or static fields. The static dictionaries map enum values to per-vehicle speeds,
 * per-body-part angle ranges, expression timings and per-character posture offsets. The
 * ConfigData_ classes are rows of public fields. Two of them hold logic: ConfigData_UnlockBase
 * folds its three condition/value pairs into a dictionary, and ConfigData_Item parses its Content
 * string into package entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
public class GlobalDefine
{

    public enum GameSceneType
    {
        /// <summary>
        /// City starts at 1, so Relic is 2, Technology is 3 and Length is 4, one past the last
        /// scene. default(GameSceneType) is 0, which names no member, so a ConfigData_Scene row
        /// whose ModelID is never set holds that unnamed 0.
        /// </summary>
        City=1,
        Relic, //遗迹
        Technology, //科技
        Length,

    }
    //角色
    public enum CharacterKind
    {
        /// <summary>
        /// Starts at 0 (Man 0, Women 1, Child 2), while CharacterType starts Women at 1, so the two
        /// numberings do not line up.
        /// </summary>
        Man, //男
        Women , //女
        Child, //儿童
    }
    //全局参数
    public class GameConfig
    {
        /// <summary>
        /// Const members cannot change at runtime. The static fields in this class can be
        /// reassigned while the game runs, and every reader then sees the new value.
        /// </summary>
        public const bool TEST_MODE = false;

        public static float GLOBAL_FORCE_COEF = 1;
        public const int VEHICLE_GRAVITY = 2;
        
        
        public static float FRACTURE_FORCE = 1200;
        public static float FRACTURE_BG_ALPHA = 0.0f;

        public const float TIME_SLOW_SCALE = 0;

        public const float CAMERA_FIELD = 10.5f;
        public const float CAMERA_FIELD_ZOOMED = 6.5f;

        /// <summary>
        /// Reading GAME_HEIGHT_TO_METER here works although it is declared further down, because a
        /// const is substituted at compile time. If it became a static field, this initializer
        /// would run first in textual order and read 0.
        /// </summary>
        public static Vector2 CAMERA_EXTENSION = new Vector2(GAME_HEIGHT_TO_METER,0);//x:y距离车头距离,y:最高高度 y方向扩展
        public static Vector3 LAUNCH_FORCE = new Vector3(20f,8f,0);


        public static Vector3 FRACTURE_SLOW_TIME = new Vector3(0.4f,0.005f,0.6f);//x:畫面抖動時間(s) y:時間縮放值 z:慢動作效果時間
        public static Vector3 SHAKE_CAMERA_TIME = new Vector3(.5f,.05f,.5f);
        public static Vector3 SHAKE_CAMERA_POWER = new Vector3(.8f,.02f,4f);
        public static Vector3 FRACTURE_EFFECT_DURATION = new Vector3(0.2f,0.002f,0.5f);

        public static Vector3 STICK_MAN_OFFSET_IN_MAP = new Vector3(-1.5f,0,0);//x: 人物出生点偏移

        public const float COUNT_DOWN_SPEED = 2;
        public const float COUNT_DOWN_DISTANCE = 0.5f;

        public const float INJURY_FORCE = 500;//受伤参数
        public const float CONNECT_VEHICLE_BREAK_FORCE = 2000;//连接小车的部位损坏参数

        public const float LAUNCH_BUTTON_SHOW_TIME = 1.8f;//发射按钮出现时间(s)
        
        public const float COMBO_DURATION = 2;//连击持续时间

        public static Color BONE_BG_COLOR = new Color(0, 0, 0);//结算骨骼图背景颜色

        public const float GAME_FORMAL_START_AFTER_TIME = 3;//正在开始后经过多少秒计算分数

        /// <summary>
        /// The array is static and its elements are writable, so changing one changes the list for
        /// every reader. The values are kept in ascending order.
        /// </summary>
        public static int[] SHOW_COMBO_ICON = new int[] { 5, 10, 20, 100, 500 };//那些combo会出现icon
        
        /// <summary>
        /// Being const, this value is folded into CAMERA_EXTENSION and into the Scooter and
        /// Skateboard entries of VEHICLE_SPEED, so changing it moves all three.
        /// </summary>
        public const float GAME_HEIGHT_TO_METER = 10;//游戏内关卡高度和米的比 10m ->100 游戏内高度
        public const float HEIGHT_BROAD_CAST_VALUE = 500;//最高高度提示5m一次
        public const float COUNT_DOWN_TIME = 2.5f;//倒计时持续时间
       
        /// <summary>
        /// Has entries only for the eight vehicles from ShoppingCart to Motorcycle. For
        /// VehicleType.None, Length, AppleOS, Cannon and SPACE_SHIP the indexer throws
        /// KeyNotFoundException and TryGetValue returns false. The Scooter y is
        /// GAME_HEIGHT_TO_METER (10) and the Skateboard y is 2 × 10 = 20; the other entries are
        /// literals.
        /// </summary>
        public static Dictionary<VehicleType, Vector2> VEHICLE_SPEED = new Dictionary<VehicleType, Vector2>()
        {
            {VehicleType.Scooter,new Vector2(2,GAME_HEIGHT_TO_METER)},
            {VehicleType.OfficeChair,new Vector2(1,6)},
            {VehicleType.BombCart,new Vector2(3,30)},
            {VehicleType.HospitalBed,new Vector2(1,5f)},
            {VehicleType.Motorcycle,new Vector2(3,30f)},
            {VehicleType.ShoppingCart,new Vector2(1,6)},
            {VehicleType.Skateboard,new Vector2(2,2f * GAME_HEIGHT_TO_METER)},
            {VehicleType.Racing,new Vector2(4f,45)},
        };
    }

    public class SceneObjectData
    {
        public const float ACCELERATE_BELT_FORCE = 100;
        public const float BOX_BLOVE_FORCE = 1250;
        public const float GIAN_STONE_MASS = 1000f;
        public const float GEAR_FORCE = 350;
        public const float BIRD_SLOW_DOWN = 0.98f;
        public const float CAT_SLOW_DOWN = 0.98f;
        public const float CAMERA_EXTRA_HEIGHT = 350;
        public const float BAD_DOG_FORCE = 500;
        public const float WINDMILL_FORCE = 50;
        public const float SPINE_FORCE = 100;
        public const float APPLE_FORCE = 500;
    }

    public class Score
    {
        public const float INJURY = 49; 
        public const float FRACTURE = 98; 
        public const float FLYING = 296;
        public const float ROTATION = 395;
        public const float VEHICLE_DESTROY = 197;
        public const float SCORE_TO_COIN = 0.04f;
        public const int MAX_COINS = 666;
    }

    public class PerformanceConfig
    {
        public const float PASSAGE_GRADIENT_SPEED = 0.15f;
        public const float BODY_COLOR_GRADIENT_SPEED = 0.08f;
    }


    public class SceneData
    {
        /// <summary>
        /// Keys run from 0 to 10 without gaps, and the indexer throws KeyNotFoundException for any
        /// other key. The dictionary is static and writable, so entries added or changed at runtime
        /// are seen everywhere.
        /// </summary>
        public static Dictionary<int, int> SceneStarsNumber = new Dictionary<int, int>()
        {
            {0,0},
            {1,6},
            {2,2},
            {3,3},
            {4,1},
            {5,3},
            {6,4},
            {7,2},
            {8,4},
            {9,5},
            {10,5},
        };

    }

    /// <summary>
    /// COMMON_OFFSET starts with no entries, so lookups in it find nothing unless code adds some at
    /// runtime.
    /// </summary>
    public class PostureData
    {
        //通用设置,持续带效果
        public static Dictionary<string, Vector3> COMMON_OFFSET = new Dictionary<string, Vector3>()
        {
        };

        /// <summary>
        /// Inner keys are BodyType names turned into strings with ToString(), for example
        /// "Arm_Right_1". A lookup must therefore pass the exact enum name, and renaming a BodyType
        /// member changes the key. Only FashionBoy and ArabMan have entries. Each offset moves only
        /// z: FashionBoy's head by -1 and both right-arm parts by -2, and ArabMan's head by +1.
        /// </summary>
        public static Dictionary<CharacterType, Dictionary<string, Vector3>> POSTURE_PART_OFFSET = new Dictionary<CharacterType, Dictionary<string, Vector3>>()
        {
            {
                CharacterType.FashionBoy,new Dictionary<string, Vector3>()
                {
                    {BodyType.Head.ToString(),new Vector3(0,0,-1f)},
                    {BodyType.Arm_Right_1.ToString(),new Vector3(0,0,-2f)},
                    {BodyType.Arm_Right_2.ToString(),new Vector3(0,0,-2f)},
                }
            },
            {
                 CharacterType.ArabMan,new Dictionary<string, Vector3>()
                {
                    {BodyType.Head.ToString(),new Vector3(0,0,1f)},
                }
            }
        };

    }


    public class ExpressionEventInterval
    {
        /// <summary>
        /// Has an entry for each of the fifteen ExpressionEventType members, so the indexer finds
        /// every current value. A member added to that enum needs an entry here, or looking it up
        /// throws. LowScore, LuxuryCar and TortoiseCar hold -1 instead of a positive interval.
        /// </summary>
        public static Dictionary<ExpressionEventType, float> intervals = new Dictionary<ExpressionEventType, float>()
        {
            {ExpressionEventType.HighSpeed,3f},
            {ExpressionEventType.FallingDown,3f},
            {ExpressionEventType.TakeOff,3f},
            {ExpressionEventType.Collision,1f},
            {ExpressionEventType.Flying,3f},
            {ExpressionEventType.RotateCircle,3f},
            {ExpressionEventType.MeetExolosion,1f},
            {ExpressionEventType.SteadyDrive,3f},
            {ExpressionEventType.Injure,1},
            {ExpressionEventType.Fracture,1},
            {ExpressionEventType.WaitForLaunch,3f},
            {ExpressionEventType.LowScore,-1f},
            {ExpressionEventType.VehicleCrash,1f},
            {ExpressionEventType.LuxuryCar,-1f},
            {ExpressionEventType.TortoiseCar,-1f},
        };

    }



    //表情默认展示时间
    public class ExpressionInfo
    {
        /// <summary>
        /// Has an entry for each of the seven ExpressionType members. They are listed in a
        /// different order from the enum, which does not matter for a dictionary. Idle, Dead and
        /// FaceBlack hold -1 instead of a positive time.
        /// </summary>
        public static Dictionary<ExpressionType, float> infos = new Dictionary<ExpressionType, float>()
        {
            {ExpressionType.Idle,-1},
            {ExpressionType.Scared,2},
            {ExpressionType.Angry,3},
            {ExpressionType.Happy,2},
            {ExpressionType.Dead,-1},
            {ExpressionType.Pain,0.6f},
            {ExpressionType.FaceBlack,-1f},
        };

    }


    //骨骼转动弧度限制
    public class CharacterAngleLimit
    {
        /// <summary>
        /// Gives each of the sixteen BodyType members a two-element array. The arrays are shared
        /// instances, so writing into one changes that limit for every reader.
        /// </summary>
        public static Dictionary<BodyType, float[]> limits = new Dictionary<BodyType, float[]>()
        {
            {
                BodyType.Head,new float[]{-20,20}
            },
            {
                BodyType.Spine,new float[]{-5,5}
            },
            {
                BodyType.Spine_1,new float[]{-5,5}
            },
            {
                BodyType.Spine_2,new float[]{-5,5}
            },
            {
                BodyType.Spine_3,new float[]{-5,5}
            },
            {
                BodyType.Spine_4,new float[]{-5,5}
            },
            {
                BodyType.Arm_Left_1,new float[]{-45,15}
            },
            {
                BodyType.Arm_Left_2,new float[]{-3,-60}
            },
            {
                BodyType.Arm_Right_1,new float[]{-45,15}
            },
            {
                BodyType.Arm_Right_2,new float[]{-3,-60}
            },
            {
                BodyType.Leg_Left_1,new float[]{-145,5}
            },
            {
                BodyType.Leg_Left_2,new float[]{10,100}
            },
            {
                BodyType.Leg_Right_1,new float[]{-145,5}
            },
            {
                BodyType.Leg_Right_2,new float[]{10,100}
            },
            {
                BodyType.Foot_Left,new float[]{10,35}
            },
            {
                BodyType.Foot_Right,new float[]{10,35}
            },

        };
    }
    //部位类型
    public enum BodyType
    {
        /// <summary>
        /// 00 is plain decimal zero, because C# has no octal literals, so members run from 0 to 15
        /// in declared order. The names are also turned into string keys for
        /// PostureData.POSTURE_PART_OFFSET, so renaming a member changes those keys.
        /// </summary>
        Head = 00,//头
        Spine ,//脊椎
        Spine_1,//脊椎1
        Spine_2,//脊椎2
        Spine_3,//脊椎3
        Spine_4,//脊椎4
        Arm_Left_1,//左 上臂
        Arm_Left_2,//左 下臂
        Arm_Right_1,//右 上臂
        Arm_Right_2,//右 下臂
        Leg_Left_1,//左 大腿
        Leg_Left_2,//左 小腿
        Leg_Right_1,//右 大腿
        Leg_Right_2,//右 小腿
        Foot_Left,//左 鞋子
        Foot_Right,//右 鞋子
    }

    public class TexturePath
    {
        public const string CHARACTER_TEXTURE_PATH = "Textures/Characters/";
        public const string UI = "Textures/UITextures/";
        /// <summary>
        /// Unlike the two paths above, this one has no trailing slash, so a file name appended to
        /// it needs its own '/'.
        /// </summary>
        public const string CACHED_TEXTURES = "Textures/CachedTextures";
    }

    //Prefab 路径
    public class PrefabPath
    {
        /// <summary>
        /// Most folder paths here end with '/', ready for a name to be appended.
        /// DISPLAY_SCENE_PREFAB and FX_PREFAB do not, and STICK_MAN_FOR_DISPLAY and DISPLAY hold
        /// the same string.
        /// </summary>
        public const string SCENE_PREFAB = "Prefabs/Scenes/";
        public const string DISPLAY_SCENE_PREFAB = "Prefabs/DisplayScene/DisplayScene";
        public const string VEHICLE = "Prefabs/Vehicles/";
        public const string STICK_MAN_PREFAB = "Prefabs/Character/StickMan/";
        public const string STICK_MAN_FOR_DISPLAY = "Prefabs/Display/";
        public const string SCENE_OBJECT = "Prefabs/SceneObjects/";
        public const string FX_PREFAB = "Prefabs/GameFx";
        public const string UI_PREFAB = "Prefabs/UI/";
        public const string ANIMATION = "Prefabs/Animations/";
        public const string CORE = "Prefabs/Core/";
        public const string DISPLAY = "Prefabs/Display/";
        public const string EXPRESSION = "Prefabs/Expression/";
    }

    public enum CharacterType
    {
        
        /// <summary>
        /// Women starts at 1, so FashionBoy is 5 and Length is 6, one past the last character. This
        /// member order matches the order of the character groups inside each vehicle block of
        /// PostureType.
        /// </summary>
        Women = 1,
        Programmer,
        OldMan,
        ArabMan,
        FashionBoy,
        Length,
    }

      public class SceneName
    {
        public const string LOGO = "Logo";
        public const string TIPS = "Tips";
        public const string MENU = "Menu";
        public const string GAMEPLAY = "Gameplay";
    }

    public class UIOrder
    {//暂时放在预制体上，这里为ui内部教程使用
        public const int TUTORIAL_HIGH_LIGHT_ORDER = 1030;


    }

    public class SortingLayer
    {
        public const int SCENE_OBJECT_ORDER = 80;
        public const int DESTRUCIABLE_ORDER = 85;
        public const int VEHICLE_ORDER = 101;
        /// <summary>
        /// Built from VEHICLE_ORDER, this array holds 101, 108 and 109. Because it is a static
        /// array, its elements can be overwritten at runtime.
        /// </summary>
        public static int[] BODY_SPRITES_ORDER = new int[]
        {
            SortingLayer.VEHICLE_ORDER,
            SortingLayer.VEHICLE_ORDER + 7,
            SortingLayer.VEHICLE_ORDER + 8
        };
        public const int STICK_MAN_FOR_DISPLAY = 0;
        public static int[] SCENE_LAYER_ORDERS = new[]
        {
            -10000,//-10000 - 10
            10, // + 10
            20,
            30,
            40,
            50,//结算国旗动画
        };
    }

    public class TagInfo
    {
        public const string STICK_MAN = "StickMan";
        public const string STICK_MAN_BODY = "StickManBody";
        public const string VEHICLE = "Vehicle";
        public const string GROUND = "Ground";
        public const string GIANT_STONE = "GiantStone";
        public const string BOUNDARY = "Boundary";
    }

    public class CollisionLayer
    {
        public const string DEFAULT = "Default";
        public const string STICK_MAN = "StickMan";
        public const string STICK_MAN_BODY = "StickManBody";
        public const string VEHICLE = "Vehicle";
        public const string BROKEN_VEHICLE = "BrokenVehicle";
        public const string IGNORE_STICKMAN = "VehicleIgnoreStickMan";
        public const string GROUND = "Ground";
    }

    public class ConfigPath
    {
        public const string CHARACTER_CONFIG = "Configs/CharacterConfig";
        public const string VEHICLE_CONFIG = "Configs/VehicleConfig";
        public const string EXPRESSION_CONFIG = "Configs/ExpressionConfig";
        public const string ACHIEVEMENT_CONFIG = "Configs/AchievementConfig";
        public const string SCENE_CONFIG = "Configs/SceneConfig";
        public const string SCENE_OBJECT_CONFIG = "Configs/SceneObjectConfig";
        public const string TUTORIAL_CONFIG = "Configs/Tutorial";
        public const string ITEM_CONFIG = "Configs/ItemConfig";
        public const string FIRST_PURCHASE_CONFIG = "Configs/FirstPurchaseConfig";
        public const string COMMON_CONFIG = "Configs/CommonConifg";
        public const string REGISTER_REWARD_CONFIG = "Configs/RegisterRewardConfig";
        public const string ONLINE_REWARD_CONFIG = "Configs/OnlineRewardConfig";
        public const string GAME_TIPS_CONFIG = "Configs/GameTips";

    }
    #region data
    public class ConfigData_Game
    {
        public int initCoins;//增删新注意序列化
    }

    /// <summary>
    /// The AchievementType, RewardType and JumpPage enums all start at 1. A row that never sets
    /// type, RewardType or JumpPage therefore holds 0, which names no member.
    /// </summary>
    public class ConfigData_Achievement
    {
        public string Column0;
        public string Column1;
        public int ID;
        public string AchievementName;
        public int Column3;
        public AchievementType type;
        public int MatchingID;
        public int UnlockCondition1;
        public RewardType RewardType;
        public int Reward;
        public JumpPage JumpPage;
        public int PointType;
        public int Integral;
    }

    public class ConfigData_RegisterReward
    {
        public int SignInDays;
        public int SignInType;
        public int SignInValue;
    }

    public class ConfigData_OnlineReward
    {
        public int RewardTime;
        /// <summary>
        /// Here RewardType is a plain int, unlike the RewardType enum field of
        /// ConfigData_Achievement, so any mapping to that enum happens outside this class.
        /// </summary>
        public int RewardType;
        public int RewardValue;
    }

    /// <summary>
    ///    表情播报表数据结构
    /// </summary>
    public class ConfigData_Expression
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id;
        /// <summary>
        /// 部位
        /// </summary>
        public string person;
        /// <summary>
        /// 分类 中老少 
        /// </summary>
        public int persontype;
        /// <summary>
        /// 表情类型
        /// </summary>
        public int expression;
        /// <summary>
        /// 触发条件
        /// </summary>
        public string state;
    }

    /// <summary>
    /// 活动内容数据
    /// </summary>
    public class ConfigData_UnlockBase  
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID;
        /// <summary>
        /// 解锁条件1
        /// </summary>
        public UnlockCondition UnlockCondition1;//解锁条件
        /// <summary>
        /// Each UnlockCondition field pairs with the Value field after it. GetUnlockInfo reads a
        /// pair only when its value is non-zero.
        /// </summary>
        public int Value1;//解锁所需币数
        public UnlockCondition UnlockCondition2;//解锁条件
        public int Value2;//解锁所需币数
        public UnlockCondition UnlockCondition3;//解锁条件
        public int Value3;//解锁所需币数

        /// <summary>
        /// Builds a new dictionary from the three pairs and adds a condition only when its value is
        /// non-zero. The condition itself is not checked, so a non-zero value next to an unset
        /// condition becomes the key (UnlockCondition)0. Example: Coins/500, Diamonds/0, Star/3
        /// gives {Coins: 500, Star: 3}. If all three values are zero, the dictionary is empty.
        /// Negative values are kept.
        /// </summary>
        public Dictionary<UnlockCondition,int> GetUnlockInfo()
        {
            var dic = new Dictionary<UnlockCondition, int>();
            if (Value1 != 0)
            {
                // The code uses Add, not the indexer. If two non-zero pairs share the same
                // condition, the second Add throws ArgumentException and nothing is returned.
                dic.Add(UnlockCondition1,Value1);
            }
            if (Value2 != 0)
            {
                dic.Add(UnlockCondition2, Value2);
            }
            if (Value3 != 0)
            {
                dic.Add(UnlockCondition3, Value3);
            }
            return dic;
        }

        /// <summary>
        /// Base rows report EntityType.None. The Scene, Character, Vehicle and Posture subclasses
        /// override this with their own kind, so callers holding a ConfigData_UnlockBase reference
        /// can still tell what the row is.
        /// </summary>
        public virtual EntityType GetEntityType()
        {
            return EntityType.None;
        }
    }
    public class ConfigData_Scene : ConfigData_UnlockBase
    {
        public GameSceneType ModelID;//关联模型ID
        public string MapName;//地面名字
        public int sort;

        /// <summary>
        /// Only the row with ID 0 counts as the tutorial. ID is an int that defaults to 0, so a row
        /// whose ID was never set also reports true.
        /// </summary>
        public bool IsTutorial()
        {
            return ID == 0;
        }

        public override EntityType GetEntityType()
        {
            return EntityType.Scene;
        }
    }
    public class ConfigData_Character:ConfigData_UnlockBase
    {
        /// <summary>
        ///  人物姓名
        /// </summary>
        public string PersionName;
        public int sort;

        public override EntityType GetEntityType()
        {
            return EntityType.Character;
        }
    }

    public class ConfigData_Vehicle : ConfigData_UnlockBase
    {
        /// <summary>
        ///  载具名字
        /// </summary>
        public string CarName;
        public int sort;

        public override EntityType GetEntityType()
        {
            return EntityType.Vehicle;
        }
    }

    /// <summary>
    /// Adds no fields to the base row; it differs only by reporting EntityType.Posture.
    /// </summary>
    public class ConfigData_Posture: ConfigData_UnlockBase
    {
        public override EntityType GetEntityType()
        {
            return EntityType.Posture;
        }
    }

    public class ConfigData_SceneObject
    {
        public int ID;//元素ID
        public string ElementName;//元素名
        public int MapID;//地图ID
        public SceneObjectType Type;//元素类型
        public float PowerValue1;//元素参数1
        public float PowerValue2;//元素参数2
        public float PowerValue3;//元素参数3
        /// <summary>
        /// The initializer gives UnitID the value 1 on every new instance. A row the loader leaves
        /// unassigned keeps 1, not 0.
        /// </summary>
        public int UnitID = 1;//道具单位类型
    }

    public class ConfigData_Item
    {
        public int ID;
        /// <summary>
        /// 同类型ID
        /// </summary>
        public int SameTypeID;
        public string GoodsName;
        /// <summary>
        /// ToPackageUnitDataList uses Column4 as the goods name when the localization check reports
        /// non-Chinese, and GoodsName otherwise.
        /// </summary>
        public string Column4;
        public string GoodsDescribe;
        public GoodsType GoodsType;
        public int GoodsSort;
        public CoinType CoinType;
        public int Price;
        public string Content;
        /// <summary>
        /// 若为二维码礼包  保存礼包对应的渠道ID
        /// </summary>
        public string GoodsID;

        /// <summary>
        /// 去除多余信息剩下过渡信息
        /// </summary>
        /// <returns></returns>
        public List<PackageItemUnitData> ToPackageUnitDataList()
        {
            // Content is a comma-separated list of entries. Each entry holds integers split by '丨'
            // (a CJK character, not the ASCII '|') in this order: entity type, concrete value,
            // send type and last time. Fields after the fourth are ignored. Example:
            // "4丨500丨1丨0,2丨3丨0丨7" gives two items: id 0 with entityType Coins and value 500, and
            // id 1 with entityType Vehicle, value 3 and lastTime 7.
            try
            {
                var sendData = new List<PackageItemUnitData>();
                // Split always returns at least one piece. An empty Content therefore yields one
                // empty entry whose int.Parse fails, and a trailing comma adds an empty last entry
                // that fails the same way.
                var itemsString = Content.Split(',');
                int index = 0;
                foreach (var item in itemsString)
                {
                    var itemStrings = item.Split('丨');
                    PackageItemUnitData data = new PackageItemUnitData();
                    // id is the entry's zero-based position in Content, not a value read from the
                    // entry.
                    data.id = index;
                    // The enum casts do not validate. A number with no matching EntityType or
                    // PackageSendType member is stored as that raw number.
                    data.entityType = (EntityType)int.Parse(itemStrings[0]);
                    data.concreteValue = int.Parse(itemStrings[1]);
                    data.sendType = (PackageSendType)int.Parse(itemStrings[2]);
                    data.lastTime = int.Parse(itemStrings[3]);
                    // The localization check runs once per entry, but every entry gets the same
                    // name, taken from this row's GoodsName or Column4.
                    if (UFSingleton<UFLocalization>.Instance.IsChinese())
                    {
                        data.goodsName = GoodsName;
                    }
                    else
                    {
                        data.goodsName = Column4;
                    }

                    data.goodsDescription = GoodsDescribe;
                    index++;
                    sendData.Add(data);
                }
                return sendData;

            }
            catch
            {
                // Any exception in the try ends the whole parse, for example a null Content, an
                // entry with fewer than four parts, or a non-numeric field. Entries already parsed
                // are dropped, the error is logged and the method returns null, so callers get
                // null rather than a partial list.
                DebugTools.LogError("单个商品信息读取失败", false);
            }
            return null;
        }
    }

    public class ConfigData_Common
    {
        public int ID;
        public string Description;
        public string content;
    }

    public class ConfigData_GameTips
    {
        public int ID;
        public string TipsContent;
        public string TipsContent_E;
    }
    #endregion

    #region 枚举
    /// <summary>
    /// 游戏状态
    /// </summary>
    public enum GameState
    {
        /// <summary>
        /// Values are implicit: LogoScene is 0, InTurorial is 7 and OnEnterLogoScene is 8.
        /// Inserting a member anywhere shifts the numbers of every member after it.
        /// </summary>
        LogoScene, // 启动场景
        MenuScene, // 菜单场景
        WaitForLaunch,//等待发射
        GamePlaying,//游戏进行中
        CountDown,//倒数阶段
        GameEnd,//结束界面
        GamePause,//暂停
        InTurorial,//教程中

        //以下为状态切换操作
        OnEnterLogoScene,//进入启动界面
        OnEnterMenuScene,//进入菜单界面
        OnEnterGameplayScene,//从菜单界面进入
        OnStartButtonClick,//点击开始按钮
        OnGameStart,//游戏开始
        OnShowLaunchButton,//显示发射按钮-可发射
        OnVehicleLaunch,//发射载具
        OnStickManExitVehicle,//人物脱离载具
        OnCountDown,//触发倒数,倒数后进入游戏进行状态
        OnRecoverFromCountDown,//从倒数暂停再次开始
        OnGameEnd,//游戏结束
        OnGamePause,//游戏暂停
        OnGameResume,//游戏暂停后继续
        OnReplay,//回到开始界面(从场景第一次进入)
        OnReset,//回到可发射位置
        OnQuit,//从游戏退出到主界面
        OnEnterBackground,//进入后台
        OnExitBackground,//回到游戏
        OnApplicationQuit,//游戏退出
        OnFirstDelay,
    }

    public enum GoodsType
    {
        Diamonds = 1,//钻石类
        Coins = 2,//金币类
        Package = 3,//礼包
        Collection = 4,//合集
    }

    public enum RewardType
    {
        /// <summary>
        /// Coins is 1, Diamonds 2, Vehicle 3, Character 4 and Scene 5. EntityType numbers the same
        /// names differently (Scene 1, Vehicle 2, Character 3, Coins 4), so a value of one type
        /// cannot be cast to the other.
        /// </summary>
        Coins = 1,
        Diamonds,
        Vehicle,
        Character,
        Scene,
    }

    /// <summary>
    /// 解锁条件
    /// </summary>
    public enum UnlockCondition
    {
        /// <summary>
        /// None is 1, not 0, so Coins is 2 and Star is 5. default(UnlockCondition) is 0, which is
        /// outside every named member. GetUnlockInfo stores that 0 when a value is set but its
        /// condition is not.
        /// </summary>
        None = 1,
        Coins,
        Activity,
        Diamonds,
        Star,
    }
    public enum AchievementType
    {
        SingleLevelScore = 1,//单关卡内最高积分
        TotalScore,//累计积分
        AcquireCoins,//获得金币数量
        AcquireTotalStar,//获得星数
        SingleLevelAcquireStars,//单关卡内获得星数
        SingleLevelUnlock,//单关卡解锁
        AllLevelUnlock,//所有关卡解锁
        SingleVehicleUnlock,//单台载具解锁数
        AllVehicleUnlock,//所有载具解锁
        SingleCharacterUnlock,//单角色解锁
        AllCharacterUnlock,//所有角色解锁
        SingleLevelFlyHeight,//单关卡累计飞行高度
        TotalFlyHeight,//累计飞行高度
        SingleLevelTotalCombo,//单关卡内累计连击数
        SingleLevelComboMax,//单关卡内最高获得连击数
        TotalCombo,//累计连击数
        TotalKillBird,//累计撞死鸟数量
        TotalKillCat,//累计撞死猫数量
        TotalHitByFallingObjects,//累计被掉落物击中次数
        TotalHitByBoxGlove,//累计被喷火拳套击中次数
        TotalGameDuration,//累计游戏时长
        VehicleStartLevel,//累计使用载具启动次数
        CharacterStartLevel,//累计使用角色启动次数
        SingleLevelGameTimes,//单关卡内游戏次数
        SingleCharacterAllPostureUnlock,//单个角色所有动作解锁数
        AllPostureUnlock,//所有动作解锁数
        ClickResetButtonTimes,//累计点击重设按钮次数
        TotalGameTimes,//游戏总次数
        VehicleCrashTimes,//载具撞击累计次数
        TotalInAirDuration,//累计游戏飞溅时间
    }
    public enum GameplayEvent
    {
        //计分点
        Explosion,
        StickManFracture,
        StickManInjury,
        VehicleJointBroken,
        VehicleCrash,
        StickManState,
        Rotation,
        Score,
        Combo,
        MaxCombo,
        FlyHeight,
        FlyHeightMax,

        DisconnectCharacter,
        HitByBoxGlove,
        HitByFallingObjects,
        ButtonClick,
    }
    public enum JumpPage
    {
        MenuForm = 1,
        SceneForm,
        AchievementForm,
        VehicleForm,
        CharacterForm,
        ShopForm
    }
    /// <summary>
    /// The numeric values are stored in config tables and used as dictionary keys, so members must
    /// not be reordered. Length (9) marks the end of the vehicles; members after it are only named in code.
    /// </summary>
    public enum VehicleType
    {
        None = 0,
        ShoppingCart = 1,//购物车
        OfficeChair,//办公椅
        Scooter,//滑板车
        HospitalBed,//病床
        Racing,//赛车
        Skateboard,//滑板
        BombCart,//炸弹小车
        Motorcycle,//摩托车
        Length,
        /// <summary>
        /// AppleOS (10), Cannon (11) and SPACE_SHIP (12) come after Length. None of them has a
        /// VEHICLE_SPEED entry or a block in PostureType.
        /// </summary>
        AppleOS,
        Cannon,
        SPACE_SHIP,
    }

    //动作类型 载具_角色_序号
    public enum PostureType
    {
        /// <summary>
        /// The five None postures take 0 to 4. Each vehicle from ShoppingCart to Motorcycle then
        /// gets a block of 40 in VehicleType order, with 8 postures per character in CharacterType
        /// order. So Vehicle_Character_n = 5 + (vehicle − 1) × 40 + (character − 1) × 8 + (n − 1),
        /// using VehicleType and CharacterType numbers. Example: OfficeChair (2), Programmer (2),
        /// posture 3 gives 5 + 40 + 8 + 2 = 55.
        /// </summary>
        None_Women_1,
        None_Programmer_1,
        None_OldMan_1,
        None_ArabMan_1,
        None_FashionBoy_1,

        ShoppingCart_Women_1, ShoppingCart_Women_2, ShoppingCart_Women_3, ShoppingCart_Women_4, ShoppingCart_Women_5, ShoppingCart_Women_6, ShoppingCart_Women_7, ShoppingCart_Women_8,
        ShoppingCart_Programmer_1, ShoppingCart_Programmer_2, ShoppingCart_Programmer_3, ShoppingCart_Programmer_4, ShoppingCart_Programmer_5, ShoppingCart_Programmer_6, ShoppingCart_Programmer_7, ShoppingCart_Programmer_8,
        ShoppingCart_OldMan_1, ShoppingCart_OldMan_2, ShoppingCart_OldMan_3, ShoppingCart_OldMan_4, ShoppingCart_OldMan_5, ShoppingCart_OldMan_6, ShoppingCart_OldMan_7, ShoppingCart_OldMan_8,
        ShoppingCart_ArabMan_1, ShoppingCart_ArabMan_2, ShoppingCart_ArabMan_3, ShoppingCart_ArabMan_4, ShoppingCart_ArabMan_5, ShoppingCart_ArabMan_6, ShoppingCart_ArabMan_7, ShoppingCart_ArabMan_8,
        ShoppingCart_FashionBoy_1, ShoppingCart_FashionBoy_2, ShoppingCart_FashionBoy_3, ShoppingCart_FashionBoy_4, ShoppingCart_FashionBoy_5, ShoppingCart_FashionBoy_6, ShoppingCart_FashionBoy_7, ShoppingCart_FashionBoy_8,

        OfficeChair_Women_1, OfficeChair_Women_2, OfficeChair_Women_3, OfficeChair_Women_4, OfficeChair_Women_5, OfficeChair_Women_6, OfficeChair_Women_7, OfficeChair_Women_8,
        OfficeChair_Programmer_1, OfficeChair_Programmer_2, OfficeChair_Programmer_3, OfficeChair_Programmer_4, OfficeChair_Programmer_5, OfficeChair_Programmer_6, OfficeChair_Programmer_7, OfficeChair_Programmer_8,
        OfficeChair_OldMan_1, OfficeChair_OldMan_2, OfficeChair_OldMan_3, OfficeChair_OldMan_4, OfficeChair_OldMan_5, OfficeChair_OldMan_6, OfficeChair_OldMan_7, OfficeChair_OldMan_8,
        OfficeChair_ArabMan_1, OfficeChair_ArabMan_2, OfficeChair_ArabMan_3, OfficeChair_ArabMan_4, OfficeChair_ArabMan_5, OfficeChair_ArabMan_6, OfficeChair_ArabMan_7, OfficeChair_ArabMan_8,
        OfficeChair_FashionBoy_1, OfficeChair_FashionBoy_2, OfficeChair_FashionBoy_3, OfficeChair_FashionBoy_4, OfficeChair_FashionBoy_5, OfficeChair_FashionBoy_6, OfficeChair_FashionBoy_7, OfficeChair_FashionBoy_8,

        Scooter_Women_1, Scooter_Women_2, Scooter_Women_3, Scooter_Women_4, Scooter_Women_5, Scooter_Women_6, Scooter_Women_7, Scooter_Women_8,
        Scooter_Programmer_1, Scooter_Programmer_2, Scooter_Programmer_3, Scooter_Programmer_4, Scooter_Programmer_5, Scooter_Programmer_6, Scooter_Programmer_7, Scooter_Programmer_8,
        Scooter_OldMan_1, Scooter_OldMan_2, Scooter_OldMan_3, Scooter_OldMan_4, Scooter_OldMan_5, Scooter_OldMan_6, Scooter_OldMan_7, Scooter_OldMan_8,
        Scooter_ArabMan_1, Scooter_ArabMan_2, Scooter_ArabMan_3, Scooter_ArabMan_4, Scooter_ArabMan_5, Scooter_ArabMan_6, Scooter_ArabMan_7, Scooter_ArabMan_8,
        Scooter_FashionBoy_1, Scooter_FashionBoy_2, Scooter_FashionBoy_3, Scooter_FashionBoy_4, Scooter_FashionBoy_5, Scooter_FashionBoy_6, Scooter_FashionBoy_7, Scooter_FashionBoy_8,

        HospitalBed_Women_1, HospitalBed_Women_2, HospitalBed_Women_3, HospitalBed_Women_4, HospitalBed_Women_5, HospitalBed_Women_6, HospitalBed_Women_7, HospitalBed_Women_8,
        HospitalBed_Programmer_1, HospitalBed_Programmer_2, HospitalBed_Programmer_3, HospitalBed_Programmer_4, HospitalBed_Programmer_5, HospitalBed_Programmer_6, HospitalBed_Programmer_7, HospitalBed_Programmer_8,
        HospitalBed_OldMan_1, HospitalBed_OldMan_2, HospitalBed_OldMan_3, HospitalBed_OldMan_4, HospitalBed_OldMan_5, HospitalBed_OldMan_6, HospitalBed_OldMan_7, HospitalBed_OldMan_8,
        HospitalBed_ArabMan_1, HospitalBed_ArabMan_2, HospitalBed_ArabMan_3, HospitalBed_ArabMan_4, HospitalBed_ArabMan_5, HospitalBed_ArabMan_6, HospitalBed_ArabMan_7, HospitalBed_ArabMan_8,
        HospitalBed_FashionBoy_1, HospitalBed_FashionBoy_2, HospitalBed_FashionBoy_3, HospitalBed_FashionBoy_4, HospitalBed_FashionBoy_5, HospitalBed_FashionBoy_6, HospitalBed_FashionBoy_7, HospitalBed_FashionBoy_8,

        Racing_Women_1, Racing_Women_2, Racing_Women_3, Racing_Women_4, Racing_Women_5, Racing_Women_6, Racing_Women_7, Racing_Women_8,
        Racing_Programmer_1, Racing_Programmer_2, Racing_Programmer_3, Racing_Programmer_4, Racing_Programmer_5, Racing_Programmer_6, Racing_Programmer_7, Racing_Programmer_8,
        Racing_OldMan_1, Racing_OldMan_2, Racing_OldMan_3, Racing_OldMan_4, Racing_OldMan_5, Racing_OldMan_6, Racing_OldMan_7, Racing_OldMan_8,
        Racing_ArabMan_1, Racing_ArabMan_2, Racing_ArabMan_3, Racing_ArabMan_4, Racing_ArabMan_5, Racing_ArabMan_6, Racing_ArabMan_7, Racing_ArabMan_8,
        Racing_FashionBoy_1, Racing_FashionBoy_2, Racing_FashionBoy_3, Racing_FashionBoy_4, Racing_FashionBoy_5, Racing_FashionBoy_6, Racing_FashionBoy_7, Racing_FashionBoy_8,

        Skateboard_Women_1, Skateboard_Women_2, Skateboard_Women_3, Skateboard_Women_4, Skateboard_Women_5, Skateboard_Women_6, Skateboard_Women_7, Skateboard_Women_8,
        Skateboard_Programmer_1, Skateboard_Programmer_2, Skateboard_Programmer_3, Skateboard_Programmer_4, Skateboard_Programmer_5, Skateboard_Programmer_6, Skateboard_Programmer_7, Skateboard_Programmer_8,
        Skateboard_OldMan_1, Skateboard_OldMan_2, Skateboard_OldMan_3, Skateboard_OldMan_4, Skateboard_OldMan_5, Skateboard_OldMan_6, Skateboard_OldMan_7, Skateboard_OldMan_8,
        Skateboard_ArabMan_1, Skateboard_ArabMan_2, Skateboard_ArabMan_3, Skateboard_ArabMan_4, Skateboard_ArabMan_5, Skateboard_ArabMan_6, Skateboard_ArabMan_7, Skateboard_ArabMan_8,
        Skateboard_FashionBoy_1, Skateboard_FashionBoy_2, Skateboard_FashionBoy_3, Skateboard_FashionBoy_4, Skateboard_FashionBoy_5, Skateboard_FashionBoy_6, Skateboard_FashionBoy_7, Skateboard_FashionBoy_8,

        BombCart_Women_1, BombCart_Women_2, BombCart_Women_3, BombCart_Women_4, BombCart_Women_5, BombCart_Women_6, BombCart_Women_7, BombCart_Women_8,
        BombCart_Programmer_1, BombCart_Programmer_2, BombCart_Programmer_3, BombCart_Programmer_4, BombCart_Programmer_5, BombCart_Programmer_6, BombCart_Programmer_7, BombCart_Programmer_8,
        BombCart_OldMan_1, BombCart_OldMan_2, BombCart_OldMan_3, BombCart_OldMan_4, BombCart_OldMan_5, BombCart_OldMan_6, BombCart_OldMan_7, BombCart_OldMan_8,
        BombCart_ArabMan_1, BombCart_ArabMan_2, BombCart_ArabMan_3, BombCart_ArabMan_4, BombCart_ArabMan_5, BombCart_ArabMan_6, BombCart_ArabMan_7, BombCart_ArabMan_8,
        BombCart_FashionBoy_1, BombCart_FashionBoy_2, BombCart_FashionBoy_3, BombCart_FashionBoy_4, BombCart_FashionBoy_5, BombCart_FashionBoy_6, BombCart_FashionBoy_7, BombCart_FashionBoy_8,

        Motorcycle_Women_1, Motorcycle_Women_2, Motorcycle_Women_3, Motorcycle_Women_4, Motorcycle_Women_5, Motorcycle_Women_6, Motorcycle_Women_7, Motorcycle_Women_8,
        Motorcycle_Programmer_1, Motorcycle_Programmer_2, Motorcycle_Programmer_3, Motorcycle_Programmer_4, Motorcycle_Programmer_5, Motorcycle_Programmer_6, Motorcycle_Programmer_7, Motorcycle_Programmer_8,
        Motorcycle_OldMan_1, Motorcycle_OldMan_2, Motorcycle_OldMan_3, Motorcycle_OldMan_4, Motorcycle_OldMan_5, Motorcycle_OldMan_6, Motorcycle_OldMan_7, Motorcycle_OldMan_8,
        Motorcycle_ArabMan_1, Motorcycle_ArabMan_2, Motorcycle_ArabMan_3, Motorcycle_ArabMan_4, Motorcycle_ArabMan_5, Motorcycle_ArabMan_6, Motorcycle_ArabMan_7, Motorcycle_ArabMan_8,
        Motorcycle_FashionBoy_1, Motorcycle_FashionBoy_2, Motorcycle_FashionBoy_3, Motorcycle_FashionBoy_4, Motorcycle_FashionBoy_5, Motorcycle_FashionBoy_6, Motorcycle_FashionBoy_7, Motorcycle_FashionBoy_8,

        /// <summary>
        /// Length is 325: the 5 None postures plus 8 vehicles × 5 characters × 8 postures.
        /// </summary>
        Length,
    }

    public enum StickManState
    {
        Ground = 0,
        Flying = 1,
    }

    // 角色表现动作
    public enum AnimationType
    {
        Idle = 0
    }

    public enum ExpressionType
    {
        Idle = 0,//普通
        Scared,//惊慌
        Happy,//高兴
        Pain,//痛苦
        Angry,//恼怒
        Dead,//死亡
        FaceBlack,//黑脸
    }

    //表情事件类型
    public enum ExpressionEventType
    {
        /// <summary>
        /// HighSpeed starts at 1, so TortoiseCar is 15. default(ExpressionEventType) is 0, which
        /// has no entry in ExpressionEventInterval.intervals.
        /// </summary>
        HighSpeed = 1,//高速
        FallingDown,//坠落
        TakeOff,//起飞
        Collision,//碰撞
        Flying,//飞行
        RotateCircle,//转圈
        MeetExolosion,//遇见爆炸
        SteadyDrive,//平稳驾驶
        Injure,//负伤
        Fracture,//骨折
        WaitForLaunch,//等待发射中没有目标
        LowScore,//不及格分数
        VehicleCrash,//载具撞击
        LuxuryCar,//豪华轿车
        TortoiseCar,//乌龟车
    }

    //实体类型
    public enum EntityType
    {
        /// <summary>
        /// ToPackageUnitDataList casts the first number of each Content entry to this type. There,
        /// 1 means Scene, 2 Vehicle, 3 Character, 4 Coins, 5 Diamonds, 6 Stars and 7 Posture. 0 is
        /// None, which ConfigData_UnlockBase also reports.
        /// </summary>
        None = 0,
        Scene,
        Vehicle,
        Character,
        Coins,
        Diamonds,
        Stars,
        Posture,
    }

    public enum CoinType
    {
        /// <summary>
        /// Diamonds is 2 and Coins is 3 here, but GoodsType has Diamonds 1 and Coins 2, and
        /// RewardType has Coins 1 and Diamonds 2. The same name carries a different number in each
        /// enum, so values cannot be cast across them.
        /// </summary>
        Money = 1,
        Diamonds,
        Coins
    }

    public enum PlayPrefsType
    {
        GameData,
    }
    #endregion
}
