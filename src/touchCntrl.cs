using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The look area: a drag across it turns the player about y by the drag times rotateSpeed.
/// </summary>
public class touchCntrl : MonoBehaviour, IDragHandler {

	public float rotateSpeed = 0.3f;
	public Transform player;

	public void OnDrag (PointerEventData eventData) {
		player.Rotate(0, eventData.delta.x * rotateSpeed, 0);
	}
}
