/*
 * Declares com.mob sharing enums and callback delegates: page kinds, share states and handlers for
 * share results, closing, recordings, custom platforms and edit results.
 */
using System;
using System.Collections;
using UnityEngine;

namespace com.mob
{
    public enum SocialPageType
    {
        Share = 0,
        ViewCenter = 1,
        Profile = 2
    }

    /// <summary>
    /// Values are pinned from 0 to 3, so reordering members keeps each state's number.
    /// </summary>
    public enum SocialShareState
    {
        ShareStateBegin = 0,
        ShareStateSuccess = 1,
        ShareStateFail = 2,
        ShareStateCancel = 3
    }

    public delegate void ShareEvent(SocialShareState state);

    public delegate void CloseEvent();

    public delegate void FinishedRecordEvent(Exception ex);

    public delegate void ConfirmEditLastRecordingResultEvent(String mainVideoPath);

    public delegate void CustomPlatformEvent(String platformName, String title, Hashtable recording);

    public delegate void EditResultEvent(Boolean cancelled);
}
