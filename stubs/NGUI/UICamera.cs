// Stands in for NGUI's UICamera: the UI's event camera. Each frame it finds the collider under the pointer (on the
// layers its camera sees) and turns a press of the pointer's first button into OnPress(true), OnPress(false) and
// OnClick messages to that object.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject current;
		public GameObject pressed;
	}

	static List<UICamera> s_list = new List<UICamera>();
	static MouseOrTouch s_mouse = new MouseOrTouch();

	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static GameObject hoveredObject;

	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera uiCamera in s_list)
			{
				if (uiCamera != null && uiCamera.GetComponent<Camera>() != null)
					return uiCamera.GetComponent<Camera>();
			}
			return Camera.main;
		}
	}

	void OnEnable()
	{
		s_list.Add(this);
	}

	void OnDisable()
	{
		s_list.Remove(this);
	}

	void Update()
	{
		s_list.RemoveAll(c => c == null);
		// The first event camera handles the pointer for all of them.
		if (s_list.Count == 0 || s_list[0] != this)
			return;

		s_mouse.pos = Input.mousePosition;
		hoveredObject = null;
		currentCamera = null;
		// only a press or a release needs the object under the pointer
		bool press = Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0);
		foreach (UICamera uiCamera in s_list)
		{
			Camera cam = uiCamera.GetComponent<Camera>();
			if (cam == null)
				continue;
			if (currentCamera == null)
				currentCamera = cam;
			RaycastHit hit;
			if (press && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, cam.cullingMask))
			{
				currentCamera = cam;
				hoveredObject = hit.collider.gameObject;
				break;
			}
		}
		s_mouse.current = hoveredObject;

		currentTouch = s_mouse;
		if (Input.GetMouseButtonDown(0))
		{
			s_mouse.pressed = hoveredObject;
			Notify(s_mouse.pressed, "OnPress", true);
		}
		if (Input.GetMouseButtonUp(0) && s_mouse.pressed != null)
		{
			GameObject pressed = s_mouse.pressed;
			s_mouse.pressed = null;
			Notify(pressed, "OnPress", false);
			if (pressed == hoveredObject)
				Notify(pressed, "OnClick", null);
		}
		currentTouch = null;
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (go == null || !go.activeInHierarchy)
			return;
		if (arg == null)
			go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}
