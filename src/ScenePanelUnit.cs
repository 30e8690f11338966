/*
 * Holds references to a scene panel's parts and, in Initial, sets its background to the sprite
 * named SceneType_ plus the scene type's enum name.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using UnityFramework.Core;
using UnityFramework.UI;
using UnityFramework.Tools;

public class ScenePanelUnit : MonoBehaviour
{
    public Image sceneTypeBG;
    public Image clickBlock;

    public Transform container;

    public void Initial(GlobalDefine.GameSceneType sceneType)
    {
        sceneTypeBG.sprite = TextureData.GetTexture("SceneType_" + sceneType.ToString());
    }
}
