/*
 * Shows the combo counter, a combo-tier icon and per-cause tally rows during play. Rotation and
 * fracture gameplay events raise the combo, refresh a countdown and add or bump a tally row. When
 * the countdown runs out, or the game ends, resets or replays, HideCombo animates everything away,
 * broadcasts the final combo as MaxCombo and zeroes the state. The drawn number lags the real
 * count and catches up in Update, while each raise also broadcasts a Combo event and may slide in
 * a higher-tier icon.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class ComboPage : MonoBehaviour
{
    const float SLIDER_DURATION = 0.35f;

    public Image icon;
    public Image patternFx;
    public RectTransform iconTargetPos;
    public Transform comboTran;

    public Transform firstInfoPos;
    public Transform[] comboInfos;

    public Text comboText;

    /// <summary>
    /// combo is the real count; _currentCombo is the number currently drawn, which trails combo
    /// until Update catches it up.
    /// </summary>
    int combo;
    float comboTimer;
    int _currentCombo;

    /// <summary>
    /// Highest icon tier shown in the current combo; HideCombo resets it to -1 so tier 0 can show
    /// again.
    /// </summary>
    int maxIcon;

    Sequence sequence;
    Dictionary<int, Transform>  currentInfos = new Dictionary<int, Transform>();

    static float BASIC_SCALE = 1.2f;

    void Awake()
    {
        // Parks every tally row 150 units right of the first row's x, the same spot HideCombo
        // slides rows back to.
        foreach(Transform tran in comboInfos)
        {
            Vector2 targetPos = new Vector2(firstInfoPos.GetComponent<RectTransform>().anchoredPosition.x + 150,
                tran.GetComponent<RectTransform>().anchoredPosition.y);
            tran.GetComponent<RectTransform>().anchoredPosition = targetPos;
        }

        icon.rectTransform.anchoredPosition = iconTargetPos.anchoredPosition + new Vector2(200, 0);
        comboTran.gameObject.AddComponent<CanvasGroup>().alpha = 0;

        patternFx.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        HideCombo();

        UFEventCenter.AddListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);
        UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
    }

    void OnDisable()
    {
        UFEventCenter.RemoveListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);
        UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
    }

    void OnDestroy()
    {
        
    }

    void GameStateHandler(GlobalDefine.GameState gameState)
    {
        if (gameState == GlobalDefine.GameState.OnGameEnd || gameState == GlobalDefine.GameState.OnReset || gameState == GlobalDefine.GameState.OnReplay)
        {
            HideCombo();
        }
    }

    void GameplayEventHandler(GlobalDefine.GameplayEvent gameplayEvent, object arg)
    {
        if (gameplayEvent == GlobalDefine.GameplayEvent.Rotation)
        {
            combo ++;
            OnComboChanged(combo);
            ShowComboInfo(1);
            comboTimer = GlobalDefine.GameConfig.COMBO_DURATION;
        }
        else if (gameplayEvent == GlobalDefine.GameplayEvent.StickManFracture)
        {
            combo++;
            OnComboChanged(combo);
            ShowComboInfo(0);
            comboTimer = GlobalDefine.GameConfig.COMBO_DURATION;
        }
    }

    void OnComboChanged(int _combo)
    {
        if(_combo != 0)
            UFEventCenter.BroadCast<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GlobalDefine.GameplayEvent.Combo, _combo);

        // Walks the thresholds from the top, so the highest tier whose threshold is strictly below
        // the combo wins. For example, thresholds {5, 10} with combo 11 pick tier 1, combo 10
        // picks tier 0, and combo 5 picks none.
        for (int i = GlobalDefine.GameConfig.SHOW_COMBO_ICON.Length - 1; i >= 0; i--)
        {
            if (_combo > GlobalDefine.GameConfig.SHOW_COMBO_ICON[i])
            {
                ShowIcon(i);
                break;
            }
        }
    }

    void Update()
    {
        // Pressing keypad 9 draws a combo of 99 without changing the real count.
        if (Input.GetKeyDown(KeyCode.Keypad9))
        {
            ShowCombo(99);
        }

        if(comboTimer > 0)
        {
            comboTimer -= Time.deltaTime;
            if(comboTimer <=0)
            {
                HideCombo();
            }
        }

        // Every sixth frame the drawn value moves a quarter of the gap plus one. This always
        // advances by at least one and never overshoots: from 0 toward 20 it steps 6, 10, 13, 15,
        // 17, 18, 19, 20.
        if (Time.frameCount % 6 == 0)
        {
            if (combo > _currentCombo)
            {
                _currentCombo += (combo - _currentCombo) / 4 + 1;
                ShowCombo(_currentCombo);
            }
        }
    }

    void ShowIcon(int i)
    {
        // A tier lower than the one already shown is ignored; the same tier replays the slide.
        if (i < maxIcon)
            return;

        maxIcon = i;

        if(sequence != null)
            sequence.Kill();

        sequence = DOTween.Sequence();  

        // This duration keeps the slide at 400 units per second, so from the parked spot 200 units
        // away it takes 0.5 s. The icon then holds for 2 s and slides back out.
        float duration = Mathf.Abs(this.icon.rectTransform.anchoredPosition.x - iconTargetPos.anchoredPosition.x) / 400f;
        sequence.Append(this.icon.rectTransform.DOAnchorPos(iconTargetPos.anchoredPosition, duration).SetUpdate(true)).
                Append(this.icon.rectTransform.DOAnchorPos(iconTargetPos.anchoredPosition + new Vector2(200, 0), 0.5f).SetDelay(2)).SetUpdate(true).
                OnComplete(delegate { sequence = null; });

        icon.sprite = TextureData.GetTexture("ComboIcon_" + UFSingleton<GameplayManager>.Instance.gameplayData.selectedCharacter + "_" + i);

        UFSingleton<AudioManager>.Instance.PlayAudio("Combo_" + UFSingleton<GameplayManager>.Instance.GetStickMan().characterType);
    }

    void ShowCombo(int comboNum)
    {
        // Running fade and scale tweens are killed so a new number restarts the pop from full
        // alpha, shrinking from 1.44 scale to 1.2.
        if(DOTween.IsTweening(comboTran.GetComponent<CanvasGroup>()))
        {
            DOTween.Kill(comboTran.GetComponent<CanvasGroup>());
        }

        int color = 0;
        
        // Pattern tier by drawn combo: 0 to 9 gives 1, 10 to 19 gives 2, and 20 and above gives 3.
        int pattern = Mathf.Min(comboNum / 10 + 1, 3);

        comboTran.GetComponent<CanvasGroup>().alpha = 1f;
        comboTran.localScale = BASIC_SCALE * Vector3.one * 1.2f;
        if (DOTween.IsTweening(comboTran))
        {
            DOTween.Kill(comboTran);
        }
        comboTran.DOScale(BASIC_SCALE * Vector3.one, 0.5f);
        
        SetPattern(pattern);

        // Builds bracketed tags for the text component: a combo word, an x, then one tag per entry
        // of numList, taken from last to first.
        string comboStr = string.Format("[{0}#Pattern{1}_{2}]", color, pattern, "combo");
        comboStr += string.Format("[{0}#Pattern{1}_{2}]", color, pattern, "x");

        List<int> numList = MathTools.SplitNumber(comboNum, -1);
        for (int i = numList.Count - 1; i > -1; i--)
        {
            comboStr += string.Format("[{0}#Pattern{1}_{2}]", color, pattern, numList[i]);
        }

        this.comboText.text = comboStr;
    }
    
    int currentPattern = 1;    
    void SetPattern(int pattern)
    {
        // Only a change of pattern touches the effect, which is shown just for pattern 3.
        if (currentPattern == pattern)
            return;

        currentPattern = pattern;
        patternFx.gameObject.SetActive(false);
        if (currentPattern == 3)
        {
            patternFx.gameObject.SetActive(true);
        }
    }

    void ShowComboInfo(int i)
    {
        // Row text has the form label*count, and an existing row for this cause has its count
        // raised by one.
        if(currentInfos.ContainsKey(i))
        {
            string[] split = currentInfos[i].GetComponentInChildren<Text>().text.Split('*');
            int num = int.Parse(split[1]);
            currentInfos[i].GetComponentInChildren<Text>().text = split[0] + "*" + (num+1).ToString();
        }
        else
        {
            // A new row stacks 35 units below the earlier ones and slides in from 150 units to the
            // right. For example, the second row lands at firstInfoPos plus (0, -35).
            Vector2 targetPos = firstInfoPos.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, -35) * currentInfos.Count;
            Vector2 movePos = targetPos + new Vector2(150, 0);
            Transform tran = GetAvaliableInfo();
            string info = string.Empty;
            if(i == 0)
            {
                info = UFSingleton<UFLocalization>.Instance.GetLocalizationText("Fracture");
            }
            else if(i == 1)
            {
                info = UFSingleton<UFLocalization>.Instance.GetLocalizationText("Rotation");
            }
            tran.GetComponentInChildren<Text>().text = info + "*" + 1.ToString();
            tran.GetComponent<RectTransform>().anchoredPosition = movePos;
            tran.GetComponent<RectTransform>().DOAnchorPos(targetPos, SLIDER_DURATION).SetUpdate(true);
            currentInfos.Add(i, tran);
        }
    }

    Transform GetAvaliableInfo()
    {
        // Returns the first slot in comboInfos not already used by a row, or null when every slot
        // is taken.
        foreach(Transform tran in comboInfos)
        {
            bool contain = false;
            foreach(Transform _tran  in currentInfos.Values)
            {
                if (tran == _tran) { contain = true; }
            }
            if (!contain)
                return tran;
        }

        return null;
    }

    void HideCombo()
    {
        comboTran.GetComponent<CanvasGroup>().DOFade(0, 0.5f).SetUpdate(true);

        float _delay = 0;
        // Rows slide out one after another, each starting 0.12 s after the previous one.
        foreach (Transform tran in currentInfos.Values)
        {
            Vector2 targetPos = new Vector2(firstInfoPos.GetComponent<RectTransform>().anchoredPosition.x + 150,
                tran.GetComponent<RectTransform>().anchoredPosition.y);
            tran.GetComponent<RectTransform>().DOAnchorPos(targetPos, SLIDER_DURATION).SetDelay(_delay).SetUpdate(true);
            _delay += 0.12f;
        }

        // Clearing the rows and counters here means the next event counts a fresh combo from 1.
        currentInfos = new Dictionary<int, Transform>();
        if(combo > 0)
            UFEventCenter.BroadCast<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GlobalDefine.GameplayEvent.MaxCombo, combo);
        combo = 0;
        _currentCombo = 0;
        maxIcon = -1;
        SetPattern(1);
    }
}
