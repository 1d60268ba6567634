// Stands in for NGUI's UIFont: a blank placeholder for a bitmap font (no art is loaded).
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
