/*
 * Shows one scene card: Initial stores the config, sets the icon and names, then refreshes the
 * locked or unlocked look and the star row, and OnEnable repeats both refreshes each time the card
 * is shown again. The select button reports the scene ID to GameplayManager; the unlock button
 * opens the scene unlock form and broadcasts the config as its content. Listeners registered in
 * Awake for scene unlock, tutorial progress and temporary unlock events keep the card current and
 * are removed in OnDestroy. Scene 1 hides itself whenever the SDKBinding flag hideScene1 is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using DG.Tweening;
using UnityFramework.Core;
using UnityFramework.UI;
using UnityFramework.Tools;

public class SceneUnit : MonoBehaviour
{
    /// <summary>
    /// Dim grey tint for the icon, bottom bar and name while locked; SetLockColor with white
    /// restores them.
    /// </summary>
    private static Color LOCK_COLOR = new Color(0.4F, 0.4F, 0.4F);

    public GlobalDefine.ConfigData_Scene data;

    /// <summary>
    /// Copied from data.ID in Initial; every texture, text lookup and event match on this card uses
    /// it.
    /// </summary>
    public int sceneID;
    public Button selectButton;
    public Button unlockButton;

    public Image icon;

    public Text displayName;
    public Text score;

    public Transform starsContainer;

    private void Awake()
    {
        selectButton.onClick.AddListener(delegate ()
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            
            UFSingleton<GameplayManager>.Instance.OnSceneSelect(sceneID);
        });

        // The form is shown first and the content is broadcast after it, so the open form receives
        // the scene config.
        unlockButton.onClick.AddListener(delegate ()
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");

            UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.SceneUnlockForm);

            UpdateUIFormData uifData = new UpdateUIFormData()
            {
                uiFormName = UIFormName.SceneUnlockForm,
                content = data
            };

            UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, uifData);
        });

        UFEventCenter.AddListener<int>(UFGameEvent.Data_OnSceneUnlock, SceneUnlockHandler);
        UFEventCenter.AddListener<int>(UFGameEvent.TutorialProgress, TutorialProgressHandler);

        UFEventCenter.AddListener<GlobalDefine.EntityType, int, bool>(UFGameEvent.Data_EntityTempUnlock, EntityTempUnlockHandler);
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<int>(UFGameEvent.Data_OnSceneUnlock, SceneUnlockHandler);
        UFEventCenter.RemoveListener<int>(UFGameEvent.TutorialProgress, TutorialProgressHandler);

        UFEventCenter.RemoveListener<GlobalDefine.EntityType, int, bool>(UFGameEvent.Data_EntityTempUnlock, EntityTempUnlockHandler);
    }

    public void Initial(GlobalDefine.ConfigData_Scene _data)
    {
        data = _data;

        sceneID = data.ID;

        icon.sprite = TextureData.GetTexture("PackageItem_Scene_" + sceneID);

        // Both name labels get the same localized text, so the name is present whichever state is
        // visible.
        transform.Find("LockState/Bottom/Name").GetComponent<Text>().text = UFSingleton < UFLocalization >.Instance.GetLocalizationText("Scene_" + sceneID);
        transform.Find("UnlockState/Bottom/Name").GetComponent<Text>().text = UFSingleton < UFLocalization >.Instance.GetLocalizationText("Scene_" + sceneID);

        UpdateState();

        UpdateStars();

        // On a first activation OnEnable can run before Initial has set sceneID and data, so the
        // scene 1 check is repeated here.
        if (Singleton<SDKBinding>.Instance.hideScene1 && sceneID == 1)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes on every reactivation so stars and lock state that changed while the card was
    /// hidden are shown; data may still be null here, which UpdateState allows for.
    /// </summary>
    void OnEnable()
    {
        UpdateStars();
        UpdateState();

        if (Singleton<SDKBinding>.Instance.hideScene1 && sceneID == 1)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the star row from scratch: old children are destroyed, then one StarUnit is added
    /// per total star, with the first acquiredStar of them lit. With 3 total and 1 acquired, star 0
    /// shows Active and stars 1 and 2 show Disactive.
    /// </summary>
    void UpdateStars()
    {
        UFUnityTools.DestroyAllChildObject(starsContainer);

        int totalStar = UFSingleton<GameDataManager>.Instance.GetStarTotalNumber(sceneID);
        int acquiredStar = UFSingleton<GameDataManager>.Instance.GetAcquiredStarNumber(sceneID);

        for (int i = 0; i < totalStar; i++)
        {
            GameObject starUnit = UFSingleton<UFResourcesManager>.Instance.LoadResources<GameObject>("Prefabs/UI/StarUnit", false);
            starUnit.transform.SetParentAndInitial(starsContainer);

            bool act = i < acquiredStar;

            starUnit.transform.Find("Active").gameObject.SetActive(act);
            starUnit.transform.Find("Disactive").gameObject.SetActive(!act);
        }
    }

    /// <summary>
    /// Chooses between UnlockState and LockState and fills either the score and name or the cost
    /// label to match.
    /// </summary>
    void UpdateState()
    {
        // includeTemp lets a temporary unlock count, matching the refresh in
        // EntityTempUnlockHandler.
        bool unlocked = UFSingleton < GameDataManager >.Instance.GetEntityUnlockState(GlobalDefine.EntityType.Scene, sceneID, includeTemp: true);

        if (unlocked)
        {
            transform.Find("UnlockState").gameObject.SetActive(true);
            transform.Find("LockState").gameObject.SetActive(false);

            score.text = UFSingleton < GameDataManager >.Instance.GetSceneScore(sceneID).ToString();

            displayName.text = UFSingleton < UFLocalization >.Instance.GetLocalizationText("Scene_" + sceneID);

            SetLockColor(Color.white);
        }
        else
        {
            transform.Find("LockState").gameObject.SetActive(true);
            transform.Find("UnlockState").gameObject.SetActive(false);

            // data is null until Initial runs, so the cost label is built only once the config is
            // present.
            if (data != null)
            {
                Dictionary<GlobalDefine.UnlockCondition, int> unlockConditionDic = data.GetUnlockInfo();

                Transform tipsContainer = transform.Find("LockState/Cost");
                // Old cost labels are cleared first so repeated refreshes do not stack them.
                UFUnityTools.DestroyAllChildObject(tipsContainer);

                CostTipLabel label = UFSingleton < UFResourcesManager >.Instance.LoadResources<CostTipLabel>("Prefabs/UI/CostTipLabel", false);
                label.transform.SetParentAndInitial(tipsContainer);

                label.Initial(unlockConditionDic);
            }

            SetLockColor(LOCK_COLOR);
        }
    }

    void SetLockColor( Color color )
    {
        icon.color = color;

        transform.Find("LockState/Bottom").GetComponent<Image>().color = color;
        transform.Find("LockState/Bottom/Name").GetComponent<Text>().color = color;
    }


    /// <summary>
    /// Unlike UpdateState, this does not re-read the unlock state; the event alone marks the scene
    /// unlocked, and the cost label stays under the now hidden LockState.
    /// </summary>
    void SceneUnlockHandler( int _sceneID )
    {
        if (sceneID == _sceneID)
        {
            SetLockColor(Color.white);

            transform.Find("UnlockState").gameObject.SetActive(true);
            transform.Find("LockState").gameObject.SetActive(false);

            score.text = UFSingleton < GameDataManager >.Instance.GetSceneScore(sceneID).ToString();

            displayName.text = UFSingleton < UFLocalization >.Instance.GetLocalizationText("Scene_" + sceneID);
        }
    }

    /// <summary>
    /// A tutorial scene's card hides once tutorial progress is non-zero; zero leaves the card as it
    /// is, and nothing here shows it again.
    /// </summary>
    void TutorialProgressHandler( int tutorialProgress )
    {
        if (ConfigData.IsTutorialScene(sceneID) &&
                   tutorialProgress != 0)
        {
            gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// The unlock flag is ignored because UpdateState re-reads the state with temporary unlocks
    /// included, so gaining or losing a temporary unlock both refresh the card.
    /// </summary>
    void EntityTempUnlockHandler( GlobalDefine.EntityType entityType, int concreteID, bool unlock )
    {
        if (entityType != GlobalDefine.EntityType.Scene)
        {
            return;
        }

        if (sceneID == concreteID)
        {
            UpdateState();
        }
    }
}
