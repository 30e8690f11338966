/*
 * Caches the InlineText on the same object in Awake and, only while this component is enabled,
 * logs the name and id of each href clicked in it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickTest : MonoBehaviour
{
    InlineText _text;

    void Awake()
    {
        _text = GetComponent<InlineText>();
    }

    void OnEnable()
    {
        _text.OnHrefClick.AddListener(OnHrefClick);
    }

    void OnDisable()
    {
        _text.OnHrefClick.RemoveListener(OnHrefClick);
    }

    void OnHrefClick(string hrefName, int id)
    {
        Debug.Log("点击了 " + hrefName + "  id:" + id);
    }
}
