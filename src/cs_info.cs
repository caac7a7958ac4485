/*
 * Slides a message prefab out from this object, holds it for two seconds, slides it back and
 * destroys it. sendMsg shows a given comment, and sendMsgAuto shows a random localisation key
 * once, half a second after start. bProcessing is set while a message is on screen and cleared
 * only in deletetween at the end of the tween chain.
 */
using UnityEngine;
	
public class cs_info : MonoBehaviour {
	public bool bXAxis = true;	
	public string sPrefab;	

	private GameObject goSpawn;

	private Vector3 vDefaultPos;
	public float fDestPosAbsolute;

	public bool bAutoStart;
	private bool bProcessing;

	private string[] sAutoComment = {
		"oven_local_infotxt0", "oven_local_infotxt1","oven_local_infotxt2","oven_local_infotxt3","oven_local_infotxt4"
	};

	/// <summary>
	/// Shared by all instances, so once any auto-start instance has scheduled its message, no other
	/// instance auto-starts.
	/// </summary>
	public static int iAutoCount = 0;

	void Start(){
		vDefaultPos = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z);		
		
		if( bAutoStart && iAutoCount == 0 && !bProcessing){
			LeanTween.delayedCall(0.5f,sendMsgAuto);
			iAutoCount++;
		}
	}
	public void sendMsgAuto(){
		// Unity's overloaded equality makes this false for a destroyed object, so a delayed call
		// that arrives after destruction does nothing.
		if(this != null){
			bProcessing = true;
			goSpawn = Instantiate(Resources.Load<GameObject>(sPrefab), this.gameObject.transform.position, Quaternion.identity) as GameObject;
			if(goSpawn != null){
				cs_message cs = (cs_message)goSpawn.GetComponent(typeof(cs_message));
				cs.setComment(sAutoComment[Random.Range(0,sAutoComment.Length)]);

				goSpawn.transform.parent = this.gameObject.transform;

				if(bXAxis){
					LeanTween.moveX(goSpawn,fDestPosAbsolute,0.5f).setEase(LeanTweenType.easeOutSine).setOnComplete(hidetweenX);
				}else{
					LeanTween.moveY(goSpawn,fDestPosAbsolute,0.5f).setEase(LeanTweenType.easeOutSine).setOnComplete(hidetweenY);
				}
			}
		}
	}
	public void sendMsg(string sComment){

		// A second call while a message is still in flight is ignored; a null comment keeps the
		// prefab's own text.
		if( !bProcessing ){
			bProcessing = true;
			goSpawn = Instantiate(Resources.Load(sPrefab), this.gameObject.transform.position, Quaternion.identity) as GameObject;
			cs_message cs = (cs_message)goSpawn.GetComponent(typeof(cs_message));	

			if(sComment != null){
				cs.setComment(sComment);			
			}
			goSpawn.transform.parent = this.gameObject.transform;

			if(bXAxis){
				LeanTween.moveX(goSpawn,fDestPosAbsolute,0.5f).setEase(LeanTweenType.easeOutSine).setOnComplete(hidetweenX);
			}else{
				LeanTween.moveY(goSpawn,fDestPosAbsolute,0.5f).setEase(LeanTweenType.easeOutSine).setOnComplete(hidetweenY);
			}		
		}
	}

	void hidetweenX(){
		// Starts after a 2-second delay and returns the message to the position recorded in Start
		// before deletetween removes it.
		LeanTween.moveX(goSpawn,vDefaultPos.x,0.5f).setEase(LeanTweenType.easeInSine).setOnComplete(deletetween).setDelay(2.0f);
	}
	void hidetweenY(){
		LeanTween.moveY(goSpawn,vDefaultPos.y,0.5f).setEase(LeanTweenType.easeInSine).setOnComplete(deletetween).setDelay(2.0f);
	}
	void deletetween(){
		LeanTween.cancel(goSpawn);
		Destroy(goSpawn);		
		bProcessing = false;
	}
}
