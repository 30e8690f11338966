/*
 * Plays a vehicle's display effects in the UI. Awake collects the child particle systems, hides
 * them and disables the Animator. StartFx waits for the end of the frame, restarts each effect,
 * raises the sorting order and triggers "Run". StopFx hides them, lowers the order, removes any
 * Canvas and GraphicRaycaster and triggers "Stop". R and S call these by key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class VehicleDisplay : MonoBehaviour
{
    public ParticleSystem[] fxs;
    public bool autoPlay;
    public bool setLoop = true;

    private void Awake()
    {
        // Replaces any array assigned in the inspector with every child ParticleSystem.
        fxs = GetComponentsInChildren<ParticleSystem>();
        foreach(var fx in fxs)
        {
            fx.gameObject.SetActive(false);
        }
        // Kept off until StartFx, so no animation plays before the effects start.
        GetComponentInChildren<Animator>().enabled = false;
    }

    private void OnEnable()
    {
        if(autoPlay)
        {
            StartFx();
        }
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            StartFx();
        }
        if(Input.GetKeyDown(KeyCode.S))
        {
            StopFx();
        }
    }

    public void StartFx()
    {
        Debug.LogError(transform.name+"Start");
        StartCoroutine(IEnum_StartFx());
    }

    IEnumerator IEnum_StartFx()
    {
        yield return new WaitForEndOfFrame();
        GetComponentInChildren<Animator>().enabled = true;
        foreach(var fx in fxs)
        {
            // Turning the object off and on restarts an effect that is already active.
            fx.gameObject.SetActive(false);
            fx.gameObject.SetActive(true);
            var main = fx.main;
            if(setLoop)
            {
                fx.loop = true;
            }
        }
        // The same component is set back to 0 in StopFx.
        GetComponent<FxOrderInUI>().SetOrder(5, -1);
        GetComponentInChildren<Animator>().SetTrigger("Run");
    }

    public void StopFx()
    {
        Debug.LogError(transform.name + "End");
        foreach (var fx in fxs)
        {
            fx.gameObject.SetActive(false);
        }
        GetComponent<FxOrderInUI>().SetOrder(0, -1);
        if(gameObject.GetComponent<GraphicRaycaster>()!=null)
        {
            // GraphicRaycaster requires a Canvas, so it is removed before the Canvas.
            Destroy(gameObject.GetComponent<GraphicRaycaster>());
        }
        if (gameObject.GetComponent<Canvas>() != null)
        {
            Destroy(gameObject.GetComponent<Canvas>());
        }
        GetComponentInChildren<Animator>().SetTrigger("Stop");
    }
}
