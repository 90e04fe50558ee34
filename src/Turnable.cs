/*
 * Spins its object each frame by the Euler angles in vec, around its local axes.
 */
using UnityEngine;

public class Turnable : MonoBehaviour
{

	public Vector3 vec;
	
	void Update ()
	{
		transform.Rotate(vec);
	}
}
