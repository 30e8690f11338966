/*
 * Manages every UI form under RootCanvas in four layers. Normal forms replace one another one at a
 * time, optionally sliding. Fixed and Toast forms are only parented. Popups stack above a single
 * shared mask. Forms are loaded by path on first show and kept in allUIForms only when needToCache
 * is set. After each show or close, sorting orders are recomputed for the normal form, the popups
 * and the mask. A show/close event is broadcast at once, and a post event after the end of the
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityFramework.UI;

public class UFUIManager : UFSingleton<UFUIManager>
{
    /// <summary>
    /// Static, so the flag outlives this instance and a later Awake skips Initial, whose
    /// Dictionary.Add calls would throw on keys already present.
    /// </summary>
    public static bool alreadyInitial = false;
    
    private Transform rootCanvas;
    private CanvasGroup canvasGroup;

    private Transform gameUIContainer;
    private Transform normalContainer;
    private Transform fixedContainer;
    private Transform rollTextContainer;
    private Transform popupContainer;
    private Transform toastContainer;
    private Transform transitionContainer;

    private Dictionary<UIFormName, UIFormBase> allUIForms = new Dictionary<UIFormName, UIFormBase>();
    /// <summary>
    /// Popup stack; the top is the popup in front, and the mask sits just below it in sorting
    /// order.
    /// </summary>
    private Stack<UIFormBase> currentPopupForms = new Stack<UIFormBase>();
    private UIFormBase currentNormalForm = null;
    
    private Dictionary<UITransitionType, UITransitionBase> allTransitionsDic = new Dictionary<UITransitionType, UITransitionBase>();

    private const int ORDER_INTERVAL = 50;

    public UIFormName currentNormalName => currentNormalForm == null ? UIFormName.None : currentNormalForm.uiFormName;

    public bool popupShowing => currentPopupForms.Count != 0;

    public UIFormName currentPopupName => currentPopupForms.Count == 0 ? UIFormName.None : currentPopupForms.Peek().uiFormName;

    private void Awake()
    {
        if (!alreadyInitial)
        {
            Initial();
            alreadyInitial = true;
        }
    }

    public void Initial()
    {
        // Must come first: UIMaskManager.Initial looks up its mask under RootCanvas/Popup.
        InitRootCanvas();
        
        UFSingleton<UIMaskManager>.Instance.Initial();
        UFSingleton<RollTextManager>.Instance.Initial();
        UFSingleton<TutorialManager>.Instance.Initial();
        
        Preload();
        
        allUIForms.Add(UIFormName.ShopForm, rootCanvas.Find("Popup/ShopForm").GetComponent<UIFormBase>());
        rootCanvas.Find("Popup/ShopForm").GetComponent<UIFormBase>().uiFormType = UIFormType.Popup;//设置一个表格为可切换到的页面
    }

    /// <summary>
    /// 初始化Root
    /// </summary>
    private void InitRootCanvas()
    {
        var rootCanvasTarget = GameObject.Find("RootCanvas");
        var eventSystem = GameObject.Find("EventSystem");
        DontDestroyOnLoad(rootCanvasTarget);    //设置切换场景不会被销毁
        DontDestroyOnLoad(eventSystem);
            
        rootCanvas = rootCanvasTarget.transform;
        gameUIContainer = rootCanvas.Find("GameUI");    
        normalContainer = rootCanvas.Find("Normal");
        fixedContainer = rootCanvas.Find("Fixed");
        rollTextContainer = rootCanvas.Find("Roll");
        popupContainer = rootCanvas.Find("Popup");
        toastContainer = rootCanvas.Find("Toast");  
        transitionContainer = rootCanvas.Find("Transition");
    }
    
    public void ShowToast(string text)
    {
        // The toast form is shown before the content event is broadcast.
        var toastData = new ToastUpdateArgs
        {
            description = text,
            tipsType = ToastForm.ToastTipsType.Text
        };
        var data = new UpdateUIFormData()
        {
            uiFormName = UIFormName.ToastForm,
            content = toastData
        };
        ShowUIForm(UIFormName.ToastForm);
        UFEventCenter.BroadCast(UFGameEvent.UI_UpdateFormContent,data);
    }

    public void ShowUIForm(UIFormName uiFormName, System.Action onOpenEvent = null, System.Action onCloseEvent = null,
        System.Action event1 = null, System.Action event2 = null)
    {
        // None is ignored, so callers may pass it to mean no form.
        if (uiFormName == UIFormName.None) return;
            
        if (!allUIForms.TryGetValue(uiFormName, out var uiFormBase))
        {
            // Uncached forms are loaded anew on every show and not kept here.
            string path = UFUIDefine.GetUIFormPath(uiFormName);
            GameObject uiFormObj = UFSingleton<UFResourcesManager>.Instance.LoadResources<GameObject>(path);
            Asserts.Assert(uiFormObj != null && uiFormObj.GetComponent<UIFormBase>() != null);
            
            uiFormBase = uiFormObj.GetComponent<UIFormBase>();
            uiFormBase.transform.name = uiFormName.ToString();
            if (uiFormBase.needToCache)
            {
                allUIForms.Add(uiFormName, uiFormBase);
            }
        }
            
        switch (uiFormBase.uiFormType)
        {
            case UIFormType.Normal:
                uiFormBase.transform.SetParent(normalContainer);
                // The previous normal form is handed over before currentNormalForm is replaced, so
                // SwitchNormalForm can close or slide it out.
                SwitchNormalForm(currentNormalForm, uiFormBase);
                uiFormBase.SetUIFormTop();
                currentNormalForm = uiFormBase;
                break;
                
            case UIFormType.Fixed:
                uiFormBase.transform.SetParent(fixedContainer);
                break;
                
            case UIFormType.Popup:
                uiFormBase.transform.SetParent(popupContainer);
                // Popups are pushed before the mask is shown, and the mask is raised before the
                // form's SetUIFormTop call.
                currentPopupForms.Push(uiFormBase);

                UFSingleton<UIMaskManager>.Instance.ShowUIMask(uiFormBase.uiMaskTransparency);//UIMask只与popup关联 其中顺序管理逻辑由OnUIFormShowClose控制
                UFSingleton<UIMaskManager>.Instance.SetUIMaskTop();                          //始终保持在最上一层
                
                uiFormBase.SetUIFormTop();
                break;
                
            case UIFormType.Toast:
                uiFormBase.transform.SetParent(toastContainer);
                break;
        }
        
        uiFormBase.ShowUIForm(onOpenEvent, onCloseEvent, event1, event2);
        
        // Sorting orders are recomputed after every show, whatever the form type.
        OnUIFormShowClose(uiFormBase,true);
    }
    
    public void ShowTransition(UITransitionType transition, System.Action onHalf, System.Action onEnd)
    {
        if (allTransitionsDic.ContainsKey(transition))
        {
            allTransitionsDic[transition].ShowTransition(onHalf, onEnd);
        }
        else
        {
            Debug.Log("不存在该过渡动画:" + transition);
        }
    }
    
    /// <summary>
    /// With Slide, both forms move one canvas width in 0.8 s: the old one to -width, the new one
    /// from +width to 0. The old form closes only when its tween ends. A form shown again is not
    /// closed; if it is still sliding out, that slide stops before it closes the form, and the form
    /// goes back to its place.
    /// </summary>
    private void SwitchNormalForm(UIFormBase closeForm, UIFormBase openForm)
    {
        // DOTween.Kill returns how many tweens were stopped on the rect; only then is the position
        // reset.
        if (DOTween.Kill(openForm.rect) > 0) openForm.rect.anchoredPosition = Vector2.zero;
        // Showing the current form again leaves nothing to close.
        if (closeForm == openForm) closeForm = null;
        switch (openForm.animationType)
        {
            case UIFormAnimationType.None:
                if (closeForm != null) CloseNormalForm(closeForm);
                break;
                
            case UIFormAnimationType.Slide:
                if (closeForm != null)
                {
                    closeForm.rect.anchoredPosition = Vector2.zero;
                        
                    var closeTween =
                        closeForm.rect.DOAnchorPos(new Vector2(-GetCanvasSize().x, 0), 0.8f)
                            .SetEase(Ease.OutQuart);

                    closeTween.OnComplete(() =>
                    {
                        CloseNormalForm(closeForm);
                    });
                }
                    
                openForm.rect.anchoredPosition = new Vector2(GetCanvasSize().x, 0);
                    
                openForm.rect.DOAnchorPos(Vector2.zero, 0.8f)
                    .SetEase(Ease.OutQuart);
                break;
        }
    }

    internal void ClosePopupFormByBlock()
    {
        if (currentPopupForms.Count == 0) return;
        // Mask clicks close only a top popup that allows it; nothing happens with no popups.
        if (currentPopupForms.Peek().closeByBlock == false) return;
        CloseUIForm();
    }

    public void CloseUIForm(System.Action _onCloseEvent = null)
    {
        // Only popups are closed here; with an empty stack the call does nothing.
        if (currentPopupForms.Count == 0) return;

        if (currentPopupForms.Count == 1)
        {
            var closeForm = currentPopupForms.Pop();
                
            // The last popup hides the mask once its close callback runs.
            closeForm.CloseUIForm(() =>
            {
                UFSingleton<UIMaskManager>.Instance.CloseUIMask();
                _onCloseEvent?.Invoke();
            });
            // The stack is popped and orders recomputed right away, before the close callback
            // runs.
            OnUIFormShowClose(closeForm, false);
        }
        else
        {
            var closeForm = currentPopupForms.Pop();
            var topForm = currentPopupForms.Peek();
            // With popups left, the new top one is redisplayed once the closing popup's callback
            // runs.
            closeForm.CloseUIForm(() =>
            {
                topForm.Redisplay();    //可能因为动画问题  这里有种情况优先级冲突   但是影响不大
                _onCloseEvent?.Invoke();
            });
            OnUIFormShowClose(closeForm, false);
        }
    }
    
    private void CloseNormalForm(UIFormBase uiForm)
    { 
        // Non-normal forms are ignored. Cached ones are hidden for reuse, others destroyed.
        if (uiForm.uiFormType != UIFormType.Normal) return;
        if (uiForm.needToCache)
        {
            uiForm.gameObject.SetActive(false);
        }
        else
        {
            Destroy(uiForm.gameObject);
        }
        OnUIFormShowClose(uiForm,false);
    }

    public void ShowRollText(string content)
    {
        UFSingleton<RollTextManager>.Instance.ShowRollText(content);
    }

    private void OnUIFormShowClose(UIFormBase uiForm,bool state)
    {
        StartCoroutine(IEnum_OnUIFormShowClose(uiForm,state));
    }

    private IEnumerator IEnum_OnUIFormShowClose(UIFormBase uiForm,bool state)
    {
        // Orders go in steps of ORDER_INTERVAL: the normal form takes 0, and popups count down
        // from the top.
        int index = 0;

        if (currentNormalForm != null)
        {
            currentNormalForm.SetFormOrder(index * ORDER_INTERVAL);
            index++;
        }

        if (popupShowing)
        {
            index += currentPopupForms.Count;
            bool maskChanged = true;

            // Stack enumeration runs top first. The top popup gets the highest order, the mask the
            // next step down, and lower popups follow. E.g. a normal form and three popups: index
            // starts at 4, so top 200, mask 150, then 100 and 50.
            foreach (var popup in currentPopupForms)
            {
                if (maskChanged)
                {
                    popup.SetFormOrder(index * ORDER_INTERVAL);
                    index--;
                    UFSingleton<UIMaskManager>.Instance.SetMaskOrder(index * ORDER_INTERVAL);
                    index--;
                    maskChanged = false;
                    continue;
                }
                popup.SetFormOrder(index * ORDER_INTERVAL);
                index--;
            }
        }

        // The name is read before the yield, so both broadcasts carry it even if the form is
        // destroyed in the meantime.
        var name = uiForm.uiFormName;
        UFEventCenter.BroadCast(UFGameEvent.UI_OnUIFormShowClose, name, state);

        // The post event waits until the end of the frame, after the orders set above have been
        // applied.
        yield return new WaitForEndOfFrame();
        
        UFEventCenter.BroadCast(UFGameEvent.UI_OnUIFormShowClosePost, name, state);
    }

    //预先加载 防止生成时刷新
    private void Preload()
    {
        var formWhichNeedsPreloadResources = Resources.Load<GameObject>("Prefabs/UI/UIForms/GameplayForm");
        
        if (formWhichNeedsPreloadResources.GetComponent<UIFormBase>() != null && formWhichNeedsPreloadResources.GetComponent<UIFormBase>().needToCache)
        {
            var preloadFormObj = Instantiate(formWhichNeedsPreloadResources);
            // Instantiate adds "(Clone)" to the name; stripping it lets Enum.Parse match a
            // UIFormName member, and Parse throws if none matches.
            preloadFormObj.name = preloadFormObj.name.Replace("(Clone)", string.Empty);
            var preloadForm = preloadFormObj.GetComponent<UIFormBase>();
            
            allUIForms.Add((UIFormName)System.Enum.Parse(typeof(UIFormName),preloadForm.gameObject.name), preloadForm);

            switch (preloadForm.uiFormType)
            {
                case UIFormType.Normal:
                    preloadForm.transform.SetParent(normalContainer);
                    break;
                case UIFormType.Fixed:
                    preloadForm.transform.SetParent(fixedContainer);
                    break;
                case UIFormType.Popup:
                    preloadForm.transform.SetParent(popupContainer);
                    break;
                case UIFormType.Toast:
                    preloadForm.transform.SetParent(toastContainer);
                    break;
            }
            
            // Preloaded forms start inactive and are only parented by type, not made current or
            // pushed.
            preloadFormObj.SetActive(false);
        }
    }

    public void GradientCanvas(float startValue, float endValue, float duration, float delayTime)
    {
        // The alpha jumps to startValue at once, and the fade starts only after delayTime.
        rootCanvas.GetComponent<CanvasGroup>().alpha = startValue;
        rootCanvas.GetComponent<CanvasGroup>().DOFade(endValue, duration).SetDelay(delayTime);
    }

    public Vector2 GetCanvasSize()
    {
        return rootCanvas.GetComponent<RectTransform>().sizeDelta;
    }
    
    /// <summary>
    /// 获取四个角的点 并返回一个Vector2List 顺序为：左上 右上 右下 左下
    /// </summary>
    public Vector2[] GetCanvasPoints()
    {
        var points = new Vector2[4];
        var size = GetCanvasSize();
        
        // Points are centered on the canvas, e.g. size 1080×1920 gives top-left (-540, 960).
        points[0] = new Vector2(-size.x / 2, size.y / 2);
        points[1] = new Vector2(size.x / 2, size.y / 2);
        points[2] = new Vector2(size.x / 2, -size.y / 2);
        points[3] = new Vector2(-size.x / 2, -size.y / 2);
        return points;
    }
}
