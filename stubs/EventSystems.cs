// Stand-in for the Unity engine: UnityEngine.EventSystems (pointer event data, the pointer handler
// interfaces and the UI behaviour bases). Nothing here dispatches input: a test calls a handler itself,
// e.g. handler.OnPointerDown(new PointerEventData(null)).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
    }
}
