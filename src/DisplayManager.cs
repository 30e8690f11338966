/*
 * Shows one stick-figure model in front of a dedicated display camera and rebuilds it whenever the
 * UI changes the selection. Awake keeps the object across scene loads and subscribes to four UI
 * events, and OnDestroy unsubscribes the same four. Opening the character form copies the selected
 * character, vehicle and posture from GameplayManager's gameplay data into the three current
 * fields. Later character or posture selections update those fields and redraw. DisplayModel sizes
 * the camera from values that SetOrthSize must set first, clears the container and parents the new
 * model to it.
 */
using UnityEngine;

public class DisplayManager : UFSingleton<DisplayManager>
{
    private float orthSize;
    private float orthSizeWithVehicle;
    private const float ZOOM_TIME_VEHICLE = 1.6f;

    public Camera displayCamera;
    public Transform container;

    private GlobalDefine.VehicleType currentVehicle;
    private GlobalDefine.CharacterType currentCharacter;
    private GlobalDefine.PostureType currentPosture;

    void Awake()
    {
        // Keeping the object across scenes also keeps its event listeners alive until OnDestroy
        // removes them.
        DontDestroyOnLoad(gameObject);

        UFEventCenter.AddListener<GlobalDefine.CharacterType, GlobalDefine.CharacterType>(UFGameEvent.UI_OnCharacterSelect, CharacterSelectHandler);
        UFEventCenter.AddListener<GlobalDefine.VehicleType, GlobalDefine.VehicleType>(UFGameEvent.UI_OnVehicleSelect, VehicleSelectHandler);

        UFEventCenter.AddListener<GlobalDefine.PostureType>(UFGameEvent.UI_OnPostureSelect, PostureSelectHandler);
        UFEventCenter.AddListener<UIFormName, bool>(UFGameEvent.UI_OnUIFormShowClose, UIFormShowCloseHandler);
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        // The generic arguments and handlers must match the ones used in Awake for each listener
        // to be removed.
        UFEventCenter.RemoveListener<GlobalDefine.CharacterType, GlobalDefine.CharacterType>(UFGameEvent.UI_OnCharacterSelect, CharacterSelectHandler);
        UFEventCenter.RemoveListener<GlobalDefine.VehicleType, GlobalDefine.VehicleType>(UFGameEvent.UI_OnVehicleSelect, VehicleSelectHandler);
        UFEventCenter.RemoveListener<GlobalDefine.PostureType>(UFGameEvent.UI_OnPostureSelect, PostureSelectHandler);

        UFEventCenter.RemoveListener<UIFormName, bool>(UFGameEvent.UI_OnUIFormShowClose, UIFormShowCloseHandler);
    }


    private void UIFormShowCloseHandler(UIFormName uiformName, bool state)
    {
        // Only the opening of the character form reacts; closing it leaves the current model in
        // place.
        if (uiformName == UIFormName.CharacterForm && state)
        {
            currentVehicle = UFSingleton<GameplayManager>.Instance.gameplayData.selectedVehicle;
            currentCharacter = UFSingleton<GameplayManager>.Instance.gameplayData.selectedCharacter;
            currentPosture = UFSingleton<GameplayManager>.Instance.gameplayData.selectedPosture;
            DisplayStickMan(currentCharacter, currentVehicle, currentPosture);
        }
    }

    private void VehicleSelectHandler(GlobalDefine.VehicleType vehicleType, GlobalDefine.VehicleType oldValue)
    {
    }

    private void CharacterSelectHandler(GlobalDefine.CharacterType characterType, GlobalDefine.CharacterType oldValue)
    {
        // The vehicle and posture stay as they were stored when the character form opened.
        currentCharacter = characterType;
        DisplayStickMan(currentCharacter, currentVehicle, currentPosture);
    }

    private void PostureSelectHandler(GlobalDefine.PostureType postureType)
    {
        currentPosture = postureType;
        // Posture data holds the vehicle in x, the character in y and the posture index in z. The
        // model follows the posture's own character and vehicle, while currentCharacter and
        // currentVehicle keep their old values.
        DisplayStickMan(
            (GlobalDefine.CharacterType)StickManUtils.GetPostureData(postureType).y,
            (GlobalDefine.VehicleType)StickManUtils.GetPostureData(postureType).x,
            currentPosture);
    }

        

    /// <summary>
    /// 展示火柴人模型
    /// </summary>
    /// <param name="characterType"></param>
    /// <param name="vehicleType"></param>
    /// <param name="postureType"></param>
    public void DisplayStickMan(GlobalDefine.CharacterType characterType, GlobalDefine.VehicleType vehicleType, GlobalDefine.PostureType postureType)
    {
        // With no vehicle the posture is ignored and the camera uses the plain orthographic size.
        if (vehicleType == GlobalDefine.VehicleType.None)
        {
            GameObject stickManWithoutVehicle = EntityFactory.CreateStickManForDisplay(characterType);
            UFSingleton<DisplayManager>.Instance.DisplayModel(stickManWithoutVehicle, false);
        }
        else
        {
            // The z component of the posture data selects the pose on the vehicle.
            int postureIndex = StickManUtils.GetPostureData(postureType).z;
            GameObject stickManWithVehicle = EntityFactory.CreateStickManWithVehicleForDisplay(vehicleType, characterType, postureIndex);
            UFSingleton<DisplayManager>.Instance.DisplayModel(stickManWithVehicle, true);
        }
    }

    /// <summary>
    /// Same choice as the overload above, but the caller supplies the pose index directly and no
    /// posture lookup is made.
    /// </summary>
    public void DisplayStickMan(GlobalDefine.CharacterType characterType, GlobalDefine.VehicleType vehicleType, int postureIndex)
    {
        if (vehicleType == GlobalDefine.VehicleType.None)
        {
            GameObject stickManWithoutVehicle = EntityFactory.CreateStickManForDisplay(characterType);
            UFSingleton<DisplayManager>.Instance.DisplayModel(stickManWithoutVehicle, false);
        }
        else
        {
            GameObject stickManWithVehicle = EntityFactory.CreateStickManWithVehicleForDisplay(vehicleType, characterType, postureIndex);
            UFSingleton<DisplayManager>.Instance.DisplayModel(stickManWithVehicle, true);
        }
    }

    /// <summary>
    /// 展示火柴人模型
    /// </summary>
    /// <param name="postureType"></param>
    public void DisplayStickMan(GlobalDefine.PostureType postureType)
    {
        // Every argument comes from one posture, so a posture alone fully decides the model.
        DisplayStickMan((GlobalDefine.CharacterType)StickManUtils.GetPostureData(postureType).y,
              (GlobalDefine.VehicleType)StickManUtils.GetPostureData(postureType).x,
              StickManUtils.GetPostureData(postureType).z);
    }

    /// <summary>
    /// 设置展示相机的正交尺寸
    /// </summary>
    /// <param name="size"></param>
    public void SetOrthSize(float size)
    {
        orthSize = size;
        // For example, SetOrthSize(5) gives 5 without a vehicle and 8 with one. Until this runs,
        // both sizes stay at 0.
        orthSizeWithVehicle = orthSize * ZOOM_TIME_VEHICLE;
    }

    public void DisplayModel(GameObject go, bool isVehicle)
    {
        Debug.LogError("DisplayModel");
        if (isVehicle)
            displayCamera.orthographicSize = orthSizeWithVehicle;
        else
            displayCamera.orthographicSize = orthSize;

        // Clearing first keeps only one displayed model under the container.
        UFUnityTools.DestroyAllChildObject(container);
        go.transform.SetParentAndInitial(container);
        if (isVehicle)
            go.transform.localPosition = new Vector3(0, -3, 0);
        StickManUtils.SetLayer(go, "DisplayModel");

        Animator displayAnimator = go.GetComponentInChildren<Animator>();
        // The check makes sure the first Animator in the hierarchy gets at most one
        // DisplayAnimAudio.
        if (displayAnimator != null && displayAnimator.GetComponent<DisplayAnimAudio>() == null)
        {
            displayAnimator.gameObject.AddComponent<DisplayAnimAudio>();
        }
    }

    public void StopDisplay()
    {
        // Only the model is removed; the camera keeps its last orthographic size.
        UFUnityTools.DestroyAllChildObject(container);
    }
}
