// Stands in for NGUI's UIAtlas: a blank placeholder for a sprite atlas (no art is loaded).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
