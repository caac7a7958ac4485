/*
 * Loops a smoke sprite that rises and fades on a repeating 1.5 s cycle. At each new cycle the
 * sprite is moved to an offset from the ice cream object reached through cs_manager. run places
 * the sprite and starts the Update loop. The cycle phase comes from Time.time plus fTimeDt, so
 * several instances can be staggered, and each cycle switches to the next of four animations.
 * begintween starts a LeanTween fade and rise that deactivates the sprite when done. OnDisable
 * cancels tweens and stops the loop.
 */
using UnityEngine;

public class cs_smoke : MonoBehaviour {

	public GameObject goSprite;
	private tk2dSpriteAnimator tkSpriteAnim;
	private tk2dSprite tkSprite;
	private Color crDefault;

	private bool bRun = false;
	private bool bStartPosRefresh = false;

	public GameObject goManager;
	private cs_manager csManager;

	private Vector3 vPos = new Vector3 (0.0f, 0.0f, 0.0f);
	private Vector3 vPosDt = new Vector3 (0.0f, 0.0f, 0.0f);

	private float fTimerBak = 0.0f;
	private float fTimeDt = 0.0f;
	private float fTimehide = 1.2f;

	public float fDistHeight = 0.3f;

	public int iAnimName = 0;

	private string[] asAnimName = {"smoke_real01", "smoke_real02", "smoke_real03", "smoke_real04"};

	void Awake() {
		tkSpriteAnim = goSprite.GetComponent<tk2dSpriteAnimator> ();
		tkSprite = goSprite.GetComponent<tk2dSprite> ();
		crDefault = new Color (tkSprite.color.r, tkSprite.color.g, tkSprite.color.b, tkSprite.color.a);

		// The sprite's offset from this object, captured once so later positions keep the same
		// relative placement.
		vPosDt = new Vector3 (goSprite.transform.position.x - this.gameObject.transform.position.x,
		                      goSprite.transform.position.y - this.gameObject.transform.position.y,
		                      goSprite.transform.position.z - this.gameObject.transform.position.z);
	}

	// Use this for initialization
	void Start () {
		csManager = goManager.GetComponent<cs_manager> ();
	}

	void OnEnable() {
	}

	public void setTimeDt(float fT) {
		fTimeDt = fT;
	}

	public void run() {
		vPos = new Vector3 (this.gameObject.transform.position.x,
		                    this.gameObject.transform.position.y,
		                    this.gameObject.transform.position.z);
		goSprite.transform.position = new Vector3 (vPos.x + vPosDt.x,
		                                           vPos.y + vPosDt.y,
		                                           vPos.z + vPosDt.z);
		goSprite.SetActive (true);
		// iAnimName must stay within 0 to 3 to index the four animation names.
		tkSpriteAnim.Play (asAnimName [iAnimName]);
		bRun = true;
	}

	public void callbackAlpha(float val, object hash) {
		tkSprite.color = new Color (1.0f, 1.0f, 1.0f, val);
		LeanTween.delayedCall (0.1f, begintween);
	}

	public void setActiveFalse() {
		tkSpriteAnim.StopAndResetFrame ();
		goSprite.SetActive (false);
	}

	void OnDisable() {
		LeanTween.cancel (this.gameObject);
		LeanTween.cancel (goSprite);
		goSprite.SetActive (false);
		bRun = false;
	}

	void begintween() {
		float fDefAlpha = 0.353f;
		LeanTween.value (goSprite, callbackAlpha, fDefAlpha, 0.0f, fTimehide).setEase(LeanTweenType.linear);
		
		LeanTween.moveY(goSprite, vPos.y+fDistHeight, fTimehide+0.01f).setEase(LeanTweenType.easeInSine).
			setOnComplete(setActiveFalse);
	}

	void Update () {
		if (bRun) {
			float fLifeTimeMax = 1.5f;
			// Mathf.Repeat gives a phase in [0, 1.5). A drop below the previous frame's phase
			// marks a new cycle; for example, 1.49 followed by 0.01 triggers a refresh.
			float fCurTime = Mathf.Repeat (Time.time + fTimeDt, fLifeTimeMax);
			if (fCurTime < fTimerBak) {
				bStartPosRefresh = true;
			}

			if(bStartPosRefresh) {
				iAnimName++;
				// Cycles through the four names, wrapping from 3 back to 0.
				if(iAnimName == 4) {
					iAnimName = 0;
				}
				tkSpriteAnim.Play( asAnimName[iAnimName] );

				vPos = cs_hint.getIcecreamPosOffset(csManager.goIceCream);
				// Keeps this object's own z, so only x and y follow the ice cream.
				vPos.z = this.gameObject.transform.position.z;
				this.gameObject.transform.position = vPos;
				
				goSprite.transform.position = vPos + vPosDt;
				tkSprite.color = crDefault;
				bStartPosRefresh = false;
			}

			// Alpha falls linearly from the default to 0 and the sprite rises 0.5 units over each
			// cycle. At phase 0.75, alpha is half the default and the rise is 0.25.
			tkSprite.color = new Color(tkSprite.color.r, tkSprite.color.g, tkSprite.color.b, crDefault.a - fCurTime/fLifeTimeMax*crDefault.a);
			goSprite.transform.position = new Vector3 (vPos.x + vPosDt.x,
			                                         	vPos.y + vPosDt.y + fCurTime/fLifeTimeMax*0.5f,
			                                           	vPos.z + vPosDt.z);

			fTimerBak = fCurTime;
		}
	}
}
