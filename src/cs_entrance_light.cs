/*
 * Flickers a sprite's alpha around its starting value: Awake picks a random swing of 0.05–0.2, so
 * starting alpha 1 with swing 0.1 ranges 0.95–1.05.
 */
using UnityEngine;

public class cs_entrance_light : MonoBehaviour
{
    public tk2dSprite tkSprite;
    Color crDefault;
    float fAlphaRandX;
    float fSpeedalpha = 0.15f;
	
    void Awake()
    {
        crDefault = new Color(tkSprite.color.r, tkSprite.color.g, tkSprite.color.b, tkSprite.color.a);
        fAlphaRandX = Random.Range(0.05f, 0.2f);
    }

	void Update () 
    {
        tkSprite.color = new Color(tkSprite.color.r, tkSprite.color.g, tkSprite.color.b, crDefault.a - fAlphaRandX / 2 + Mathf.PingPong(Time.time * fSpeedalpha, fAlphaRandX));
	}
}
