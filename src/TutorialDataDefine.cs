using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable data for tutorials: TutorialData holds a list of tutorials, each with an id and a
/// list of steps. Each step holds its tip type, text position, object paths, flags and placement
/// values, which are kept as strings.
/// </summary>
[System.Serializable]
public class TutorialStepUnit
{
    public int id;
    public TutorialTipType tipType;
    public TutorialTextPosition textPosition;

    public string textOffset;
    public string hightLightObjectPath;
    public string triggerObjectPath;
    public string tipAreaSize;
    public string icon;
    public bool freezeTime;
    public bool autoNext;
    public bool colorBlock;
    public bool clickNext;
    public string tipPosition;
    public string startDelay;

    /// <summary>
    /// Strings default to empty, colorBlock to true and the other flags to false; startDelay is not
    /// set here and stays null.
    /// </summary>
    public TutorialStepUnit()
    {
        textOffset = string.Empty;
        hightLightObjectPath = string.Empty;
        triggerObjectPath = string.Empty;
        tipAreaSize = string.Empty;
        icon = string.Empty;
        tipPosition = string.Empty;

        colorBlock = true;
    }
}

[System.Serializable]
public class TutorialUnit
{
    public int id;
    public List<TutorialStepUnit> stepList = new List<TutorialStepUnit>();
}

[System.Serializable]
public class TutorialData
{
    public List<TutorialUnit> tutorialList = new List<TutorialUnit>();
}
