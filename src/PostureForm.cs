/*
 * Lists the postures available for the currently selected character and vehicle as a popup. Each
 * time the form opens, Initial clears the container and loads one PostureUnit prefab per posture.
 * Every frame, Update keeps the content size equal to the container size.
 */
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;

using UnityFramework.UI;


public class PostureForm : UIFormBase
{
    public Transform content;
    public Transform container;

    void Awake()
    {
        uiFormName = UIFormName.PostureForm;
        uiFormType = UIFormType.Popup;
        uiMaskTransparency = UIMaskTransparency.IgnoreRaycast;
        // Closes the popup when the blocking mask is clicked.
        closeByBlock = true;
        base.OnAwake();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        Initial();

        // The popup is moved to a fixed anchored position, (-237, 85), each time it opens.
        GetComponent<RectTransform>().anchoredPosition = new Vector2(-237, 85);
    }

    private void Initial()
    {
        // Old units are destroyed first, so repeated openings do not stack up duplicate entries.
        UFUnityTools.DestroyAllChildObject(container);
        List<GlobalDefine.PostureType> list = UFSingleton<GameDataManager>.Instance.GetPostureList(UFSingleton<GameplayManager>.Instance.gameplayData.selectedCharacter,UFSingleton<GameplayManager>.Instance.gameplayData.selectedVehicle);
        int spaceIndex = 0;
        foreach (GlobalDefine.PostureType postureType in list)
        {
            string filePath = "Prefabs/UI/PostureUnit";
            PostureUnit postureUnit = UFSingleton<UFResourcesManager>.Instance.LoadResources<PostureUnit>(filePath, true);
            postureUnit.Initial(postureType);
            postureUnit.transform.SetParentAndInitial(container);
            // Units are named in list order: PostureUnit_0, PostureUnit_1, and so on.
            postureUnit.name = "PostureUnit_" + spaceIndex;
            spaceIndex++;
        }
    }

    void Update()
    {
        // Copied every frame, so content follows the container's size as units are added or
        // removed.
        content.GetComponent<RectTransform>().sizeDelta = container.GetComponent<RectTransform>().sizeDelta;
    }
}
