/*
 * Internal paging contract for snapping scroll views: change page, toggle lerp, read current page.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
	interface IScrollSnap
	{
		void ChangePage (int page);
		void SetLerp (bool value);
		int CurrentPage();
		void StartScreenChange();
	}

}
