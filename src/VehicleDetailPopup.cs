using UnityEngine;

/// <summary>
/// The single vehicle detail popup that CharacterForm places over the vehicle list and hands to
/// every VehicleUnit; it starts hidden.
/// </summary>
public class VehicleDetailPopup : MonoBehaviour
{
    public void HidePopup()
    {
        gameObject.SetActive(false);
    }
}
