// Stands in for NGUI's UICamera: the UI's event camera. On a press or release of the pointer's first button it finds
// the collider under the pointer (on the layers its camera sees) and turns the press into OnPress(true), OnPress(false)
// and OnClick messages to that object.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static List<UICamera> s_list = new List<UICamera>();
	// the object the pointer's button went down on
	static GameObject s_pressed;

	public static Camera currentCamera;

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

		GameObject hovered = null;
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
			if (!press)
				break;
			RaycastHit hit;
			if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, cam.cullingMask))
			{
				currentCamera = cam;
				hovered = hit.collider.gameObject;
				break;
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			s_pressed = hovered;
			Notify(s_pressed, "OnPress", true);
		}
		if (Input.GetMouseButtonUp(0) && s_pressed != null)
		{
			GameObject pressed = s_pressed;
			s_pressed = null;
			Notify(pressed, "OnPress", false);
			if (pressed == hovered)
				Notify(pressed, "OnClick", null);
		}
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
