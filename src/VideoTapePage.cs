/*
 * Runs a small state machine for a recording control. Disactive shows the open button, Active
 * shows the record button for HIDE_WAIT_TIME seconds of unscaled time before falling back, and
 * VideoRecording starts REC recording and shows the finish button and a running H:M:S clock.
 * SwitchState calls OnStateExit on the old state and OnStateEnter on the new one, Update ticks the
 * current state each frame, and OnEnable resets to Disactive. GameStateHandler ends a recording on
 * game end, reset or return to the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityFramework.Core;
using UnityFramework.Tools;
using UnityFramework.Timer;

public class VideoTapePage : MonoBehaviour
{
    public enum VideoTypeState
    {
        Disactive,
        Active,

        VideoRecording,

        SaveFile
    }
    /// <summary>
    /// Seconds of unscaled time the record button stays up in Active before the page returns to
    /// Disactive.
    /// </summary>
    private const float HIDE_WAIT_TIME = 3.2F;

    private UFTimer videoTimer;
    
    public Button openButton;
    public Button videoTapeButton;
    public Button finishButton;

    public Text videoTime;

    public Animator buttonAnimator;

    /// <summary>
    /// Defaults to Disactive, the first enum member, so the first OnEnable exits Disactive, hiding
    /// the open button, and then re-enters it, showing it again.
    /// </summary>
    VideoTypeState state;

    float disactiveTimer;

    float startRecordTime;

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<UpdateUIFormData>(UFGameEvent.UI_UpdateFormContent, UpdateFormHandler);
    }

    /// <summary>
    /// On a refresh, Content follows the ShowVideoButton setting, except during a recording, when
    /// it is left unchanged.
    /// </summary>
    void UpdateFormHandler(UpdateUIFormData uData)
    {
        if (uData.uiFormEvent == UIFormEvent.Refresh)
        {
            if (state != VideoTapePage.VideoTypeState.VideoRecording)
            {
                transform.Find("Content").gameObject.SetActive(PlayerSettingData.ShowVideoButton);
            }
        }
    }

    /// <summary>
    /// Only a running recording is stopped; Active is left to time out on its own.
    /// </summary>
    void GameStateHandler( GlobalDefine.GameState gameState )
    {
        if (gameState == GlobalDefine.GameState.OnGameEnd ||
                    gameState == GlobalDefine.GameState.OnReset ||
                    gameState == GlobalDefine.GameState.OnEnterMenuScene)
        {
            if (state == VideoTapePage.VideoTypeState.VideoRecording)
            {
                SwitchState(VideoTypeState.Disactive);
            }
        }
    }
    
    void OnEnable()
    {
        transform.Find("Content").gameObject.SetActive(PlayerSettingData.ShowVideoButton);

        // All three buttons are reset first; OnStateEnter below turns on whichever one the new
        // state needs.
        openButton.gameObject.SetActive(true);
        videoTapeButton.gameObject.SetActive(false);
        finishButton.gameObject.SetActive(false);

        // The state the page was hidden in is left first, so a recording still running stops.
        OnStateExit(state);
        state = VideoTypeState.Disactive;
        OnStateEnter(state);
    }

    void Update()
    {
        UpdateState(state);
    }

    void SwitchState( VideoTypeState _state)
    {
        // Switching to the current state does nothing, so entry actions such as StartRecord and
        // the timer creation are not repeated.
        if (state == _state)
        {
            return;
        }

        OnStateExit(state);

        state = _state;

        OnStateEnter(state);
    }

    void UpdateState( VideoTypeState _state )
    {
        if (_state == VideoTypeState.Active)
        {
            // The countdown restarts from HIDE_WAIT_TIME on each entry into Active and uses
            // unscaled time, so it runs about 3.2 real seconds even while timeScale is zero.
            disactiveTimer -= Time.unscaledDeltaTime;

            if (disactiveTimer < 0.0F)
            {
                SwitchState(VideoTypeState.Disactive);
            }            
        }
        else if (_state == VideoTypeState.VideoRecording)
        {
            videoTime.text = videoTimer.GetPastTimeInFormat("H:M:S");
        }
    }

    void OnStateEnter(VideoTypeState _state)
    {
        if (_state == VideoTypeState.Active)
        {
            this.disactiveTimer = HIDE_WAIT_TIME;
            videoTapeButton.gameObject.SetActive(true);
        }
        else if (_state == VideoTypeState.Disactive)
        {
            openButton.gameObject.SetActive(true);
        }
        else if (_state == VideoTypeState.VideoRecording)
        {
            startRecordTime = Time.realtimeSinceStartup;

            REC.instance.StartRecord();

            finishButton.gameObject.SetActive(true);

            // The timer is created with an int.MaxValue duration on unscaled updates, and
            // UpdateState reads it each frame for the clock text.
            videoTimer = UFSingleton<UFTimerManager>.Instance.CreateTimer(int.MaxValue).SetUpdate(true).Start();
        }
    }

    void OnStateExit(VideoTypeState _state)
    {
        if (_state == VideoTypeState.Disactive) {
            openButton.gameObject.SetActive(false);
        }
        else if (_state == VideoTypeState.Active) {
            videoTapeButton.gameObject.SetActive(false);
        }
        else if (_state == VideoTypeState.VideoRecording)
        {
            REC.instance.StopRecord();
            finishButton.gameObject.SetActive(false);

            videoTimer = null;

            // Content visibility is reapplied when a recording ends, because the refresh handler
            // skips it while recording.
            transform.Find("Content").gameObject.SetActive(PlayerSettingData.ShowVideoButton);
        }
    }
}
