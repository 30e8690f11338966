/*
 * Loads the prefab named by prefabName from Prefabs/Scenes/Others. It puts the returned object
 * under this object's parent with this object's position, scale and rotation.
 */
using UnityEngine;

public class SceneCommonPart : MonoBehaviour
{
    public string prefabName;

    private void Awake()
    {
        string path = "Prefabs/Scenes/Others/"+prefabName;
        GameObject go = UFSingleton<UFResourcesManager>.Instance.LoadResources<GameObject>(path);

        go.transform.SetParent(transform.parent);
        go.transform.position = transform.position;
        go.transform.localScale = transform.localScale;
        go.transform.eulerAngles = transform.eulerAngles;
    }
}
