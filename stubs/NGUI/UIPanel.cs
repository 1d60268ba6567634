// Stands in for NGUI's UIPanel: keeps its alpha and clipping area; draws nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector4 clipRange;
	public Vector2 clipOffset;
}
