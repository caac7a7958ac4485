using UnityEngine;

/// <summary>
/// The game's button: a tap on it sends sMessage, with the button's own GameObject, to target.
/// </summary>
public class tk2dBtn : MonoBehaviour {

	public GameObject target;

	public string sMessage;

	void OnTap(TapGesture tgE)
	{
		if(target != null)
			target.SendMessage(sMessage, gameObject);
	}
}
