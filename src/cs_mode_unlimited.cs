/*
 * Moves every non-null object in agHide to position (5, 0, 0), skipping empty slots.
 */
using UnityEngine;

public class cs_mode_unlimited : MonoBehaviour {

	public GameObject[] agHide = new GameObject[6];

	public void ChangeToUnlimited() {
		for (int i = 0; i < agHide.Length; i++) {			
			if(agHide[i] != null) {
				agHide[i].transform.position = new Vector3 (5, 0.0f, 0.0f);
			}
		}
	}
}
