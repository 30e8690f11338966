/*
 * Drives one posture card: Initial sets its icon, lock state, cost label and selection mark from
 * the game data, and two event listeners keep the lock and selection marks current afterwards. The
 * unlock button builds unlock-form content for a coin price of POSTURE_PRICE, broadcasts it, and
 * asks the parent CharacterForm to handle the unlock, passing a callback that opens the form and
 * broadcasts the content again. The select button reports the posture to GameplayManager and hides
 * the parent PosturePage. Listeners added in Awake are removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityFramework.UI;
using UnityFramework.Core;

public class PostureUnit : MonoBehaviour
{
    /// <summary>
    /// Coin price, 4000, used both for the cost label and for the unlock request.
    /// </summary>
    private const int POSTURE_PRICE = 4000;

    public GlobalDefine.PostureType postureType;

    public Image icon;
    public Text nameText;

    public Button unlockButton;
    public Button selectButton;

    private void Awake()
    {
        unlockButton.onClick.AddListener(delegate ()
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
           
            // The request is built here rather than read from config: ID is the posture's enum
            // value and the only condition is POSTURE_PRICE coins.
            GlobalDefine.ConfigData_Posture data = new GlobalDefine.ConfigData_Posture() { ID = (int)postureType, UnlockCondition1 = GlobalDefine.UnlockCondition.Coins, Value1 = POSTURE_PRICE };

            UpdateUIFormData uifData = new UpdateUIFormData()
            {
                uiFormName = UIFormName.SceneUnlockForm,
                content = data
            };

            // The content goes out here before the form is shown; the callback below sends it
            // again right after ShowUIForm.
            UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, uifData);

            CharacterForm panel = GetComponentInParent<CharacterForm>();
            // Without a CharacterForm above this card, the unlock form is never shown and only the
            // first broadcast happens.
            if (panel != null)
            {
                panel.OnEntityUnlockClick(GlobalDefine.EntityType.Posture, (int)postureType, delegate () {
                    UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.SceneUnlockForm);
                    UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent, uifData);
                });
            }
        });

        selectButton.onClick.AddListener(delegate ()
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");

            UFSingleton<GameplayManager>.Instance.OnPostureSelect(postureType);

            PosturePage page = GetComponentInParent<PosturePage>();
            page.gameObject.SetActive(false);
        });

        // Registered in Awake rather than OnEnable, so the card stays subscribed while hidden and
        // is unsubscribed only on destroy.
        UFEventCenter.AddListener<GlobalDefine.PostureType>(UFGameEvent.UI_OnPostureSelect, PostureSelectHandler);

        UFEventCenter.AddListener<GlobalDefine.PostureType>(UFGameEvent.Data_OnPostureUnlock, PostureUnlockHandler);
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<GlobalDefine.PostureType>(UFGameEvent.UI_OnPostureSelect, PostureSelectHandler);

        UFEventCenter.RemoveListener<GlobalDefine.PostureType>(UFGameEvent.Data_OnPostureUnlock, PostureUnlockHandler);
    }

    public void Initial(GlobalDefine.PostureType _postureType)
    {
        postureType = _postureType;

        // The sprite is looked up by the enum name of the posture.
        icon.sprite = TextureData.GetTexture(postureType.ToString());

        bool unlocked = UFSingleton<GameDataManager>.Instance.GetPostureUnlockState(postureType);

        if (unlocked)
        {
            transform.Find("UnlockState").gameObject.SetActive(true);
            transform.Find("LockState").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("LockState").gameObject.SetActive(true);
            transform.Find("UnlockState").gameObject.SetActive(false);
        }

        // The cost label is filled whatever the lock state, so it is ready whenever LockState is
        // visible.
        transform.Find("LockState/Cost").GetComponentInChildren<Text>().text = POSTURE_PRICE.ToString();

        bool selected = UFSingleton<GameplayManager>.Instance.gameplayData.selectedPosture == postureType;

        transform.Find("Selected").gameObject.SetActive(selected);
    }

    /// <summary>
    /// Every card receives each selection event; only the card whose posture matches shows its
    /// Selected mark, so the mark moves from the old card to the new one.
    /// </summary>
    void PostureSelectHandler( GlobalDefine.PostureType _postureType )
    {
        bool selected = postureType == _postureType;
        if (transform.Find("Selected") != null)
        {
            transform.Find("Selected").gameObject.SetActive(selected);
        }
    }

    /// <summary>
    /// Only a matching card switches to unlocked; other cards keep their current state, since an
    /// unlock of another posture never relocks them.
    /// </summary>
    void PostureUnlockHandler( GlobalDefine.PostureType _postureType )
    {
        bool unlocked = postureType == _postureType;

        if (unlocked)
        {
            transform.Find("UnlockState").gameObject.SetActive(true);
            transform.Find("LockState").gameObject.SetActive(false);
        }
    }

}
