using UnityEngine;
using UnityEngine.UI;
using UnityFramework.UI;

/// <summary>
/// Settlement popup shown by GameplayManager.OnGameEnd: per part the count and its score (flying
/// seconds, rotations, fractures, vehicle destroys), the total and the coins won. The buttons
/// restart the round or go back to the menu.
/// </summary>
public class GameEndForm : UIFormBase
{
    /// <summary>
    /// Each part holds a Text "Value" (seconds or count) and a Text "Score".
    /// </summary>
    public Transform part_Flying;
    public Transform part_Rotation;
    public Transform part_Fracture;
    public Transform part_Destroy;
    public Text text_TotalScore;
    public Text text_Coins;
    public Button button_Replay;
    public Button button_Home;

    void Awake()
    {
        uiFormName = UIFormName.GameEndForm;
        uiFormType = UIFormType.Popup;
        base.OnAwake();

        AutoGetFields();
        button_Replay.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFSingleton<UFUIManager>.Instance.CloseUIForm();
            UFSingleton<GameController>.Instance.ResetGame();
        });
        button_Home.onClick.AddListener(() =>
        {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            // Same order as the quit button of the pause form, without the resume: the round is
            // already over.
            UFSingleton<UFUIManager>.Instance.CloseUIForm();
            UFSingleton<GameController>.Instance.EnterMenuScene(true);
            UFSingleton<GameController>.Instance.OnGameQuit();
        });

        UFEventCenter.AddListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateUIFormHandler);
    }

    void Start()
    {
        base.OnStart();
    }

    void UpdateUIFormHandler(UpdateUIFormData uData)
    {
        if (uData.uiFormName != uiFormName)
            return;

        GameSettlingArgs args = (GameSettlingArgs)uData.content;
        ShowPart(part_Flying, args.flying);
        ShowPart(part_Rotation, args.rotation);
        ShowPart(part_Fracture, args.fracture);
        ShowPart(part_Destroy, args.destroy);
        text_TotalScore.text = ((int)args.totalScore).ToString();
        text_Coins.text = "+" + args.acquireCoins;
    }

    /// <summary>
    /// values[0] is the count (seconds for flying, already rounded to two places) and values[1] its
    /// score.
    /// </summary>
    void ShowPart(Transform part, float[] values)
    {
        part.Find("Value").GetComponent<Text>().text = values[0].ToString();
        part.Find("Score").GetComponent<Text>().text = ((int)values[1]).ToString();
    }
}
