/*
 * Only holds a FireParts object reference, assignable in the inspector.
 */
using UnityEngine;

public class CowExplosion : MonoBehaviour
{
	public GameObject FireParts;
}
