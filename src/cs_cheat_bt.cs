/*
 * Each digit button is named by its digit and forwards taps to the cheat object. A press on "8"
 * arms input, a press on "9" disarms it after its digit is added, and a buffer longer than 10
 * characters is cleared instead.
 */
using UnityEngine;

public class cs_cheat_bt : MonoBehaviour {


	cs_cheat csCheat;

	void Start () {

		csCheat = GameObject.Find("em_cheat").GetComponent<cs_cheat>();

	}

	void Update () {

	}

	void OnTap(TapGesture tgE){

		if(gameObject.name == "8")
			csCheat.bActive = true;

		if(csCheat.bActive){

			if(csCheat.sPw.Length > 10)
			{
				csCheat.bActive = false;
				csCheat.sPw = string.Empty;
			}
			else
			{

				if(gameObject.name == "9")
					csCheat.bActive = false;

				csCheat.addInput(gameObject.name);
			}
		}
	}
}
