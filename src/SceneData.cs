using UnityEngine;

/// <summary>
/// 场景数据
/// Per-scene look settings, read through UFSingleton&lt;SceneData&gt;: a scene prefab may carry its
/// own copy (found first); otherwise one with these defaults is created.
/// Not to be confused with GlobalDefine.SceneData (the star counts).
/// </summary>
public class SceneData : UFSingleton<SceneData>
{
    /// <summary>
    /// Colour of the plain shape sprites (Square, Circle, Triangle) inside a hidden passage; the
    /// passage fades its alpha.
    /// </summary>
    public Color PASSAGE_COLOR = new Color(0.3f, 0.3f, 0.3f, 1f);
}
