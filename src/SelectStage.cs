/*
 * Stage-select handlers that load other scenes while asking the native side to show an ad, or open
 * achievements and the leaderboard through the native bridge.
 */
using UnityEngine;

public class SelectStage : MonoBehaviour {

	public GameObject goWaiting;

	void unlimitedClick(GameObject g){


		// Unlimited mode uses the last nation index, e.g. five names give 4, saved under "stnm"
		// and flushed before the game scene loads.
		int maxNation = cs_finger_nation.asNationName.Length-1;

		PlayerPrefs.SetInt("stnm",maxNation); 
		PlayerPrefs.Save();


		goWaiting.SetActive(true);


		Application.LoadLevel ("sc_game");

		GameManager.Instance().ToMobileNative("AD","show");

	}

	void achievementClick(GameObject g){
		
			GameManager.Instance().ToMobileNative("achievements","0");
		
	}
	
	void rankClick(GameObject g){
		GameManager.Instance().ToMobileNative("leaderboard","0");
	}
	
	void optionClick(GameObject g){

		Application.LoadLevel ("sc_option");

		GameManager.Instance().ToMobileNative("AD","show");

	}
	
	void storeClick(GameObject g){
		
		Application.LoadLevel ("sc_store");
		
		GameManager.Instance().ToMobileNative("AD","show");
		
	}


}
