using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen stick. deltaVec is the finger's offset from the stick's centre in units of
/// radius, at most 1 long: x sideways, y forward.
/// </summary>
public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {

	public static Vector2 deltaVec;

	public float radius = 100;

	public void OnPointerDown (PointerEventData eventData) {
		OnDrag(eventData);
	}

	public void OnDrag (PointerEventData eventData) {
		Vector2 offset = (eventData.position - new Vector2(transform.position.x, transform.position.y)) / radius;
		deltaVec = offset.magnitude > 1 ? offset.normalized : offset;
	}

	public void OnPointerUp (PointerEventData eventData) {
		deltaVec = Vector2.zero;
	}
}
