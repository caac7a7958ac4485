/*
 * Shop screen for buying hint packs through the native billing bridge. Tapping one of four buttons
 * whose name matches a product id shows a waiting overlay, starts a 30 s timeout and sends the id
 * to native. A successful reply reaches succeededHints through GameManager.FromNative, which adds
 * the pack's amount to the saved hint total and refreshes the counter; the timeout instead sends a
 * "BILLING|error" reply.
 */
using UnityEngine;
using System.Collections;

public class cs_bt_shop : MonoBehaviour {

	public GameObject goButton4;

	public GameObject goButton5;

	public GameObject goButton6;

	public GameObject goButton7;
	
	GameObject goSelection;

	cs_save_state_level csSaveStateLevel;

	public GameObject goHint;
	
	cs_score csScoreHint;

	public GameObject goWaiting;
	
	/// <summary>
	/// Order must match the Hints amounts in succeededHints, and each buy button's GameObject name
	/// must equal one of these ids.
	/// </summary>
	private string[] PID = new string[] {"takeoutbread_100hint","takeoutbread_320hint","takeoutbread_550hint","takeoutbread_1800hint"};
	
	void Awake(){

		csSaveStateLevel = (cs_save_state_level)base.gameObject.GetComponent(typeof(cs_save_state_level));

		csScoreHint = (cs_score)goHint.GetComponent(typeof(cs_score));

		goWaiting.SetActive(false);

	}

	void Start(){

		csScoreHint.iScoreNext = csSaveStateLevel.readInt("hint");

		csScoreHint.refreshNumber();

	}

	void backClick(GameObject g){
		
		Application.LoadLevel ("sc_selectstage");
		
	}


	void OnTap (TapGesture gesture)
	{

		goSelection = gesture.Selection;

		// Only selections tagged "button" react.
		if (goSelection != null && goSelection.tag == "button") {
						GameManager.Instance().Effect_sound("sound/empty01_00");


						if (goSelection == goButton4)
								buy_button_click (goSelection);

						else if (goSelection ==goButton5)
								buy_button_click (goSelection);

						else if (goSelection == goButton6)
								buy_button_click (goSelection);
			
						else if (goSelection == goButton7)
								buy_button_click (goSelection);

						else {
						}
				}



	}

    public void succeededHints(string sName)
	{

		// Matched to PID by index, e.g. "takeoutbread_320hint" is index 1 and adds 320 to the
		// saved count.
		int[] Hints = new int[4]{100,320,550,1800};
		
		int idx = System.Array.IndexOf(PID,sName);
		
		int tempScore = csSaveStateLevel.readInt("hint");
		
		int sValue = tempScore+Hints[idx];
		
		csScoreHint.iScoreNext = sValue;

		csScoreHint.refreshNumber();

		csSaveStateLevel.writeInt(sValue,"hint");

		// Stops the pending timeout so it does not later report an error after a success.
		StopCoroutine("InAppTimeout");


	
	}

	public void buy_button_click(GameObject obj)
	{
	
		string szName = obj.name;
		
		int idx = System.Array.IndexOf(PID,szName);
		
		goWaiting.SetActive(true);


		// Started by name so it can be stopped by name.
		StartCoroutine("InAppTimeout",30f);


		GameManager.Instance().ToMobileNative("BILLING",PID[idx]);

	}


	/// <summary>
	/// Feeds "BILLING|value" into FromNative after a delay, the same path a native reply takes.
	/// </summary>
	IEnumerator getfakeFromPhone(float delayTime, string value)
	
	{
		
		yield return new WaitForSeconds(delayTime);
		
		GameManager.Instance().FromNative("BILLING|" + value);

		StopCoroutine("InAppTimeout");
		
		
		
	}

	/// <summary>
	/// After delayTime without a stop, reports an error through the same path as a native failure.
	/// </summary>
	IEnumerator InAppTimeout(float delayTime)
	{
		
		yield return new WaitForSeconds(delayTime);
		
		GameManager.Instance().FromNative("BILLING|error");
		
		
		
	}
}
