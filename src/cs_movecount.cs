/*
 * Writes two integers as "a/b" text; refresh(3, 7) shows "3/7".
 */
using UnityEngine;

public class cs_movecount : MonoBehaviour {

	public tk2dTextMesh tktxHintCount;
	
	public void refresh(int imove, int isolve) {
		string formats = "{0}/{1}";
		tktxHintCount.text = string.Format(formats, imove.ToString(), isolve.ToString());
	}
}
