/*
 * Persistent singleton component that owns the game's two audio sources, the exit-confirmation
 * overlay and the bridge to the Android activity. Instance() returns an existing GameManager from
 * the scene or creates one, and only on creation copies a score from the save object into the
 * static highScore. Awake restores the saved Music and Effect flags, builds the audio and prefab
 * children, and fetches the activity that ToMobileNative calls into. Replies from native come back
 * through FromNative as pipe-separated strings, and billing replies are handed to the shop
 * component of the current scene.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	
	private AndroidJavaObject curActivity;

	private GameManager()

	{

	}

	static GameManager _instance=null;

	public static GameManager Instance() {

		if( _instance == null)	{

			// An existing GameManager in the scene is preferred, so a new container is only built
			// when the search finds none.
			_instance = FindObjectOfType(typeof(GameManager)) as GameManager;

			if(_instance == null)  {

				GameObject container = new GameObject("GameManager");

				// The container survives LoadLevel, which keeps the audio sources and overlay
				// added in Awake alive across scenes.
				DontDestroyOnLoad(container);

				_instance = container.AddComponent<GameManager>();

				GameObject em_sl = GameObject.Find("em_savestatelevel");

				if(em_sl != null){

					cs_save_state_level csSL = em_sl.GetComponent<cs_save_state_level>();

					// highScore is static, so it can be set here; it is filled only when the
					// container is newly created and the save object exists at that moment.
					highScore = csSL.convertAllMedal2Score();

				}
			
			}

		}



		return _instance;

	}

	public int Music;

	public int Effect;

	public static float highScore;



	public AudioSource BgAudio;



	public AudioSource EffectAudio;

	private GameObject em_exit;

	void Awake()

	{

		getInitValue();
		
		// curActivity must be set before any ToMobileNative call; Start's call is safe because
		// Awake always runs first.
		AndroidJavaClass jclass =new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		
		curActivity = jclass.GetStatic <AndroidJavaObject> ("currentActivity");
		
	}

	void Start(){

		string base64 = "YOUR_BILLING_PUBLIC_KEY";
		Instance().ToMobileNative("key",base64);

	}

	void getInitValue()

	{

		BgAudio=gameObject.AddComponent<AudioSource>();

		BgAudio.loop = true;

		EffectAudio=gameObject.AddComponent<AudioSource>();

		// A missing preference defaults to 1, so sound is on at first launch; any value above 0
		// unmutes.
		Music = PlayerPrefs.GetInt("Music",1);

		if(Music>0)

			BgAudio.mute=false;

		else

			BgAudio.mute=true;
		
		
		Effect = PlayerPrefs.GetInt("Effect",1);

		if (Effect > 0)

			EffectAudio.mute=false;

		else

			EffectAudio.mute=true;

		Bg_sound ("sound/cruades_crop");

		//set exit layer

		em_exit = (GameObject)Instantiate (Resources.Load("Prefabs/em_exit"));

		em_exit.name = "em_exit";

		em_exit.transform.parent = transform;

		em_exit.transform.localScale = Vector3.one;

		em_exit.transform.localPosition = new Vector3(0,0,-1);

		tk2dBtn[] allTKBts = em_exit.GetComponentsInChildren<tk2dBtn>();

		foreach (tk2dBtn tkBt in allTKBts)

		{

			// Points each overlay button's target at this object, which holds the exitNoClick and
			// exitYesClick handlers.
			tkBt.target =gameObject;
			
		}

		// The overlay starts hidden, and Update toggles it.
		em_exit.SetActive(false);



		GameObject emFingerGestures = (GameObject)Instantiate (Resources.Load("Prefabs/FingerGestures"));

		emFingerGestures.name = "FingerGestures";

		emFingerGestures.transform.parent = transform;

		emFingerGestures.transform.localScale = Vector3.one;

		emFingerGestures.transform.localPosition = Vector3.zero;



	}

	void Update()
	{

		// Unity reports the Android back key as Escape, so each press flips the overlay between
		// shown and hidden.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if(em_exit.activeInHierarchy)

			{

				em_exit.SetActive(false);

			}else{

				em_exit.SetActive(true);

			}


		}

		
	}

	public void Bg_sound (string file){

		BgAudio.clip = Resources.Load (file,typeof(AudioClip)) as AudioClip;

		BgAudio.Play ();

	}

	public void Effect_sound (string file){

		// PlayOneShot lets effects overlap without replacing the looping clip on BgAudio.
		EffectAudio.PlayOneShot(Resources.Load (file,typeof(AudioClip)) as AudioClip);


	}

	void exitNoClick(GameObject g){

		em_exit.SetActive(false);

	}

	void exitYesClick(GameObject g){

		Application.Quit ();

	}

	public void ToMobileNative(string Command, string value){
		
			curActivity.Call("ToNative",Command, value);
		
		
	}
		
	/// <summary>
	/// Expects "TAG|payload"; for BILLING the payload is a product id or "error", e.g.
	/// "BILLING|takeoutbread_100hint" credits the shop while "BILLING|error" only reaches the else
	/// branch. The else branch also runs when the shop object is absent.
	/// </summary>
	public void FromNative(string strMsg){

			string[] subStr = strMsg.Split('|');
			
			
			
			if(subStr[0] == "BILLING"){

			GameObject g = GameObject.Find("em_lv_fingergesture");

		

			cs_bt_shop csStore = null;

			if(g!= null){
						

				csStore = g.GetComponent<cs_bt_shop>();

			
			}

			
			if(subStr[1] != "error" && csStore != null){

					
					csStore.succeededHints(subStr[1]);
				}
				
				else{

					StopCoroutine("InAppTimeout");
					
				}

				// The waiting overlay is hidden after success and error alike, so the shop becomes
				// usable again.
				if(csStore != null && csStore.goWaiting != null)
					
					csStore.goWaiting.SetActive(false);

			
			}

			
		}



}
