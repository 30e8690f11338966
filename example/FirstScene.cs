// The engine's part of loading the game's first scene: the objects the scripts find there by name, with
// the fields a scene saves set before they wake, and LogoScene, which starts the game; and what the
// Gameplay scene holds when the game loads it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class FirstScene
{
    public static void Load()
    {
        // The logo: an Image under a Canvas, held by LogoScene's logo field.
        GameObject logoCanvas = UI("Canvas", null, typeof(Canvas));
        Image logo = UI("Logo", logoCanvas.transform, typeof(Image)).GetComponent<Image>();

        // RootCanvas, the size of the screen, with the containers the UI manager finds by name.
        GameObject root = UI("RootCanvas", null, typeof(CanvasGroup), typeof(Canvas));
        root.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        foreach (string name in new[] { "GameUI", "Normal", "Fixed", "Toast", "Transition", "GlobalBlock" })
        {
            UI(name, root.transform);
        }
        Transform roll = UI("Roll", root.transform).transform;
        UI("BG", roll, typeof(Image));
        UI("Text1", roll, typeof(Text));
        UI("Text2", roll, typeof(Text));

        Transform popup = UI("Popup", root.transform).transform;
        UI("UIMask", popup, typeof(Image), typeof(Button));
        // The shop sits in the scene as a hidden popup with its links set; it wakes when first shown.
        Transform shop = UI("ShopForm", popup).transform;
        shop.gameObject.SetActive(false);
        ShopForm shopForm = shop.gameObject.AddComponent<ShopForm>();
        shopForm.backButton = UI("BackButton", shop, typeof(Button)).GetComponent<Button>();
        shopForm.buttons = Enum.GetValues(typeof(GlobalDefine.GoodsType)).Cast<GlobalDefine.GoodsType>()
            .Select(page => UI(page + "Button", shop, typeof(Button)).GetComponent<Button>()).ToArray();
        shopForm.pagesContainer = UI("Pages", shop).transform;
        shopForm.packagePage = UI("PackagePage", shop);
        shopForm.packagePageExtras = new GameObject[0];
        shopForm.needToCache = true;

        Transform tutorial = UI("Tutorial", root.transform).transform;
        UI("ClickBlock", tutorial, typeof(Image));
        UI("ColorBlock", tutorial, typeof(Image));
        GameObject tipPageObj = UI("TutorialTipPage", tutorial);
        tipPageObj.SetActive(false);
        TutorialTipPage tipPage = tipPageObj.AddComponent<TutorialTipPage>();
        tipPage.characterIcon = UI("Icon", tipPageObj.transform, typeof(Image)).GetComponent<Image>();
        tipPage.tipArea = UI("TipArea", tipPageObj.transform).GetComponent<RectTransform>();
        tipPage.descriptionBG = UI("TextBG", tipPageObj.transform, typeof(Image)).GetComponent<Image>();
        tipPage.textArea = UI("TextArea", tipPageObj.transform).GetComponent<RectTransform>();
        tipPage.descriptionText = UI("Text", tipPage.textArea, typeof(Text)).GetComponent<Text>();
        tipPageObj.SetActive(true);

        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        // The Gameplay scene, where GameController plays a level, has its own camera.
        EngineHost.Scenes[GlobalDefine.SceneName.GAMEPLAY] = () => new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";

        // LogoScene's link is set before it wakes, as a scene's saved fields are.
        GameObject logoHolder = new GameObject("LogoScene");
        logoHolder.SetActive(false);
        logoHolder.AddComponent<LogoScene>().logo = logo;
        logoHolder.SetActive(true);
    }

    // A UI object: a RectTransform and the components given, under parent.
    public static GameObject UI(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }
}
