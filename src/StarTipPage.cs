/*
 * Builds a row of StarUnit2 prefabs for the selected scene, one per star in the scene's total, and
 * flashes it whenever stars are gained. The container gets a CanvasGroup at alpha zero in Awake,
 * so the row stays invisible until a positive Star currency change rebuilds it, shows the Fx child
 * of the newest star, and fades the row out again. The listener added in Awake is removed in
 * OnDestroy.
 */
using UnityEngine;

using UnityFramework.Core;
using UnityFramework.UI;
using UnityFramework.Tools;
using UnityFramework.Resource;

using DG.Tweening;

public class StarTipPage : MonoBehaviour
{
    public Transform starsContainer;

    private void Awake()
    {
        UFEventCenter.AddListener<CurrencyType, int>(UFGameEvent.Data_OnCurrencyChange, OnCurrencyChangeHandler);

        // The CanvasGroup is added only here; the handler later fetches this same component to
        // flash and fade the row.
        CanvasGroup starContainerCanvas = starsContainer.gameObject.AddComponent<CanvasGroup>();
        starContainerCanvas.alpha = 0.0F;

        UFUnityTools.DestroyAllChildObject(starsContainer);

        int totalStar = UFSingleton<GameDataManager>.Instance.GetStarTotalNumber(UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene);
        int acquiredStar = UFSingleton<GameDataManager>.Instance.GetAcquiredStarNumber(UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene);

        for (int i = 0; i < totalStar; i++)
        {
            GameObject starUnit = UFSingleton<UFResourcesManager>.Instance.LoadResources<GameObject>("Prefabs/UI/StarUnit2", false);
            starUnit.transform.SetParentAndInitial(starsContainer);

            bool act = i < acquiredStar;

            starUnit.transform.Find("Active").gameObject.SetActive(act);
            // Disactive is shown on every star and Active only on acquired ones, unlike SceneUnit,
            // where the two exclude each other.
            starUnit.transform.Find("Disactive").gameObject.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        UFEventCenter.RemoveListener<CurrencyType, int>(UFGameEvent.Data_OnCurrencyChange, OnCurrencyChangeHandler);
    }

    void OnCurrencyChangeHandler( CurrencyType currencyType, int value )
    {
        if (currencyType == CurrencyType.Star)
        {
            // Only gains trigger a rebuild and flash; a zero or negative change leaves the row and
            // its alpha unchanged.
            if (value > 0)
            {
                UFUnityTools.DestroyAllChildObject(starsContainer);

                int totalStar = UFSingleton<GameDataManager>.Instance.GetStarTotalNumber(UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene);
                int acquiredStar = UFSingleton<GameDataManager>.Instance.GetAcquiredStarNumber(UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene);

                for (int i = 0; i < totalStar; i++)
                {
                    GameObject starUnit = UFSingleton<UFResourcesManager>.Instance.LoadResources<GameObject>("Prefabs/UI/StarUnit2", false);
                    starUnit.transform.SetParentAndInitial(starsContainer);
                    
                    bool act = i < acquiredStar;
                            
                    starUnit.transform.Find("Active").gameObject.SetActive(act);
                    starUnit.transform.Find("Disactive").gameObject.SetActive(true);
                   
                    // The newest star is taken to be the last acquired one: with 5 acquired, index
                    // 4 gets its Fx shown. With 0 acquired, no index matches.
                    if (i == acquiredStar - 1)
                    {
                        starUnit.transform.Find("Fx").gameObject.SetActive(true);
                    }
                }

                // The fade of an earlier gain is killed, so it cannot hide this flash early.
                DOTween.Kill(starsContainer.GetComponent<CanvasGroup>());
                starsContainer.GetComponent<CanvasGroup>().alpha = 1.0F;
                // The row stays fully visible for 0.9 s, then fades over 0.5 s on unscaled time,
                // so the flash lasts 1.4 s even while timeScale is zero.
                starsContainer.GetComponent<CanvasGroup>().DOFade(0.0F, 0.5F).SetDelay(0.9F).SetUpdate(true);

            }
        }
    }
}
