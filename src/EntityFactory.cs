using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 实体工厂
/// Creates stick men, vehicles and scene objects from the prefabs under GlobalDefine.PrefabPath
/// (always a new instance, through UFResourcesManager).
/// </summary>
public static class EntityFactory
{
    /// <summary>
    /// Body sprites per character, loaded on the first stick man and kept.
    /// </summary>
    private static Dictionary<GlobalDefine.CharacterType, Dictionary<string, Sprite>> characterTextures;

    /// <summary>
    /// A stick man in the given posture: the posture prefab Prefabs/Vehicles/&lt;vehicle&gt;/&lt;character&gt;/&lt;posture&gt;
    /// (None for no vehicle), dressed with the character's body sprites and given the character's
    /// expression prefab.
    /// </summary>
    public static StickManBase CreateStickMan(GlobalDefine.PostureType postureType)
    {
        // x: vehicle, y: character, z: posture index.
        Vector3Int postureData = StickManUtils.GetPostureData(postureType);
        GlobalDefine.VehicleType vehicleType = (GlobalDefine.VehicleType)postureData.x;
        GlobalDefine.CharacterType characterType = (GlobalDefine.CharacterType)postureData.y;

        string path = GlobalDefine.PrefabPath.VEHICLE + vehicleType.ToString() + "/" + characterType.ToString() + "/" + postureType.ToString();
        StickManBase stickMan = UFSingleton<UFResourcesManager>.Instance.LoadResources<StickManBase>(path, true);
        stickMan.characterType = characterType;

        if (characterTextures == null)
        {
            characterTextures = AssetsLoader.LoadCharacterTextures();
        }
        // Slot 0 is the body sprite of each part.
        stickMan.SetAppearance(characterTextures[characterType], 0);

        // The expression's own name (the prefab name) picks its EyesBoundary prefab.
        StickManExpression expression = UFSingleton<UFResourcesManager>.Instance.LoadResources<StickManExpression>(GlobalDefine.PrefabPath.EXPRESSION + characterType.ToString(), true);
        stickMan.SetExpression(expression);

        return stickMan;
    }

    public static StickManBase CreateStickMan(GlobalDefine.VehicleType vehicleType, GlobalDefine.CharacterType characterType, int postureIndex)
    {
        return CreateStickMan(StickManUtils.GetPostureType(vehicleType, characterType, postureIndex));
    }

    public static VehicleBase CreateVehicle(GlobalDefine.VehicleType vehicleType)
    {
        VehicleBase vehicle = UFSingleton<UFResourcesManager>.Instance.LoadResources<VehicleBase>(GlobalDefine.PrefabPath.VEHICLE + vehicleType.ToString(), true);
        vehicle.vehicleType = vehicleType;
        return vehicle;
    }

    /// <summary>
    /// The character's display model (Prefabs/Display/&lt;character&gt;) for the preview camera.
    /// </summary>
    public static GameObject CreateStickManForDisplay(GlobalDefine.CharacterType characterType)
    {
        return UFSingleton<UFResourcesManager>.Instance.LoadResources<GameObject>(GlobalDefine.PrefabPath.STICK_MAN_FOR_DISPLAY + characterType.ToString(), true);
    }

    /// <summary>
    /// A vehicle with the stick man sitting in the posture, parented to the vehicle's posture point;
    /// both held still. The vehicle's object is returned.
    /// </summary>
    public static GameObject CreateStickManWithVehicleForDisplay(GlobalDefine.VehicleType vehicleType, GlobalDefine.CharacterType characterType, int postureIndex)
    {
        VehicleBase vehicle = CreateVehicle(vehicleType);
        StickManBase stickMan = CreateStickMan(vehicleType, characterType, postureIndex);
        stickMan.GetComponent<StickManPosture>().Initial(vehicle, characterType, postureIndex, true);

        vehicle.SetKinematic(true);
        stickMan.SetKinematic(true);
        return vehicle.gameObject;
    }

    public static SceneObjectBase CreateSceneObject(SceneObjectType type)
    {
        SceneObjectBase sceneObject = UFSingleton<UFResourcesManager>.Instance.LoadResources<SceneObjectBase>(GlobalDefine.PrefabPath.SCENE_OBJECT + type.ToString(), true);
        sceneObject.sceneObjectType = type;
        return sceneObject;
    }

    /// <summary>
    /// The two hinge limits of a body part from GlobalDefine.CharacterAngleLimit. A part mirrored by
    /// a negative x scale on its way up turns the other way, so its limits are negated and swapped.
    /// </summary>
    public static float[] GetBodyAngleLimits(Transform transform, HingeJoint2D hingeJoint2D, string bodyType)
    {
        GlobalDefine.BodyType type = (GlobalDefine.BodyType)System.Enum.Parse(typeof(GlobalDefine.BodyType), bodyType);
        float[] limits = GlobalDefine.CharacterAngleLimit.limits[type];

        float scaleX = 1;
        for (Transform t = transform; t != null; t = t.parent)
        {
            scaleX *= t.localScale.x;
        }
        if (scaleX < 0)
        {
            return new float[] { -limits[1], -limits[0] };
        }
        return new float[] { limits[0], limits[1] };
    }
}
