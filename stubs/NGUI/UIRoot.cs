// Stands in for NGUI's UIRoot: the top of a UI tree; keeps its scaling settings.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, ConstrainedOnMobiles }

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public bool fitWidth = false;
	public bool fitHeight = true;
}
