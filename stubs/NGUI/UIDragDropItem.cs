// Stand-in for NGUI: UIDragDropItem, an object dragged with the pointer (collider off while dragged) and released on a surface.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction { None }

	public Restriction restriction = Restriction.None;
	public bool interactable = true;
	bool dragging;

	protected virtual void OnDragStart()
	{
		if (interactable) OnDragDropStart();
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		Camera cam = UICamera.currentCamera;
		if (!dragging || cam == null) return;
		float k = 2f * cam.orthographicSize / Engine.ScreenHeight;   // world units per screen pixel
		transform.position += new Vector3(delta.x * k, delta.y * k, 0f);
	}

	protected virtual void OnDragEnd()
	{
		if (dragging) OnDragDropRelease(UICamera.hoveredObject);
	}

	protected virtual void OnDragDropStart()
	{
		Collider col = GetComponent<Collider>();
		if (col != null) col.enabled = false;
		dragging = true;
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		Collider col = GetComponent<Collider>();
		if (col != null) col.enabled = true;
		dragging = false;
	}
}
