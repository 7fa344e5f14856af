/*
 * Claims pointer-down events with an empty handler, so parent objects' handlers don't receive
 * them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlockInteract : MonoBehaviour, IPointerDownHandler {

	public void OnPointerDown (PointerEventData eventData) {}
}
