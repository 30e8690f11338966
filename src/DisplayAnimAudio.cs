/*
 * Plays the audio clip named by an animation event's string argument whenever playAudio is set.
 */
using UnityEngine;

public class DisplayAnimAudio : MonoBehaviour
{
    public bool playAudio = true;
    void OnAnimationCB(string args)
    {
        if (playAudio)
        {
            UFSingleton<AudioManager>.Instance.PlayAudio(args);
        }
    }
}
