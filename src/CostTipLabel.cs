/*
 * Shows an unlock cost as icon-and-amount pairs, choosing among child layouts by how many
 * conditions there are.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class CostTipLabel : MonoBehaviour
{
    public CostTipLabel()
    {

    }

    public void Initial(Dictionary<GlobalDefine.UnlockCondition, int> unlockInfo)
    {
        UFUnityTools.SetChildObjectState(transform, false);

        Transform layout = null;

        // The child at index count minus one is the layout for that many entries, so two
        // conditions use child 1. Entries follow the dictionary's enumeration order, and each icon
        // is named by its condition plus Icon.
        if (unlockInfo.Count != 0 && transform.childCount >= unlockInfo.Count)
        {
            layout = transform.GetChild(unlockInfo.Count - 1);
            layout.gameObject.SetActive(true);
            for (int i = 0; i < unlockInfo.Count; i++)
            {
                Transform _child = layout.GetChild(i);
                _child.GetComponentInChildren<Image>().sprite = TextureData.GetTexture(unlockInfo.ElementAt(i).Key.ToString() + "Icon");
                _child.GetComponentInChildren<Text>().text = unlockInfo.ElementAt(i).Value.ToString();
            }
        }else
        {
            DebugTools.LogError("CostTipLabel:" + (unlockInfo.Count - 1), false);
        }
    }
}
