// Stand-in for NGUI: UICamera, which turns the mouse into OnPress/OnClick/OnDragStart/OnDrag/OnDragEnd messages to the collider's object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static GameObject hoveredObject;

	const float DragThreshold = 5f;   // pixels the mouse moves while pressed before a drag starts
	GameObject pressed;
	Vector3 pressPos, lastPos;
	bool dragging;

	void Awake() { currentCamera = GetComponent<Camera>(); }

	// The top collider under the mouse, passing over those whose widget is switched off (not drawn).
	static GameObject UnderMouse()
	{
		if (currentCamera == null) return null;
		foreach (RaycastHit hit in Physics.RaycastAll(currentCamera.ScreenPointToRay(Input.mousePosition)))
		{
			UIWidget w = hit.collider.GetComponent<UIWidget>();
			if (w == null || w.enabled) return hit.collider.gameObject;
		}
		return null;
	}

	static void Notify(GameObject go, string message, object arg = null)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(message, arg);
	}

	void Update()
	{
		Vector3 mouse = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			pressed = UnderMouse();
			pressPos = lastPos = mouse;
			dragging = false;
			Notify(pressed, "OnPress", true);
		}
		if (pressed != null && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
		{
			if (!dragging && (new Vector2(mouse.x - pressPos.x, mouse.y - pressPos.y)).magnitude > DragThreshold)
			{
				dragging = true;
				Notify(pressed, "OnDragStart");
			}
			if (dragging && pressed != null && (mouse.x != lastPos.x || mouse.y != lastPos.y))
			{
				Notify(pressed, "OnDrag", new Vector2(mouse.x - lastPos.x, mouse.y - lastPos.y));
				lastPos = mouse;
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			if (pressed != null)
			{
				GameObject under = UnderMouse();
				if (dragging)
				{
					hoveredObject = under;
					Notify(pressed, "OnDragEnd");
				}
				else if (under == pressed) Notify(pressed, "OnClick");
				Notify(pressed, "OnPress", false);
			}
			pressed = null;
			dragging = false;
		}
	}
}
