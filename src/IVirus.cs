/*
 * Base component that stores a virus's board cell, which GameManager compares when it checks for a
 * merge.
 */
using UnityEngine;

public class IVirus : MonoBehaviour 
{
	public Vector2 pos;
}
