using UnityEngine;

/// <summary>
/// Carries no behaviour; both callbacks are empty.
/// </summary>
public class cs_hintread : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
