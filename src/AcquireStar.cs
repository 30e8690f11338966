/*
 * Each time the object is enabled, restores the sprite's full alpha and original scale, then fades
 * it out and shrinks it toward 0.4.
 */
using UnityEngine;
using DG.Tweening;

public class AcquireStar : MonoBehaviour
{
	public SpriteRenderer sprite;
	private Vector3 origionScale;

	void Awake ()
	{
		origionScale = sprite.transform.localScale;
	}

	void OnEnable ()
	{
		sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1f);
		sprite.DOFade (0, 0.35f).SetDelay (0.15f);
		sprite.transform.localScale = origionScale;
		sprite.transform.DOScale (Vector3.one * 0.4f, 0.3f).SetDelay (0.1f);

	}
}
