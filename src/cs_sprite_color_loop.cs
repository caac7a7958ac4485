/*
 * Fades a tiled sprite's alpha. begin resets the sprite to its captured color and tweens alpha
 * from 0 to 1 over 10 s through callbackValue, and end cancels that tween. Update_loop and
 * Update_Onetime compute a ping-pong variant and a one-shot variant from Time.time.
 */
using UnityEngine;

public class cs_sprite_color_loop : MonoBehaviour {
	tk2dTiledSprite tkTiledSprite;
	Color crDefault;
	public Color crDest;

	public float fTimeDuring = 10.0f;
	
	bool bAlphaOnly = true;
	bool b1Time = false;
	float fTimerInit = 0.0f;

	void Awake () {
		// Awake overwrites any inspector value of crDest with white at 0.4 alpha.
		crDest = new Color (1.0f, 1.0f, 1.0f, 0.4f);
		tkTiledSprite = this.gameObject.GetComponent<tk2dTiledSprite> ();
		crDefault = new Color (tkTiledSprite.color.r, tkTiledSprite.color.g, tkTiledSprite.color.b, tkTiledSprite.color.a);
	}
	
	void Update_loop () {
		float valuePingPong = Mathf.PingPong( Time.time, fTimeDuring );
		float valueProgress = valuePingPong/fTimeDuring;
		// With bAlphaOnly true, RGB stay at the default and only alpha grows, by up to crDest.a.
		// For example, with a 10 s ping-pong, at 5 s alpha is the default plus 0.2.
		Color crWork = new Color (crDefault.r + ( (bAlphaOnly)? 0.0f : crDest.r*valueProgress),
		                      crDefault.g + ( (bAlphaOnly)? 0.0f : crDest.g*valueProgress),
		                      crDefault.b + ( (bAlphaOnly)? 0.0f : crDest.b*valueProgress),
		                      crDefault.a + crDest.a*valueProgress);
		tkTiledSprite.color = crWork;
	}

	void Update_Onetime () {
		if (!b1Time) {
			// Time.time is absolute, so after 10s from startup the fade is already complete;
			// fTimerInit offsets that.
			float fValueTimer = (Time.time*0.1f)-fTimerInit;
			// Lerp clamps to 0..1, so b1Time is set once the scaled time reaches 1.
			float fValue = Mathf.Lerp (0.0f, 1.0f, fValueTimer);
			Color crWork = new Color (crDefault.r,
			                      	  crDefault.g,
			                      	  crDefault.b,
			                      	  crDefault.a+(fValue-crDefault.a));
			tkTiledSprite.color = crWork;
			if (fValue == 1.0f) {
				b1Time = true;
			}
		}
	}

	public void callbackValue(float val, object hash) {
		// crDefault.a+(val-crDefault.a) reduces to val, so alpha equals the tween value directly.
		tkTiledSprite.color = new Color(crDefault.r, 
		                                crDefault.g, 
		                          		crDefault.b, 
		                          		crDefault.a+(val-crDefault.a));
	}

	public void end () {
		LeanTween.cancel (this.gameObject);
	}

	public void begin () {
		tkTiledSprite.color = crDefault;
		LeanTween.value (this.gameObject, callbackValue, 0.0f, 1.0f, 10.0f);
	}
}
