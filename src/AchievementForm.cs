/*
 * Shows the achievement list in a scroll view that reuses a fixed pool of POOL_NUMBER unit objects
 * instead of creating one per achievement. A start index, currentAchievementIndex, picks which
 * slice of AchievementManager's list the pool displays. Recycling moves the edge child to the
 * other end and shifts the container by one row, so the rows seem to scroll on. The visible
 * scrollbar and the start index drive each other: Update writes the bar from the index, and
 * dragging the bar rewrites the index. Completion events reorder the manager's list and refresh
 * the pool in place.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityFramework.UI;

public class AchievementForm : UIFormBase
{   
    private  const int POOL_NUMBER = 30;

    private int currentAchievementIndex;
    /// <summary>
    /// Pool of row units, filled once in Initial; the order on screen follows the container's
    /// sibling order, not this array.
    /// </summary>
    private AchievementUnit[] achievementList;

    /// <summary>
    /// Row pitch is cell height plus vertical spacing, e.g. 200 + 20 = 220. It is set in Start,
    /// after Awake has set the spacing.
    /// </summary>
    private float deltaHeight;
    private bool updatePosition = true;

    public Button backButton;
    public RectTransform container;

    public Scrollbar scrollBarForCheck;
    public Scrollbar scrollBar;
    public RectTransform scrollRect;

    public float topThreshold;
    public float bottomThreshold;
    
    public bool flag;

    private void Awake() 
    {
        uiFormName = UIFormName.AchievementForm;
        uiFormType = UIFormType.Popup;
        OnAwake();

        
        backButton.onClick.AddListener(() => {
            UFSingleton<AudioManager>.Instance.PlayAudio("OnClick");
            UFUIManager.Instance.CloseUIForm();
        });
        scrollBar.onValueChanged.AddListener((value) => {
            // Maps the bar position to a start index, e.g. 100 achievements at 0.5 gives 50;
            // UpdateInfo then clamps it to at most 70 with a pool of 30.
            currentAchievementIndex = Mathf.RoundToInt(AchievementManager.Instance.achievementList.Count * value);
            UpdateInfo();
        });

        // The value is floored at 0 and insets the scroll area equally at top and bottom.
        float topScreenCorrect = Mathf.Max(0, UFUnityTools.GetScreenCorrectValue(100, 0));
        scrollRect.offsetMax = new Vector2(0, -topScreenCorrect);
        scrollRect.offsetMin = new Vector2(0, topScreenCorrect);
        container.GetComponent<GridLayoutGroup>().spacing = new Vector2(0, UFUnityTools.GetScreenCorrectValue(20, 5));

        Initial();
        UFEventCenter.AddListener<AchievementData>(UFGameEvent.OnAchievementComplete,AchievementCompleteHandler);
    }

    private void OnDestroy() 
    {
        UFEventCenter.RemoveListener<AchievementData>(UFGameEvent.OnAchievementComplete,AchievementCompleteHandler);
    }
    
    private void AchievementCompleteHandler(AchievementData aData)
    {
        OrderAchievement();
    }

    void Start()
    {
        OnStart();
        GetComponent<RectTransform>().offsetMax = Vector2.zero;
        GetComponent<RectTransform>().offsetMin = Vector2.zero;
        deltaHeight = container.GetComponent<GridLayoutGroup>().cellSize.y + container.GetComponent<GridLayoutGroup>().spacing.y;
    }
    
    protected override void OnOpen()
    {
        base.OnOpen();
        updatePosition = true;
        // Reopening starts the window at this count and puts the container back at its top.
        currentAchievementIndex = AchievementManager.Instance.GetCompleteAndAcquireRewardNumber();
        UpdateInfo();
        container.anchoredPosition = new Vector2(container.anchoredPosition.x, 0);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    private void Initial()
    {
        UFUnityTools.DestroyAllChildObject(container);
        string path = "Prefabs/UI/AchievementUnit";
        // Unit i is filled from entry i, so this expects the manager's list to hold at least
        // POOL_NUMBER entries.
        achievementList = new AchievementUnit[POOL_NUMBER];
        for (var i = 0; i < achievementList.Length; i++)
        {
            var unit = UFSingleton<UFResourcesManager>.Instance.LoadResources<AchievementUnit>(path);
            unit.Initial(AchievementManager.Instance.achievementList[i]);
            unit.transform.SetParentAndInitial(container);
            achievementList[i] = unit;
        }
    }

    void Update()
    {
        // Recycling is paused while any finger touches the screen.
        updatePosition = (Input.touchCount == 0);
        if (updatePosition)
        {
            // Below 0.35 on the check bar moves the window one row forward, above 0.65 moves it
            // one row back, and the band between does nothing.
            if (scrollBarForCheck.value < 0.35f) UpdatePosition(true);
            else if (scrollBarForCheck.value > 0.65f) UpdatePosition(false);
        }
        
        // Keeps the visible bar in step with the start index each frame, e.g. index 35 of 100
        // gives 0.35.
        scrollBar.value = (float)currentAchievementIndex / (float)AchievementManager.Instance.achievementList.Count;
    }

    private void UpdatePosition(bool next)
    {
        if (!next)
        {
            if (currentAchievementIndex != 0)
            {
                // Moving back makes the last child first, and raising the container by one row
                // keeps the other rows where they were on screen.
                container.GetChild(POOL_NUMBER - 1).SetAsFirstSibling();
                container.anchoredPosition = new Vector2(container.anchoredPosition.x, container.anchoredPosition.y + deltaHeight);
                currentAchievementIndex--;
                UpdateInfo();
            }
        }
        else
        {
            // Stops at the highest start index, Count minus POOL_NUMBER, so the pool never reads
            // past the end of the list.
            if (currentAchievementIndex != AchievementManager.Instance.achievementList.Count - POOL_NUMBER)
            {
                container.GetChild(0).SetAsLastSibling();
                container.anchoredPosition = new Vector2(container.anchoredPosition.x, container.anchoredPosition.y - deltaHeight);
                currentAchievementIndex++;
                UpdateInfo();
            }
        }
    }

    private void UpdateInfo()
    {
        // The highest start index is Count-POOL_NUMBER. With 100 items and a pool of 30, the
        // start runs from 0 to 70, so the last row shows the last item.
        currentAchievementIndex = Mathf.Clamp(currentAchievementIndex, 0, AchievementManager.Instance.achievementList.Count - POOL_NUMBER);
        for (var i = 0; i < POOL_NUMBER; i++)
        {
            // Child i shows entry start+i. Recycling reorders siblings, so child order matches
            // display order.
            container.GetChild(i).GetComponent<AchievementUnit>().Initial(AchievementManager.Instance.achievementList[currentAchievementIndex + i]);
        }
    }

    public void OrderAchievement()
    {
        // Nothing to refresh before Initial has created the units.
        if (container.childCount == 0) return;
        AchievementManager.Instance.OrderAchievement();
        UpdateInfo();
    }
}
