/*
 * A pop-up list of posture units for the character and vehicle chosen in CharacterForm.
 * ShowPosturePage activates the page and hides it through CanvasGroup alpha. It then rebuilds the
 * list from GameDataManager and places the page beside the given world position with the matching
 * pointer, revealing it a frame later. Scrolling the vehicle list closes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PosturePage : MonoBehaviour
{    
    
    public Transform content;
    public Transform container;
    public GameObject[] pointers;

    public ScrollRect vehicleScroller;

    Vector2 VEHICLE_FRAME_SIZE = new Vector2(350, 200);
    public Vector2 OFFSET = new Vector2(115, 235);

    void Awake()
    {
        UFEventCenter.AddListener<GlobalDefine.CharacterType, GlobalDefine.CharacterType>(UFGameEvent.UI_OnCharacterSelect, CharacterSelectHandler);
        UFEventCenter.AddListener<GlobalDefine.VehicleType, GlobalDefine.VehicleType>(UFGameEvent.UI_OnVehicleSelect, VehicleSelectHandler);

        vehicleScroller.onValueChanged.AddListener(delegate (Vector2 v2) 
        {            
            gameObject.SetActive(false);
        });

        // This CanvasGroup lets the showing coroutine hide the page by alpha while it rebuilds and
        // repositions.
        gameObject.AddComponent<CanvasGroup>();
    }

    void Start()
    {
        Initial();
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<GlobalDefine.CharacterType, GlobalDefine.CharacterType>(UFGameEvent.UI_OnCharacterSelect, CharacterSelectHandler);
        UFEventCenter.RemoveListener<GlobalDefine.VehicleType, GlobalDefine.VehicleType>(UFGameEvent.UI_OnVehicleSelect, VehicleSelectHandler);
    }

    void CharacterSelectHandler(GlobalDefine.CharacterType characterType, GlobalDefine.CharacterType oldValue)
    {
    }

    void VehicleSelectHandler(GlobalDefine.VehicleType vehicleType, GlobalDefine.VehicleType oldValue)
    {
    }

    void Initial()
    {
        // Old units are destroyed first so repeated calls never stack entries.
        UFUnityTools.DestroyAllChildObject(container);

        List<GlobalDefine.PostureType> postures = UFSingleton<GameDataManager>.Instance.GetPostureList(CharacterForm.selectedDisplayCharacter, CharacterForm.selectedDisplayVehicle);
        int i = 0;
        foreach (GlobalDefine.PostureType type in postures)
        {
            string path = "Prefabs/UI/PostureUnit";
            PostureUnit _unit = UFSingleton<UFResourcesManager>.Instance.LoadResources<PostureUnit>(path, true);
            _unit.Initial(type);
            _unit.transform.SetParentAndInitial(container);
            _unit.name = "PostureUnit_" + i;
            i++;
        }

        content.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    void Update()
    {
        // Content size follows the container every frame, so the scroll area matches however many
        // units were added.
        content.GetComponent<RectTransform>().sizeDelta = container.GetComponent<RectTransform>().sizeDelta;
    }

    public void ShowPosturePage(Vector3 position)
    {
        gameObject.SetActive(true);

        StartCoroutine(IEnu_ShowPosturePage(position));
    }

    IEnumerator IEnu_ShowPosturePage(Vector3 position)
    {
        // Alpha stays 0 across both frame waits, so the rebuild and the move are not seen.
        GetComponent<CanvasGroup>().alpha = 0;
        yield return new WaitForEndOfFrame();

        Initial();

        transform.position = position;
        Vector2 anchorPos = GetComponent<RectTransform>().anchoredPosition;
        // A point above the anchor puts the page below and right of it with pointer 0. Otherwise
        // the page goes above and right with pointer 1. Both use OFFSET, which defaults to (115,
        // 235).
        if (anchorPos.y > 0)
        {
            GetComponent<RectTransform>().anchoredPosition += new Vector2(OFFSET.x, -OFFSET.y);
            pointers[0].SetActive(true);
            pointers[1].SetActive(false);
        }
        else
        {
            GetComponent<RectTransform>().anchoredPosition += OFFSET;
            pointers[0].SetActive(false);
            pointers[1].SetActive(true);
        }

        yield return new WaitForEndOfFrame();
        GetComponent<CanvasGroup>().alpha = 1;
    }
}
