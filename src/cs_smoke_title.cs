/*
 * Runs the same rising, fading smoke loop, but anchored at the position captured in Awake, which
 * never moves. Enabling the object schedules run after fDelayStart, and run starts the Update
 * loop. Cycle length, rise height and phase offset are public, so instances can be tuned and
 * staggered. OnDisable hides the sprite and stops the loop until the next enable.
 */
using UnityEngine;

public class cs_smoke_title : MonoBehaviour {
	
	public GameObject goSprite;
	private tk2dSpriteAnimator tkSpriteAnim;
	private tk2dSprite tkSprite;
	private Color crDefault;
	
	private bool bRun = false;
	private bool bStartPosRefresh = false;
	
	private Vector3 vPos = new Vector3 (0.0f, 0.0f, 0.0f);
	private Vector3 vPosDt = new Vector3 (0.0f, 0.0f, 0.0f);
	public float fDelayStart = 0.0f;
	
	private float fTimerBak = 0.0f;
	public float fTimeDt = 0.0f;
	public float fHideTimeByAlpha = 1.2f;
	
	public float fDistHeight = 0.3f;
	public float fTotalLiveTime = 1.5f;
	
	public int iAnimName = 0;
	
	private string[] asAnimName = {"smoke_real01", "smoke_real02", "smoke_real03", "smoke_real04"};
	
	void Awake() {
		tkSpriteAnim = goSprite.GetComponent<tk2dSpriteAnimator> ();
		tkSprite = goSprite.GetComponent<tk2dSprite> ();
		crDefault = new Color (tkSprite.color.r, tkSprite.color.g, tkSprite.color.b, tkSprite.color.a);

		// The fixed anchor for every cycle; moving the object afterwards does not move the smoke.
		vPos = new Vector3 (this.gameObject.transform.position.x,
		                    this.gameObject.transform.position.y,
		                    this.gameObject.transform.position.z);

		vPosDt = new Vector3 (goSprite.transform.position.x - this.gameObject.transform.position.x,
		                      goSprite.transform.position.y - this.gameObject.transform.position.y,
		                      goSprite.transform.position.z - this.gameObject.transform.position.z);
	}
	
	// Use this for initialization
	void Start () {
	}
	
	void OnEnable() {
		// Each enable starts the loop again after OnDisable stopped it. Bound to no object, so
		// OnDisable's cancel does not stop it; run checks goSprite for null.
		LeanTween.delayedCall (fDelayStart, run);
	}
	
	public void run() {
		if (goSprite != null) {
			goSprite.SetActive (true);
			tkSpriteAnim.Play (asAnimName [iAnimName]);
			bRun = true;
		}
	}
	
	void OnDisable() {
		// Cancels tweens bound to this object and the sprite.
		LeanTween.cancel (this.gameObject);
		LeanTween.cancel (goSprite);
		goSprite.SetActive (false);
		bRun = false;
	}
	
	void Update () {
		if (bRun) {
			// The phase repeats every fTotalLiveTime; a drop below the previous frame's phase
			// starts a new cycle and switches the animation.
			float fCurTime = Mathf.Repeat (Time.time + fTimeDt, fTotalLiveTime);

			if (fCurTime < fTimerBak) {
				bStartPosRefresh = true;
			}
			
			if(bStartPosRefresh) {
				iAnimName++;
				if(iAnimName == 4) {
					iAnimName = 0;
				}
				tkSpriteAnim.Play( asAnimName[iAnimName] );
				
				goSprite.transform.position = vPos + vPosDt;
				tkSprite.color = crDefault;
				bStartPosRefresh = false;
			}
			// Normalized progress from 0 to 1. For example, with a 1.5 s life and 0.3 height, at
			// 0.75 s alpha is half the default and the sprite sits 0.15 above its offset.
			float fWvalueSmoke = fCurTime/fTotalLiveTime;
			tkSprite.color = new Color(tkSprite.color.r, tkSprite.color.g, tkSprite.color.b, crDefault.a - fWvalueSmoke*crDefault.a);
			
			goSprite.transform.position = new Vector3 (vPos.x + vPosDt.x,
			                                           vPos.y + vPosDt.y + fWvalueSmoke*fDistHeight,
			                                           vPos.z + vPosDt.z);
			
			fTimerBak = fCurTime;
		}
	}
}
