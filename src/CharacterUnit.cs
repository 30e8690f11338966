/*
 * Drives one entry in a character list. Initial binds it to a character type, finds that
 * character's config record, sets the icon, localized name and button handlers, then draws its
 * state. UpdateState shows one of two views: the unlocked view, whose selection highlight enlarges
 * and raises the icon, or the locked view with a freshly built unlock-cost label. Handlers
 * registered in Awake and removed in OnDestroy redraw the entry when the selection changes or this
 * character is unlocked permanently or temporarily. Update and OnEnable poll the static
 * CharacterForm.selectedDisplayCharacter to mark a locked entry that is being previewed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityFramework;

public class CharacterUnit : MonoBehaviour
{
	public GlobalDefine.CharacterType characterType;
    /// <summary>
    /// Scale applied to the icon while this character is selected; unselected icons go back to
    /// scale 1.
    /// </summary>
    private const float ICON_ZOOM_SCALE = 1.35f;
    /// <summary>
    /// Config record whose ID equals the character type's integer value; it stays null when no
    /// record matches, and then the locked view gets no cost label.
    /// </summary>
    private GlobalDefine.ConfigData_Character data;

	public Image icon;
	public Button unlockButton;
	public Button selectButton;
    public GameObject displaySelected;

    /// <summary>
    /// Anchored icon positions for the two states, so a selected icon sits 20 units higher as well
    /// as 1.35 times larger.
    /// </summary>
    private static Vector2 SELECTED_POSITION = new Vector2(0, 35);
    private static Vector2 UNSELECTED_POSITION = new Vector2(0, 15);

    #region 生命周期
    void Awake()
    {
        // Subscribed in Awake rather than OnEnable, so the handlers keep running while the entry
        // is inactive; until Initial runs they compare events against the default characterType.
        UFEventCenter.AddListener<GlobalDefine.CharacterType, GlobalDefine.CharacterType>(UFGameEvent.UI_OnCharacterSelect, CharacterSelectHandler);
        UFEventCenter.AddListener<GlobalDefine.CharacterType>(UFGameEvent.Data_OnCharacterUnlock, CharacterUnlockHandler);
        UFEventCenter.AddListener<GlobalDefine.EntityType, int, bool>(UFGameEvent.Data_EntityTempUnlock, EntityTempUnlockHandler);
    }

    void OnDestroy()
    {
        // Removes the same three handlers with the same type arguments used in Awake, so the event
        // center stops calling into a destroyed entry.
        UFEventCenter.RemoveListener<GlobalDefine.CharacterType, GlobalDefine.CharacterType>(UFGameEvent.UI_OnCharacterSelect, CharacterSelectHandler);
        UFEventCenter.RemoveListener<GlobalDefine.CharacterType>(UFGameEvent.Data_OnCharacterUnlock, CharacterUnlockHandler);
        UFEventCenter.RemoveListener<GlobalDefine.EntityType, int, bool>(UFGameEvent.Data_EntityTempUnlock, EntityTempUnlockHandler);
    }

    void Update()
    {
        // Polled every frame: the preview marker shows only on a locked entry whose type equals
        // CharacterForm.selectedDisplayCharacter, and is always hidden once the character is
        // unlocked.
        bool unlocked = UFSingleton<GameDataManager>.Instance.GetEntityUnlockState(GlobalDefine.EntityType.Character, (int)characterType, true);
        if (unlocked)
        {
            displaySelected.SetActive(false);
        }
        else
        {
            displaySelected.SetActive(characterType == CharacterForm.selectedDisplayCharacter);
        }
    }

    void OnEnable()
    {
        // Redraws the whole entry on every activation; on the first activation this runs before
        // Initial, with the default characterType and no config record.
        UpdateState();
        bool unlocked = UFSingleton<GameDataManager>.Instance.GetEntityUnlockState(GlobalDefine.EntityType.Character, (int)characterType, true);
        if (unlocked)
        {
            displaySelected.SetActive(false);
        }
        else
        {
            displaySelected.SetActive(characterType == CharacterForm.selectedDisplayCharacter);
        }
    }
    #endregion

    public void Initial(GlobalDefine.CharacterType _characterType)
	{
		this.characterType = _characterType;

        if (ConfigData.characters != null)
        {
            // There is no break, so if several records share the ID the last one wins.
            foreach (var item in ConfigData.characters)
            {
                if(item.ID == (int)this.characterType)
                {
                    data = item;
                }
            }
        }

        // Concatenating the enum uses its member name, while the name key below uses the integer
        // value.
        this.icon.sprite = TextureData.GetTexture("CharacterIcon_" + _characterType);

		// Clicking unlock first broadcasts the config record to SceneUnlockForm, then lets the
		// parent CharacterForm handle the unlock; its callback shows that form and broadcasts the
		// same content again so the shown form receives it.
		unlockButton.onClick.AddListener(()=> {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");

            UpdateUIFormData uifData = new UpdateUIFormData()
			{
				uiFormName = UIFormName.SceneUnlockForm,
				content = this.data
			};
			UFEventCenter.BroadCast<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, uifData);

            var characterForm = GetComponentInParent<CharacterForm>();
            // Without a CharacterForm among the parents, only the first broadcast happens.
            if(characterForm != null)
            {
                characterForm.OnEntityUnlockClick(GlobalDefine.EntityType.Character, (int)characterType, ()=> {
					UFSingleton<UFUIManager>.Instance.ShowUIForm(UIFormName.SceneUnlockForm);
					UFEventCenter.BroadCast<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, uifData);
				});
            }

		});

		selectButton.onClick.AddListener(()=> {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
			
            // The highlight is not changed here; it follows when CharacterSelectHandler receives
            // UI_OnCharacterSelect.
            UFSingleton<GameplayManager>.Instance.OnCharacterSelect(this.characterType);
        });

		// Needs a Name/Text child with a Text component, otherwise Find returns null and this
		// throws; because the key uses the integer value, type 3 looks up "Character_3".
		this.transform.Find("Name/Text").GetComponent<Text>().text = UFSingleton<UFLocalization>.Instance.GetLocalizationText(string.Concat("Character_", (int)this.characterType));
		this.UpdateState();
	}

	/// <summary>
	/// Rebuilds the view from current data on each call, so it can be repeated after any change;
	/// UnlockState and LockState children must both exist.
	/// </summary>
	private void UpdateState()
	{
        bool unlocked = UFSingleton<GameDataManager>.Instance.GetEntityUnlockState(GlobalDefine.EntityType.Character, (int)this.characterType, true);
		
		if (unlocked)
		{
			this.transform.Find("UnlockState").gameObject.SetActive(true);
			this.transform.Find("LockState").gameObject.SetActive(false);
            bool selected = UFSingleton<GameplayManager>.Instance.gameplayData.selectedCharacter == this.characterType;
			this.transform.Find("UnlockState/SelectState").gameObject.SetActive(selected);
            if (selected)
            {
                icon.transform.localScale = Vector3.one * ICON_ZOOM_SCALE;
                icon.rectTransform.anchoredPosition = SELECTED_POSITION;
            }
            else
            {
                icon.transform.localScale = Vector3.one;
                icon.rectTransform.anchoredPosition = UNSELECTED_POSITION;
            }
        }
		else
		{
			this.transform.Find("UnlockState").gameObject.SetActive(false);
			this.transform.Find("LockState").gameObject.SetActive(true);
            if (data != null)
            {
                Dictionary<GlobalDefine.UnlockCondition, int> unlockInfo = data.GetUnlockInfo();
                Transform unlockCost = this.transform.Find("LockState/Cost");
                // Old children of Cost are destroyed first so repeated calls do not pile up cost
                // labels.
                UFUnityTools.DestroyAllChildObject(unlockCost);
                CostTipLabel label = UFSingleton<UFResourcesManager>.Instance.LoadResources<CostTipLabel>("Prefabs/UI/CostTipLabel");
                label.transform.SetParentAndInitial(unlockCost);
                label.Initial(unlockInfo);
                if (unlockInfo.ContainsKey(GlobalDefine.UnlockCondition.Star))
                {
                    this.transform.Find("LockState/Star").gameObject.SetActive(true);
                }
            }
		}
	}


	private void CharacterSelectHandler(GlobalDefine.CharacterType _characterType, GlobalDefine.CharacterType oldValue)
	{
		// Every entry receives each selection event and compares the new type with its own;
		// oldValue is not used, and the lock view is left untouched.
		bool selected = _characterType == this.characterType;
        this.transform.Find("UnlockState/SelectState").gameObject.SetActive(selected);
        if (selected)
        {
            icon.transform.localScale = Vector3.one * ICON_ZOOM_SCALE;
            icon.rectTransform.anchoredPosition = SELECTED_POSITION;
        }
        else
        {
            icon.transform.localScale = Vector3.one;
            icon.rectTransform.anchoredPosition = UNSELECTED_POSITION;
        }
	}

	private void CharacterUnlockHandler(GlobalDefine.CharacterType _characterType)
	{
		// Unlock events for other characters are ignored; UpdateState then redraws the unlocked
		// view together with the current selection highlight.
		if (_characterType == characterType)
		{
			this.transform.Find("UnlockState").gameObject.SetActive(true);
            this.transform.Find("LockState").gameObject.SetActive(false);
            UpdateState();
        }
	}

    private void EntityTempUnlockHandler(GlobalDefine.EntityType entityType, int concreteID, bool unlock)
    {
        // Only character entities whose ID matches this entry are handled; the unlock flag is not
        // read because UpdateState looks up the unlock state itself.
        if(entityType != GlobalDefine.EntityType.Character)
        {
            return;
        }

        if((int)characterType == concreteID)
        {
            UpdateState();
        }
    }
}
