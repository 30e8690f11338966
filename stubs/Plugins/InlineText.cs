// Stand-in for the inline-text UI plug-in: a Text whose <a href> links raise OnHrefClick with the
// link's name and id. No text is laid out or clicked here; a test invokes the event itself.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InlineText : Text
{
    [Serializable]
    public class HrefClickEvent : UnityEvent<string, int>
    {
    }

    [SerializeField] private HrefClickEvent m_OnHrefClick = new HrefClickEvent();

    public HrefClickEvent OnHrefClick
    {
        get { return m_OnHrefClick; }
        set { m_OnHrefClick = value; }
    }
}
