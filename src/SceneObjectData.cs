/// <summary>
/// Per-placement data of a scene object, filled in the inspector of a SceneObjectHolder or a
/// spawner's SpawnerData and handed to the object through SceneObjectBase.SetData.
/// Not to be confused with GlobalDefine.SceneObjectData, which only holds force constants.
/// </summary>
[System.Serializable]
public class SceneObjectData
{
    /// <summary>
    /// Id of the placement within its scene: stars are saved by it, config rows are looked up by it.
    /// </summary>
    public int id;
    /// <summary>
    /// Free values whose meaning each object type defines (ranges, directions, forces).
    /// Empty, never null, as the inspector gives it.
    /// </summary>
    public float[] extraData = new float[0];
    /// <summary>
    /// The object sits inside a hidden passage and is drawn with it.
    /// </summary>
    public bool inHiddenPassage;
}
