// Stand-in for the Unity UI Extensions plug-in: the scroll-snap classes the project's copy of the
// plug-in lacks (its other files are in src/UnityEngine/UI/Extensions). Nothing is dragged or drawn:
// NextScreen and PreviousScreen move the current page within ChildObjects and report the new page
// through OnSelectionPageChangedEvent.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnapBase : MonoBehaviour
    {
        [Serializable]
        public class SelectionPageChangedEvent : UnityEvent<int>
        {
        }

        // The pages, in order.
        public GameObject[] ChildObjects;

        // The distance between two pages in page widths; 1 puts them side by side.
        public float PageStep = 1;

        [SerializeField] private SelectionPageChangedEvent m_OnSelectionPageChangedEvent = new SelectionPageChangedEvent();

        private int _currentPage;

        public SelectionPageChangedEvent OnSelectionPageChangedEvent
        {
            get { return m_OnSelectionPageChangedEvent; }
            set { m_OnSelectionPageChangedEvent = value; }
        }

        public int CurrentPage
        {
            get { return _currentPage; }
            internal set
            {
                if (value != _currentPage && value >= 0 && value < PageCount)
                {
                    _currentPage = value;
                    m_OnSelectionPageChangedEvent.Invoke(_currentPage);
                }
            }
        }

        private int PageCount
        {
            get { return ChildObjects != null ? ChildObjects.Length : 0; }
        }

        public void NextScreen()
        {
            if (_currentPage < PageCount - 1)
            {
                CurrentPage = _currentPage + 1;
            }
        }

        public void PreviousScreen()
        {
            if (_currentPage > 0)
            {
                CurrentPage = _currentPage - 1;
            }
        }
    }

    [RequireComponent(typeof(ScrollRect))]
    public class HorizontalScrollSnap : ScrollSnapBase
    {
        // Pages shrink with their distance from the centre: full size within scaleStartDist, down to
        // scaleSize at scaleEndDist.
        public bool scaleElements;
        public float scaleStartDist;
        public float scaleEndDist;
        public float scaleSize = 1f;
    }
}
