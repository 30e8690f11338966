/*
 * Component with empty Start and Update, so it adds no behaviour of its own.
 */
using UnityEngine;
using Constant;
using UnityStandardAssets.ImageEffects;
using UnityEngine.Events;

public class SceneHelper : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
