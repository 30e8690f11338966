/*
 * Base behaviour for a passage that is revealed by fading its sprites in while switching its
 * blocking colliders off, and hidden again by the reverse. OnAwake runs from Awake and gathers the
 * colliders and sprites under the "Content" child, plus the optional "Container" child.
 * ShowPassage and HidePassage only set targetAlpha, collider state and container visibility.
 * Subclasses move passageAlpha toward targetAlpha each frame and call SetSpriteAlpha, while
 * ResetData snaps straight back to the hidden state.
 */
using UnityEngine;

public abstract class HiddenPassageBase : MonoBehaviour
{
	public bool keepColor = false;
	
	protected Transform container;
	protected Collider2D[] allColliders;
	protected SpriteRenderer[] allSprites;
	protected bool passageIsShowing = false;

	//hide/show passage
	protected float passageAlpha = 0f;
	protected float targetAlpha = 0f;
	
	protected HiddenPassageBase()
	{
	}

	void Awake()
	{
		OnAwake();
	}

	protected virtual void OnAwake()
	{
		// Container may be missing, so every later use checks it for null.
		container = transform.Find("Container");
		
        Transform content = transform.Find("Content");
        if (content != null)
        {
            allColliders = content.GetComponentsInChildren<Collider2D>();
            allSprites = content.GetComponentsInChildren<SpriteRenderer>();

			//设定passage层级
			foreach (SpriteRenderer spriteRenderer in allSprites)
			{
				// Each passage sprite is drawn 10 sorting orders above the scene layer stored at
				// index 5.
				spriteRenderer.sortingOrder = GlobalDefine.SortingLayer.SCENE_LAYER_ORDERS[5] + 10;		//for passage
			}
        }
        else
        {
            DebugTools.LogError("Trigger [content] is null", false);
        }
	}

	//alpha
	protected virtual void SetSpriteAlpha(float alpha)
	{
		if (allSprites == null)
			return;

		alpha = Mathf.Clamp01(alpha);

		foreach (SpriteRenderer spriteRenderer in allSprites)
		{
			Color color;
			// Only alpha changes here: with keepColor each sprite keeps its current RGB, otherwise
			// common sprites take PASSAGE_COLOR and the rest take white.
			if (keepColor)
				color = spriteRenderer.color;		//keep the color in the enter frame
			else if (StickManUtils.IsCommonSprite(spriteRenderer.sprite))		//except for the decoration sprite
				color = UFSingleton<SceneData>.Instance.PASSAGE_COLOR;
			else
				color = Color.white;
			spriteRenderer.color = new Color(color.r, color.g, color.b, alpha);
		}
	}

	protected virtual void ShowPassage()
	{
		if (allColliders != null)
		{
			foreach (Collider2D collider in allColliders)
			{
				collider.enabled = false;
			}
		}

		passageIsShowing = true;
		targetAlpha = 1f;
		if (container != null)
        {
			container.gameObject.SetActive(true);
		}
	}

	protected virtual void HidePassage()
	{
		if (allColliders != null)
		{
			foreach (Collider2D collider in allColliders)
			{
				collider.enabled = true;
			}
		}

		passageIsShowing = false;
		targetAlpha = 0f;
		if (container != null)
        {
			container.gameObject.SetActive(false);
		}
	}

	protected virtual void ResetData()
	{
		passageIsShowing = false;
		if (container != null)
			container.gameObject.SetActive(false);

		//hide/show passage
		targetAlpha = 0f;
		passageAlpha = 0f;
		// Alpha is set at once rather than faded, because with passageAlpha equal to targetAlpha
		// the subclasses' fade step does nothing.
		SetSpriteAlpha(0f);
		
		if (allColliders != null)
		{
			foreach (Collider2D collider in allColliders)
			{
				collider.enabled = true;
			}
		}
	}
}
