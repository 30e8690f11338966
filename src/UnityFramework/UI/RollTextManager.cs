/*
 * Queues marquee messages and scrolls each one right to left across the canvas, using a pool of
 * Text objects under RootCanvas/Roll. Initial must run before Update so the pool and background
 * exist. ShowRollText only enqueues; each frame, Update starts a coroutine for the next message
 * once no visible line reaches past 350 on its right. The background shows while any line is
 * active, and each line returns to the pool when its tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityFramework;

namespace UnityFramework.UI
{
    class RollTextManager : UFSingleton<RollTextManager>
    {
        public Image rollTextBG;
        public Text[] rollTextList;
        /// <summary>
        /// Messages are shown in the order they were queued.
        /// </summary>
        private Queue<string> contentList = new Queue<string>();

        public void Initial()
        {
			Transform rollContainer = GameObject.Find("RootCanvas/Roll").transform;
			rollTextBG = rollContainer.Find("BG").GetComponent<Image>();
			// GetComponentsInChildren skips inactive objects by default, so only Texts active at
			// this point join the pool. They are deactivated right after.
			rollTextList = rollContainer.GetComponentsInChildren<Text>();
			rollTextBG.gameObject.SetActive(false);
			for (int i = 0; i < rollTextList.Length; i++)
				rollTextList[i].gameObject.SetActive(false);
        }

        public void ShowRollText(string content)
        {
            contentList.Enqueue(content);
        }
        public void ShowRollText(string content, string highLight, UFUIColor color)
        {
            if (!string.IsNullOrEmpty(highLight))
            {
                // Every occurrence of highLight gets wrapped in a rich-text color tag. With
                // content "Won 100 gold" and highLight "100", the "100" is enclosed in a color tag
                // built from the color's string form.
                content = content.Replace(highLight, "<color=" + color + ">" + highLight + "</color>");
            }
            contentList.Enqueue(content);
        }

        private void Update()
        {
            CheckAndShowText();
        }

        /// <summary>
        /// 检查标题显示
        /// </summary>
        void CheckRollTextBG()
        {
            bool hasContent = false;
            for (int i = 0; i < rollTextList.Length; i++)
            {
                if (rollTextList[i].gameObject.activeSelf)
                {
                    hasContent = true;
                }
            }
            rollTextBG.gameObject.SetActive(hasContent);
        }
        /// <summary>
        /// 检查是否需要显示新的滚动文本
        /// </summary>
        void CheckAndShowText()
        {
            if (contentList.Count == 0)
                return;

            if (CanShowNextText())
            {
                StartCoroutine(_ShowRollText());
            }
        }
        /// <summary>
        /// 检查是否可以显示下一个滚动文字框
        /// </summary>
        /// <returns></returns>
        bool CanShowNextText()
        {
            bool canShow = true;
            for(int i=0;i<rollTextList.Length;i++)
            {
                if (rollTextList[i].gameObject.activeSelf)
                {
                    Text shownText = rollTextList[i];
                    // The position plus the width of each visible line must stay within 350 before
                    // another line may start.
                    if (shownText.GetComponent<RectTransform>().anchoredPosition.x + shownText.GetComponent<RectTransform>().sizeDelta.x > 350)//当前显示文本的右端大于350则不显示新文本
                    {
                        canShow = false;
                    }
                }
            }

            return canShow;
        }

        IEnumerator _ShowRollText()
        {
            Text text = GetAvaliableText();
            // When every Text is busy, the message stays queued and is retried on a later frame.
            if (contentList.Count == 0 || text == null)
            {
                yield break;
            }
            text.text = contentList.Dequeue();
            yield return new WaitForEndOfFrame();//需要等当前框架结束后再执行
            text.gameObject.SetActive(true);
            CheckRollTextBG();
            // The width is read after the end-of-frame wait that follows assigning the new text.
            float width = text.GetComponent<RectTransform>().sizeDelta.x;
            // The line starts fully off the right edge and ends fully off the left. With a canvas
            // width of 750 and a text width of 300, it starts at 575 and ends at -575, a distance
            // of 1150.
            text.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(UFSingleton<UFUIManager>.Instance.GetCanvasSize().x / 2 + width / 2f + 50, 0);
            float targetPosX = -UFSingleton<UFUIManager>.Instance.GetCanvasSize().x / 2 - width / 2f - 50;
            float distance = Mathf.Abs(targetPosX - text.transform.GetComponent<RectTransform>().anchoredPosition.x);
            // Dividing the distance by the speed keeps the scroll speed the same whatever the text
            // length.
            float duration = distance * (1 / UFUIDefine.ROLL_TEXT_SPEED);
            var tw = text.GetComponent<RectTransform>().DOAnchorPos(
                new Vector2(targetPosX, text.GetComponent<RectTransform>().anchoredPosition.y), duration).SetEase(Ease.Linear);
            tw.OnComplete(() =>
            {
                text.text = string.Empty;
                text.gameObject.SetActive(false);
                CheckRollTextBG();
            });
        }

        /// <summary>
        /// 获取一个可用的text用于显示滚动标题
        /// </summary>
        /// <returns></returns>
        Text GetAvaliableText()
        {
            Text targetText = null;
            // The loop does not break early, so the last inactive Text in the array is the one
            // used.
            for (int i = 0; i < rollTextList.Length; i++)
            {
                if (!rollTextList[i].gameObject.activeSelf)
                {
                    targetText = rollTextList[i];
                }
            }
            return targetText;
        }
    }
}
