/*
 * Makes an object breathe by oscillating each axis of its local scale around its starting scale.
 * Each axis gets a random amplitude between 0.02 and 0.04.
 */
using UnityEngine;

public class cs_titlelooping : MonoBehaviour {
	
	private Vector3 	vDefaultScale;

	private float fScaleRandX;
	private float fScaleRandY;
	private float fScaleRandZ;
	
	private float fSpeedScaleX = 0.1f;
	private float fSpeedScaleY = 0.1f;
	private float fSpeedScaleZ = 0.1f;

	void Start() {
		vDefaultScale = new Vector3 (this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
		fScaleRandX = Random.Range (0.02f, 0.04f);
		fScaleRandY= Random.Range (0.02f, 0.04f);
		fScaleRandZ = Random.Range (0.02f, 0.04f);
	}
	
	void Update() {
		// PingPong runs from 0 up to the amplitude and back, shifted down by half, so the scale
		// swings ±amplitude/2. At speed 0.1, one half-swing of 0.03 takes 0.3 s.
		this.gameObject.transform.localScale = new Vector3(vDefaultScale.x - fScaleRandX/2.0f + Mathf.PingPong(Time.time*fSpeedScaleX, fScaleRandX),
		                                         		   vDefaultScale.y - fScaleRandY/2.0f + Mathf.PingPong(Time.time*fSpeedScaleY, fScaleRandY),
		                                              	   vDefaultScale.z - fScaleRandZ/2.0f + Mathf.PingPong(Time.time*fSpeedScaleZ, fScaleRandZ));
	}
}
