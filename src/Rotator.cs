/*
 * Spins the object about its z axis at 100 degrees per second, with direction scaling and flipping
 * the spin.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{

	public int direction = 1;

	private float fTime;

	void Update()
	{

		fTime+= Time.deltaTime;

		if(fTime >= 1.0f)

		{
			fTime = 0.0f;

		}
		
		transform.rotation *= Quaternion.Euler(Vector3.forward * Time.deltaTime * -100.0f* direction);
	}
}
