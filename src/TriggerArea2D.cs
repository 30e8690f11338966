/*
 * Relays 2D trigger enter and exit events to callbacks set by Initial, optionally filtered by tag.
 * Initial also makes every Collider2D on this object a trigger so that the events fire. Before
 * Initial is called, both events do nothing.
 */
using UnityEngine;
using System;

public class TriggerArea2D : MonoBehaviour
{
    private string[] triggerObjectTags;
    private Action<GameObject> onTriggerEnterEvent;
    private Action<GameObject> onTriggerExitEvent;

    public void Initial(string[] _triggerObjectTags, Action<GameObject> enterCallback, Action<GameObject> exitCallback)
    {
        // A null tag array lets every collider through; an empty array lets none through.
        triggerObjectTags = _triggerObjectTags;
        onTriggerEnterEvent = enterCallback;
        onTriggerExitEvent = exitCallback;
        var cols = GetComponents<Collider2D>();
        foreach (var col in cols)
            col.isTrigger = true;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (triggerObjectTags == null)
        {
            if (onTriggerEnterEvent != null)
            {
                onTriggerEnterEvent(collider.gameObject);
            }
        }
        else
        {
            foreach (string tag in triggerObjectTags)
            {
                if (collider.CompareTag(tag))
                {
                    if (onTriggerEnterEvent != null)
                    {
                        onTriggerEnterEvent(collider.gameObject);
                    }
                    // Stopping at the first match calls the callback only once, even if tags
                    // repeat.
                    break;
                }
            }
        }

    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (triggerObjectTags == null)
        {
            if (onTriggerExitEvent != null)
            {
                onTriggerExitEvent(collider.gameObject);
            }
        }
        else
        {
            foreach (string tag in triggerObjectTags)
            {
                if (collider.CompareTag(tag))
                {
                    if (onTriggerExitEvent != null)
                    {
                        onTriggerExitEvent(collider.gameObject);
                    }
                    break;
                }
            }
        }

    }
}
