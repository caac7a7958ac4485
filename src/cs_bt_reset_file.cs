/*
 * Tap-triggered tool that overwrites one saved value on the sibling save component, chosen by the
 * first true flag among the score, coin and two hint options. The remaining flags are not read
 * here.
 */
using UnityEngine;

public class cs_bt_reset_file : MonoBehaviour {

	 cs_save_state_level csSave;

	public bool bToUnlock;
	public bool bToLock;
	public bool bToScore0;
	public bool bToCoin0;
	public bool bToHint99;
	public bool bToHint1;
	public bool bToRetry50;
	public bool bToRetry1;
	public bool bHintAll;
	public bool bUnHintAll;
	public bool bUnFinAll;
	public bool bResetMasterLife;
	public bool bHintPack3;
	public bool bUnHintPack3;

	void Awake () {
	
	}

	void Start(){

		csSave = (cs_save_state_level)gameObject.GetComponent(typeof(cs_save_state_level));

	}

	public GameObject getChildByName (GameObject fromGameObject, string withName)
	{
		
		// Includes the object itself; the first match in the returned order wins, and null is
		// returned when none matches.
		Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform> ();


		foreach (Transform t in ts) {

			if (t.gameObject.name == withName){

				return t.gameObject;
			}
		}

		
		return null;
	}


	void OnTap (TapGesture gesture)
	{

		// The write runs 0.05 s after the tap through LeanTween, while the sound plays at once.
		LeanTween.delayedCall (0.05f, runFunction);
		
		GameManager.Instance().Effect_sound("sound/empty01_00");

	}



	void runFunction(){


		// Flags are tested in order, so with both bToScore0 and bToHint99 set only the score is
		// zeroed.
		if (bToScore0) {



			csSave.writeInt(0,"score");


		} else if (bToCoin0) {

			csSave.writeInt(0,"coin");
	
		} else if (bToHint99) {

			csSave.writeInt(99,"hint");


		} else if (bToHint1) {

			csSave.writeInt(1,"hint");

		} 

	}
}
