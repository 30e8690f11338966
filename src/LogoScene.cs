/*
 * Stretches the logo to full screen and fades it to black over 2 seconds after a 1-second delay.
 * Meanwhile, 0.1 seconds after Awake, it instantiates the game controller and display manager
 * prefabs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityFramework.Tools;

public class LogoScene : MonoBehaviour
{
    public UnityEngine.UI.Image logo;
    private void Awake()
    {
        UITools.StretchToFullScreen(logo.rectTransform); //自适应
        logo.DOColor(Color.black, 2).SetDelay(1);
        // The method is called by name string, so renaming LaunchGame breaks the call without a
        // compile error.
        Invoke("LaunchGame", 0.1f);
    }
    private void LaunchGame()
    {
        Instantiate(Resources.Load<GameObject>("Prefabs/Core/GameController"));

        Instantiate(Resources.Load<GameObject>("Prefabs/Display/DisplayManager"));
    }
}
