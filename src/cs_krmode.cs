using UnityEngine;

/// <summary>
/// Hides this object on start unless the system language is Korean.
/// </summary>
public class cs_krmode : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(Application.systemLanguage != SystemLanguage.Korean){
			this.gameObject.SetActive(false);
		}
	}
}
