/*
 * Outside unlimited mode, sets the sibling cs_score's target to GameManager.highScore, truncated
 * to int, and shows it at Start.
 */
using UnityEngine;

public class cs_totalscore : MonoBehaviour {
	private cs_score csScoreTotal;
	
	private int iScoreSum = 0;

	void Awake() {
		csScoreTotal = (cs_score)this.gameObject.GetComponent(typeof(cs_score));
	}

	// Use this for initialization
	void Start () {
		if(!cs_manager.bModeUnlimited) {
			iScoreSum = (int)GameManager.highScore;
			csScoreTotal.iScoreNext = iScoreSum;
			csScoreTotal.refreshNumber();
		}
	}
}
