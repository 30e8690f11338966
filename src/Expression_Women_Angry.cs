/*
 * Resets every listed sprite mesh to origionColor on enable, then each frame moves its color a
 * tenth of the remaining distance toward targetColor.
 */
using UnityEngine;
using Anima2D;
public class Expression_Women_Angry : MonoBehaviour
{
    public SpriteMeshInstance[] sprites;
    public Color origionColor;
    public Color targetColor;
    void OnEnable()
    {
        foreach (SpriteMeshInstance sprite in sprites)
        {
            sprite.color = origionColor;
        }
    }
    void Update()
    {
        foreach (SpriteMeshInstance sprite in sprites)
        {
            sprite.color = Color.Lerp(sprite.color, targetColor, 0.1f);
        }
    }
}
