using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// The engine stand-in is static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game the way the engine does: a fresh process and saved-data folder, the first
/// scene, LogoScene to GameController to the menu.
/// </summary>
public abstract unsafe class RunningGame : IDisposable
{
    readonly string dataPath;

    protected RunningGame()
    {
        dataPath = Directory.CreateTempSubdirectory("stickman-test-").FullName;
        EngineHost.persistentDataPath = dataPath;
        Restart();
    }

    /// <summary>
    /// Quits and starts the game again, keeping what was saved: the engine's world and the game's static
    /// state go back to how a new process finds them, then the first scene loads and runs to the menu.
    /// </summary>
    protected static void Restart()
    {
        EngineHost.Reset();
        foreach (Type type in typeof(GameController).Assembly.GetTypes())
        {
            if (!type.ContainsGenericParameters)
            {
                ResetStatics(type);
            }
        }
        ResetStatics(typeof(Singleton<SDKBinding>));
        FirstScene.Load();
        EngineHost.Run(1f);
    }

    /// <summary>
    /// The child at path below root (made if missing), with the components given.
    /// </summary>
    protected static Transform Child(GameObject root, string path, params Type[] components)
    {
        Transform parent = root.transform;
        foreach (string name in path.Split('/'))
        {
            Transform child = parent.Find(name);
            if (child == null)
            {
                child = new GameObject(name, typeof(RectTransform)).transform;
                child.SetParent(parent, false);
            }
            parent = child;
        }
        foreach (Type component in components)
        {
            parent.gameObject.AddComponent(component);
        }
        return parent;
    }

    /// <summary>
    /// What a round's prefabs hold that their scripts look up by name: the scenes' layers and points,
    /// the stick man's posture (its body parts under Body), its expression and the pose it imitates.
    /// </summary>
    protected static void RoundContent(params int[] sceneIDs)
    {
        foreach (int sceneID in sceneIDs)
        {
            SceneContent(Resources.Load<SceneBase>("Prefabs/Scenes/Scene_" + sceneID).gameObject);
        }
        PostureContent(GlobalDefine.VehicleType.None, GlobalDefine.CharacterType.Women);
        GameObject pose = Resources.Load<StickManAnimation>("Prefabs/Animations/None_Women_1").gameObject;
        Child(pose, "Pose", typeof(Animator));
        foreach (GlobalDefine.BodyType part in Enum.GetValues(typeof(GlobalDefine.BodyType)))
        {
            Child(pose, "Pose/" + part, typeof(Anima2D.Bone2D));
        }
    }

    /// <summary>
    /// What a scene's prefab holds: its six layers as its first children (SceneBase takes them by index) and its points.
    /// </summary>
    protected static GameObject SceneContent(GameObject scene)
    {
        for (int i = 0; i < 6; i++)
        {
            Child(scene, "Layer_" + i).SetSiblingIndex(i);
        }
        foreach (string path in new[] { "Common/Coordinate/LeftBottom", "Common/PlayerPos", "Common/VehiclePos" })
        {
            Child(scene, path);
        }
        Child(scene, "Common/Coordinate/RightTop").localPosition = new Vector3(40, 20);
        return scene;
    }

    /// <summary>
    /// A posture 1 prefab: its rigidbody and scripts, its body parts under Body; and its character's expression.
    /// </summary>
    protected static GameObject PostureContent(GlobalDefine.VehicleType vehicle, GlobalDefine.CharacterType character)
    {
        GameObject stickMan = Resources.Load<GameObject>(GlobalDefine.PrefabPath.VEHICLE + vehicle + "/" + character + "/" + vehicle + "_" + character + "_1");
        stickMan.AddComponent<Rigidbody2D>();
        stickMan.AddComponent<StickManPosture>().fixedJointsWithVehicle = new Rigidbody2D[0];
        stickMan.AddComponent<StickManHumanoid>();
        foreach (GlobalDefine.BodyType part in Enum.GetValues(typeof(GlobalDefine.BodyType)))
        {
            Child(stickMan, "Body/" + part, typeof(Rigidbody2D), typeof(StickManBodyPart));
        }
        Child(Resources.Load<StickManExpression>("Prefabs/Expression/" + character).gameObject, "Container/Idle/Body/Head/Container");
        return stickMan;
    }

    static void ResetStatics(Type type)
    {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (!field.IsLiteral && !field.IsInitOnly)
            {
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
        }
        // Reflection won't run a type initializer twice; its code, called directly, sets the fields again.
        if (type.TypeInitializer != null)
        {
            ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
        }
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(dataPath, true);
    }
}
