/*
 * Swaps the title and comment sprites to language-specific variants, chosen from the system
 * language.
 */
using UnityEngine;

public class cs_message : MonoBehaviour {

	public tk2dSprite tkTitle;
	public tk2dSprite tkComment;
	
	public void setTitle(string sTitle) {
		tkTitle.SetSprite (getSpriteLocal(sTitle));
	}
	public void setComment(string sComment) {
		tkComment.SetSprite (getSpriteLocal(sComment));
	}

	/// <summary>
	/// A suffix is added only for Korean or Japanese; for example, "win" becomes "win_kr" on a
	/// Korean system.
	/// </summary>
	private string getSpriteLocal(string sName) {
		if(Application.systemLanguage== SystemLanguage.Korean) {
			return sName + "_kr";
		} else if(Application.systemLanguage== SystemLanguage.Japanese) {
			return sName + "_jp";
		} else {
			return sName;
		}
	}
}
