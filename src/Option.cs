/*
 * Options screen showing on/off sprites for music and sound effects and toggling them. Each toggle
 * updates the GameManager field, mutes or unmutes its audio source at once, and stores the flag in
 * PlayerPrefs under the key GameManager reads at startup.
 */
using UnityEngine;

public class Option : MonoBehaviour {

	public GameObject Music;

	public GameObject effect;

	void Start () {

		//EEffect

		tk2dSprite tksEffect = effect.GetComponent<tk2dSprite>();

		// Only the value 1 shows the "on" sprite, while the toggles treat any value above 0 as on.
		if(GameManager.Instance().Effect == 1 )

			tksEffect.SetSprite("oven_ox_o");

		else

			tksEffect.SetSprite("oven_ox_x");

		tk2dSprite tksMusic = Music.GetComponent<tk2dSprite>();

		if(GameManager.Instance().Music == 1 )
			
			tksMusic.SetSprite("oven_ox_o");

		else
			
			tksMusic.SetSprite("oven_ox_x");
	}

	void backClick(GameObject g){
		
		Application.LoadLevel ("sc_selectstage");
		
	}
	
	void musicClick(GameObject g){

		tk2dSprite tksMusic = Music.GetComponent<tk2dSprite>();

		if(GameManager.Instance().Music > 0){

			GameManager.Instance().Music=0;

			GameManager.Instance().BgAudio.mute=true;

			// Stored under "Music" so getInitValue restores the mute state on the next launch.
			PlayerPrefs.SetInt("Music",0);

			tksMusic.SetSprite("oven_ox_x");

		}

		else{

			GameManager.Instance().Music=1;
			
			GameManager.Instance().BgAudio.mute=false;
			
			PlayerPrefs.SetInt("Music",1);

			tksMusic.SetSprite("oven_ox_o");

		}


	}
	
	void effectClick(GameObject g){

		tk2dSprite tksEffect = effect.GetComponent<tk2dSprite>();

		if (GameManager.Instance().Effect >0 ) {

			GameManager.Instance().Effect=0;

			GameManager.Instance().EffectAudio.mute=true;
		
			PlayerPrefs.SetInt("Effect",0);

			tksEffect.SetSprite("oven_ox_x");

		} else {

			GameManager.Instance().Effect=1;
			
			GameManager.Instance().EffectAudio.mute=false;
			
			PlayerPrefs.SetInt("Effect",1);

			tksEffect.SetSprite("oven_ox_o");

		}

	}

}
