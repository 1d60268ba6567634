// Stands in for the Melee Weapon Trail effect (a fading ribbon drawn between a weapon's Base and Tip while Emit is on):
// it keeps what the game sets and draws nothing; SetTrail makes the (empty) trail object, named as given.
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
	public bool Emit;
	public float LifeTime;
	public Transform Tip;
	public Transform Base;
	public Material material;
	public GameObject trailObject;

	public void SetTrail(string name)
	{
		trailObject = new GameObject(name);
		trailObject.transform.parent = transform;
	}
}
