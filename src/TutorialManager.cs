/*
 * Runs a numbered sequence of UI tutorials whose progress is kept in PlayerPrefs. When a
 * game-state or UI-form event arrives, that progress picks which unit to start, and the units
 * themselves come from a JSON resource that Initial loads. Initial must run before any unit
 * starts, because it also finds the canvas objects the rest of the code uses. A coroutine walks
 * the current unit's steps: it waits for each step's highlight object, shows the tip through
 * TutorialTipPage, then polls readyToNext. Ending or quitting a unit raises the progress, which
 * turns into -1 once it equals the unit count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialManager : UFSingleton<TutorialManager>
{
	/// <summary>
	/// Filled by Initial from the "Configs/Tutorial" text resource; while it is null,
	/// StartTutorial(int) returns false.
	/// </summary>
	public TutorialData				tutorialData;
	Transform						tutorialContainer;
	GameObject						clickBlock;
	GameObject						colorBlock;
	TutorialTipPage					tipPage;

	TutorialUnit					currentTutorial;
	/// <summary>
	/// Index into currentTutorial.stepList; OnTutorialUnitStart resets it to 0 and the coroutine
	/// advances it after each step closes.
	/// </summary>
	public int 						currentStepIndex;

	/// <summary>
	/// True from OnTutorialUnitStart until OnTutorialUnitEnd; the click check, trigger callbacks
	/// and QuitTutorial all test it first.
	/// </summary>
	public bool						isTutorialing;
	/// <summary>
	/// Cleared when a step starts and polled every frame by the coroutine; a permitted mouse click,
	/// a bound trigger, or an autoNext step end sets it.
	/// </summary>
	bool							readyToNext;
	GameObject						globalBlock;
	Coroutine						tutorialCoroutine;


	void Awake()
	{
		UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
		UFEventCenter.AddListener<UIFormName,bool>(UFGameEvent.UI_OnUIFormShowClosePost, UIFormShowCloseHandler);
	}

	void OnDestroy()
	{
		UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
		UFEventCenter.RemoveListener<UIFormName,bool>(UFGameEvent.UI_OnUIFormShowClosePost, UIFormShowCloseHandler);
	}

	/// <summary>
	/// Progress 1, 2 and 3 start only in a tutorial scene, on entering gameplay, on countdown and
	/// on game end respectively. Each check is an equality, so a unit starts only at its exact
	/// progress value.
	/// </summary>
	void GameStateHandler(GlobalDefine.GameState gameState)
	{
		if(gameState == GlobalDefine.GameState.OnEnterMenuScene)
		{
		}
		else if(gameState == GlobalDefine.GameState.OnEnterGameplayScene)
		{
			if(TutorialProgress == 1 && ConfigData.IsTutorialScene(UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene))
			{
				StartTutorial(TutorialProgress);
			}
		}
		else if(gameState == GlobalDefine.GameState.OnCountDown)
		{
			if(TutorialProgress == 2 && ConfigData.IsTutorialScene(UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene))
			{
				StartTutorial(TutorialProgress);
			}
		}
		else if(gameState == GlobalDefine.GameState.OnGameEnd)
		{
			if(TutorialProgress == 3 && ConfigData.IsTutorialScene(UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene))
			{
				// The game is reset before the progress-3 unit starts.
				UFSingleton<GameController>.Instance.ResetGame();
				StartTutorial(TutorialProgress);
			}
		}
		else if(gameState == GlobalDefine.GameState.OnQuit)
		{
			QuitTutorial();
		}
	}

	/// <summary>
	/// Progress 0 starts when SceneForm opens, whatever the scene; progress 4 starts when
	/// CharacterForm closes in a tutorial scene.
	/// </summary>
	void UIFormShowCloseHandler(UIFormName uiFormName, bool state)
	{
		if(state)
		{
			if(uiFormName == UIFormName.SceneForm)
			{
				if(TutorialProgress == 0)
				{
					StartTutorial(TutorialProgress);
				}
			}
		}
		else
		{
			if(uiFormName == UIFormName.CharacterForm)
			{
				if(TutorialProgress == 4 && ConfigData.IsTutorialScene(UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene))
				{
					StartTutorial(TutorialProgress);
				}
			}
		}
	}

	/// <summary>
	/// The default 0 makes a fresh install begin at unit 0. Every set saves at once and broadcasts
	/// the value, and -1 matches none of the progress checks in the handlers above.
	/// </summary>
	public static int TutorialProgress
	{
		get
		{
			return PlayerPrefs.GetInt("TutorialProgress", 0);
		}
		set
		{
			PlayerPrefs.SetInt("TutorialProgress", value);
			PlayerPrefs.Save();
			UFEventCenter.BroadCast<int>(UFGameEvent.TutorialProgress, value);
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.F1))
		{
			// F1 starts the unit whose id equals test_tutorial_index, ignoring the saved progress.
			StartTutorial(test_tutorial_index);
		}

		// isTutorialing is tested before currentTutorial is indexed, so clicks outside a unit
		// never touch the step list; only steps marked clickNext advance on a plain click.
		if(Input.GetMouseButtonDown(0) && isTutorialing && currentTutorial.stepList[currentStepIndex].clickNext)
		{
			readyToNext = true;
		}
	}

	public void Initial()
	{
		// Finds the Tutorial container under RootCanvas plus GlobalBlock, and starts with all of
		// them hidden.
		tutorialContainer = GameObject.Find("RootCanvas").transform.Find("Tutorial");
		globalBlock = GameObject.Find("RootCanvas/GlobalBlock");
		globalBlock.SetActive(false);
		clickBlock = tutorialContainer.Find("ClickBlock").gameObject;
		colorBlock = tutorialContainer.Find("ColorBlock").gameObject;
		tipPage = tutorialContainer.Find("TutorialTipPage").GetComponent<TutorialTipPage>();
		colorBlock.SetActive(false);
		clickBlock.SetActive(false);
		tutorialContainer.gameObject.SetActive(false);
		string path = "Configs/Tutorial";
		TextAsset tutorialJson = Resources.Load<TextAsset>(path);
		if(tutorialJson != null)
		{
			tutorialData = JsonMapper.ToObject<TutorialData>(tutorialJson.text);
		}
		else
		{
			DebugTools.LogWarning("教程文件不存在");
		}
	}

	public bool StartTutorial(int tutorialID)
	{
		if(tutorialData == null || tutorialData.tutorialList == null)
		{
			return false;
		}
		// Linear search by id; with duplicate ids the first listed unit wins, and no match returns
		// false.
		foreach(TutorialUnit tutorial in tutorialData.tutorialList)
		{
			if(tutorial.id == tutorialID)
			{
				StartTutorial(tutorial);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stops the coroutine, then ends the current step and unit, which also raises the progress.
	/// Returns false when no unit is running.
	/// </summary>
	public bool QuitTutorial()
	{
		if(isTutorialing)
		{
			if(tutorialCoroutine != null)
			{
				StopCoroutine(tutorialCoroutine);
				tutorialCoroutine = null;
			}
			OnTurorialStepEnd(currentTutorial.stepList[currentStepIndex]);
			OnTutorialUnitEnd(currentTutorial);
			tipPage.HideTip();
			globalBlock.SetActive(false);
			return true;
		}
		return false;
	}

	void StartTutorial(TutorialUnit tutorialUnit)
	{
		currentTutorial = tutorialUnit;
		// The handle is kept so QuitTutorial can stop this coroutine.
		tutorialCoroutine = StartCoroutine(IEnum_StartTutorial());
	}

	IEnumerator IEnum_StartTutorial()
	{
		yield return new WaitForSecondsRealtime(0.01f);
		
		OnTutorialUnitStart(currentTutorial);

		while(true)
		{
			// The step waits frame by frame until its highlight path resolves through
			// GameObject.Find.
			if(currentStepIndex < currentTutorial.stepList.Count)
			{
				//显示步骤
				while(GameObject.Find(currentTutorial.stepList[currentStepIndex].hightLightObjectPath) == null)
				{
					yield return new WaitForEndOfFrame();
				}

				float startDelay;
				// startDelay is a string parsed with the invariant culture, so "1.5" waits 1.5
				// real seconds regardless of time scale. Empty or unparsable values skip the wait.
				if(!string.IsNullOrEmpty(currentTutorial.stepList[currentStepIndex].startDelay) && float.TryParse(currentTutorial.stepList[currentStepIndex].startDelay, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out startDelay))
				{
					yield return new WaitForSecondsRealtime(startDelay);
				}
				
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				ShowTutorialStep();
			}
			else
			{
				// Here the index is already past the last step, so this returns at once and the
				// loop exits to OnTutorialUnitEnd.
				CheckCloseTutorialStep();
				break;
			}
			
			//等点击下一步
			while(!readyToNext)
			{
				yield return new WaitForEndOfFrame();
			}

			//关闭当前步骤
			CheckCloseTutorialStep();
			currentStepIndex++;
		}
		OnTutorialUnitEnd(currentTutorial);
	}

	void CheckCloseTutorialStep()
	{
		// Rejects a negative index or one past the last step, which is where the index sits after
		// the final step.
		if(currentStepIndex < 0 || currentStepIndex > currentTutorial.stepList.Count - 1)
		{
			return;
		}
		TutorialStepUnit step = currentTutorial.stepList[currentStepIndex];
		OnTurorialStepEnd(step);
	}

	void ShowTutorialStep()
	{
		TutorialStepUnit step = currentTutorial.stepList[currentStepIndex];
		// Localization key is "Tutorial_<unit id>_<step id>", e.g. unit 2 step 3 gives
		// "Tutorial_2_3".
		string description = UFSingleton<UFLocalization>.Instance.GetLocalizationText("Tutorial_" + currentTutorial.id + "_" + step.id);
		GameObject highLightObject = GameObject.Find(step.hightLightObjectPath);
		if(step.colorBlock)
		{
			SetHighLightState(highLightObject, true);
		}
		GameObject triggerObject = GameObject.Find(step.triggerObjectPath);
		BindingEvent(triggerObject);
		RectTransform rect = highLightObject.GetComponent<RectTransform>();
		Vector2 textAreaOffset = Vector2.zero;
		// textOffset, tipAreaSize and tipPosition are "x,y" strings parsed with the invariant
		// culture, e.g. "0,-120" gives (0, -120).
		if(!string.IsNullOrEmpty(step.textOffset))
		{
			string[] pos = step.textOffset.Split(',');
			textAreaOffset = new Vector2(float.Parse(pos[0], CultureInfo.InvariantCulture), float.Parse(pos[1], CultureInfo.InvariantCulture));
		}
		Vector2 area = Vector2.zero;
		if(!string.IsNullOrEmpty(step.tipAreaSize))
		{
			string[] sz = step.tipAreaSize.Split(',');
			area = new Vector2(float.Parse(sz[0], CultureInfo.InvariantCulture), float.Parse(sz[1], CultureInfo.InvariantCulture));
		}
		// With no configured size, the highlight rect's sizeDelta is scaled by the local scales of
		// it and every ancestor except the root. For example, 200x80 under one parent scaled 0.5
		// gives 100x40.
		if(area == Vector2.zero)
		{
			float scaleX = 1f;
			float scaleY = 1f;
			Transform current = rect;
			while(current.parent != null)
			{
				scaleX *= current.localScale.x;
				scaleY *= current.localScale.y;
				current = current.parent;
			}
			area = new Vector2(rect.sizeDelta.x * scaleX, rect.sizeDelta.y * scaleY);
		}
		Sprite icon = null;
		if(!string.IsNullOrEmpty(step.icon))
		{
			icon = TextureData.GetTexture(step.icon);
		}
		bool isAnchorPosition = false;
		// Without tipPosition the tip uses the highlight's world position; with it, the values are
		// treated as anchored positions.
		Vector2 tipPosition = rect.position;
		if(!string.IsNullOrEmpty(step.tipPosition))
		{
			string[] pos = step.tipPosition.Split(',');
			tipPosition = new Vector2(float.Parse(pos[0], CultureInfo.InvariantCulture), float.Parse(pos[1], CultureInfo.InvariantCulture));
			isAnchorPosition = true;
		}
		tipPage.ShowTips(tipPosition, area, description, icon, step.tipType, textAreaOffset, isAnchorPosition);
		OnTutorialStepStart(step);
	}

	/// <summary>
	/// Turning on gives the object its own Canvas with overrideSorting at
	/// TUTORIAL_HIGH_LIGHT_ORDER, plus a GraphicRaycaster so its graphics can be raycast on that
	/// Canvas. Turning off destroys both components, even ones the object already had.
	/// </summary>
	void SetHighLightState(GameObject go, bool state)
	{
		if(go == null) return;
		if(state)
		{
			Canvas canvas = go.GetComponent<Canvas>();
			if(canvas == null)
			{
				canvas = go.AddComponent<Canvas>();
			}
			canvas.overrideSorting = true;
			canvas.sortingOrder = GlobalDefine.UIOrder.TUTORIAL_HIGH_LIGHT_ORDER;
			if(go.GetComponent<GraphicRaycaster>() == null)
			{
				go.AddComponent<GraphicRaycaster>();
			}
		}
		else
		{
			if(go.GetComponent<GraphicRaycaster>() != null)
			{
				Destroy(go.GetComponent<GraphicRaycaster>());
			}
			if(go.GetComponent<Canvas>() != null)
			{
				Destroy(go.GetComponent<Canvas>());
			}
		}
	}

	void BindingEvent(GameObject go)
	{
		if(go == null) return;
		// Ids are captured at bind time. NextTutorialHandler compares them with the current ones,
		// so a listener left from an earlier step has no effect.
		int _currentTutorialID = currentTutorial.id;
		int _currentStepID = currentTutorial.stepList[currentStepIndex].id;
		if(go.GetComponent<Button>() != null)
		{
			go.GetComponent<Button>().onClick.AddListener(() =>
			{
				NextTutorialHandler(_currentTutorialID, _currentStepID);
			});
		}

		if(go.GetComponent<UIPointerTrigger>() != null)
		{
			go.GetComponent<UIPointerTrigger>().onPointerUp += () =>
			{
				NextTutorialHandler(_currentTutorialID, _currentStepID);
			};
		}
	}
	void NextTutorialHandler(int _currentTutorialID, int _currentStepID)
	{
		if(!isTutorialing)
		{
			return;
		}

		// The tip is hidden and the step closed immediately, not when the coroutine next polls
		// readyToNext.
		if(currentTutorial.id == _currentTutorialID && currentTutorial.stepList[currentStepIndex].id == _currentStepID)
		{
			readyToNext = true;
			tipPage.HideTip();
			CheckCloseTutorialStep();
		}
	}

	#region ----------------Tutorial Event-----------------
	void OnTutorialUnitStart(TutorialUnit tutorialUnit)
	{
		globalBlock.SetActive(true);
		isTutorialing = true;
		currentStepIndex = 0;
		tutorialContainer.gameObject.SetActive(true);
	}

	void OnTutorialUnitEnd(TutorialUnit tutorialUnit)
	{
		isTutorialing = false;
		tutorialContainer.gameObject.SetActive(false);

		// Goes through the property, so each step is saved and broadcast. With 5 units, ending the
		// unit at progress 4 makes it 5, which becomes -1 and hides globalBlock.
		TutorialProgress ++;
		if(tutorialData != null && TutorialProgress == tutorialData.tutorialList.Count)
		{
			TutorialProgress = -1;
			globalBlock.SetActive(false);
		}
	}

	void OnTutorialStepStart(TutorialStepUnit tutorialStep)
	{
		// Applies the step's time freeze and color block. The click block is always shown, and
		// readyToNext is cleared so an earlier signal cannot skip this step.
		DebugTools.LogDetail("开始教程步骤:" + tutorialStep.id);
		if(tutorialStep == null) return;
		if(tutorialStep.freezeTime)
		{
			UFSingleton<TimeManager>.Instance.FreezeTime();
		}
		if(tutorialStep.colorBlock)
		{
			colorBlock.SetActive(true);
		}
		clickBlock.SetActive(true);
		readyToNext = false;
	}

	void OnTurorialStepEnd(TutorialStepUnit tutorialStep)
	{
		if(tutorialStep == null) return;
		// The highlight object is looked up again by path to strip the components
		// SetHighLightState added.
		GameObject highLightObject = GameObject.Find(tutorialStep.hightLightObjectPath);
		SetHighLightState(highLightObject, false);
		if(tutorialStep.freezeTime)
		{
			UFSingleton<TimeManager>.Instance.RecoverTime();
		}
		if(tutorialStep.colorBlock)
		{
			colorBlock.SetActive(false);
		}
		clickBlock.SetActive(false);
		// autoNext steps let the coroutine proceed without waiting for any click or trigger.
		if(tutorialStep.autoNext)
		{
			readyToNext = true;
		}
	}
	#endregion
	/// <summary>
	/// Unit id started by the F1 key in Update.
	/// </summary>
	public int test_tutorial_index = 1;
}
