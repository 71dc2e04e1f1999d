// Stand-in for the Unity engine: UnityEngine.EventSystems (EventSystem, PointerEventData, pointer handlers).
namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

	public class PointerEventData { }

	/// <summary>Player delivers the pointer events; this holds the settings.</summary>
	public class EventSystem : MonoBehaviour {
		public int pixelDragThreshold = 10;
		public static EventSystem current => Object.FindObjectOfType<EventSystem>();
	}
}
