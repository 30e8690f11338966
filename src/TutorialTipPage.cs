/*
 * Shows and hides the tutorial tip: a tip area sized to the highlight, a description text with a
 * background, and an optional character icon. ShowTips places everything and sets the text with
 * alpha 0, then a coroutine reveals it after the end of the frame. HideTip stops that coroutine,
 * so a pending reveal never happens after a hide. Update keeps the background sized to the text
 * every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialTipPage : MonoBehaviour
{
	public Image				characterIcon;
	public RectTransform		textArea;
	public Text					descriptionText;
	public Image				descriptionBG;
	public RectTransform		tipArea;

	Color 						textColor;
	/// <summary>
	/// Added to the requested tip size, e.g. 100x40 becomes 120x60.
	/// </summary>
	Vector2						TIP_AREA_EXTRA_SIZE = new Vector2(20f, 20f);
	Vector2						TEXT_AREA_MIN_SIZE = new Vector2(100f, 40f);
	void Awake()
	{
		// The original color is kept so the alpha changes below restore its RGB.
		textColor = descriptionText.color;
		HideTip();
	}

	void Update()
	{
		// Text size plus 75 on each axis, at least 100x40; e.g. a 20x10 text gives 95x85, which
		// becomes 100x85.
		Vector2 textAreaSize = descriptionText.GetComponent<RectTransform>().sizeDelta + new Vector2(75f, 75f);
		textAreaSize = new Vector2(Mathf.Max(textAreaSize.x, TEXT_AREA_MIN_SIZE.x), Mathf.Max(textAreaSize.y, TEXT_AREA_MIN_SIZE.y));
		descriptionBG.rectTransform.sizeDelta = textAreaSize;
	}

	public void ShowTips(Vector2 tipPosition, Vector2 tipSize, string description, Sprite icon, TutorialTipType tipType, Vector2 textAreaOffset, bool isAnchorPosition)
	{
		StartCoroutine(IEnum_ShowTips(tipPosition, tipSize, description, icon, tipType, textAreaOffset, isAnchorPosition));
	}

	IEnumerator IEnum_ShowTips(Vector2 tipPosition, Vector2 tipSize, string description, Sprite icon, TutorialTipType tipType, Vector2 textAreaOffset, bool isAnchorPosition)
	{
		if(isAnchorPosition)
		{
			tipArea.anchoredPosition = tipPosition;
			textArea.anchoredPosition = tipPosition;
		}
		else
		{
			tipArea.position = tipPosition;
			textArea.position = tipPosition;
		}
		// The offset is added to the anchored position in both cases, after the world or anchored
		// placement.
		textArea.anchoredPosition += textAreaOffset;
		tipArea.sizeDelta = tipSize + TIP_AREA_EXTRA_SIZE;
		descriptionText.gameObject.SetActive(true);
		descriptionText.color = new Color(textColor.r, textColor.g, textColor.b, 0f);
		descriptionText.text = description;
		//等一帧,避免tip位置和size变化影响提示文字位置和size
		yield return new WaitForEndOfFrame();
		descriptionText.color = new Color(textColor.r, textColor.g, textColor.b, 1f);
		descriptionBG.enabled = true;
		tipArea.gameObject.SetActive(true);
		if(icon == null)
		{
			characterIcon.enabled = false;
		}
		else
		{
			characterIcon.enabled = true;
			characterIcon.sprite = icon;
		}
		// Every child of tipArea is hidden, then only the child named after the tipType value is
		// shown; if no child has that name, none is shown.
		UFUnityTools.SetChildObjectState(tipArea.transform, false);
		if(tipArea.Find(tipType.ToString()) != null)
		{
			tipArea.Find(tipType.ToString()).gameObject.SetActive(true);
		}
	}

	public void HideTip()
	{
		// A tip still waiting for the end of the frame must not show again after this.
		StopAllCoroutines();
		characterIcon.enabled = false;
		descriptionBG.enabled = false;
		tipArea.gameObject.SetActive(false);
		descriptionText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns a 120-unit offset (100 plus 20) toward the given side, and zero for any other value.
	/// </summary>
	Vector2 GetTextPosition(TutorialTextPosition textPosition)
	{
		Vector2 pos = Vector2.zero;
		float offsetValue = 20f;
		switch(textPosition)
		{
			case TutorialTextPosition.Bottom:
				pos = new Vector2(0f, -100f - offsetValue);
				break;
			case TutorialTextPosition.Top:
				pos = new Vector2(0f, 100f + offsetValue);
				break;
			case TutorialTextPosition.Left:
				pos = new Vector2(-100f - offsetValue, 0f);
				break;
			case TutorialTextPosition.Right:
				pos = new Vector2(100f + offsetValue, 0f);
				break;
		}

		return pos;
	}
}
