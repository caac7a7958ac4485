/*
 * Grows its object by 10% in x and y over 0.05 s when a finger hovers in and shrinks it back on
 * exit; nothing happens while bEnabled is false.
 */
using UnityEngine;

public class cs_bt_hover : MonoBehaviour {

	private Vector3 vButtonScale;

	private Vector3 vButtonDest;
	

	public bool bEnabled = true;
	
	
	void Awake()

	{

		// The scale captured here is the rest size; later changes to localScale are not picked up.
		vButtonScale = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);

		vButtonDest = new Vector3(vButtonScale.x * 1.1f, vButtonScale.y *1.1f, vButtonScale.z);

	}

	void OnFingerHover(FingerHoverEvent e)

	{

		if(bEnabled){

			if(e.Phase == FingerHoverPhase.Enter)

			{
				LeanTween.scale(gameObject, vButtonDest, 0.05f).setEase(LeanTweenType.linear);
			}



			else if(e.Phase == FingerHoverPhase.Exit)

			{
				LeanTween.scale(gameObject, vButtonScale, 0.05f).setEase(LeanTweenType.linear);


			}

		}

	}
}
