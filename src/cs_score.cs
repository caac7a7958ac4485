/*
 * Displays an integer score on a text mesh, animates it and keeps the "score" PlayerPrefs key in
 * step. Awake seeds the key when it is missing, and Start renders iScore. increaseNumber and
 * decreaseNumber step iScore one unit toward iScoreNext on each delayed call and save once they
 * arrive; refreshNumber jumps straight to iScoreNext. bMode0000 pads the value to seven digits,
 * and bZeroPlus shows "+" for zero or negative scores.
 */
using UnityEngine;

public class cs_score : MonoBehaviour {

	public int iScore;
	
	public int iScoreNext;
	
	public bool bMode0000 = false;
	public bool bZeroPlus = false;

	public tk2dTextMesh tktxComment;
	
	public bool bInit = false;
	public int iInit;

	void Awake() {
		createFirstFile();
	}
	
	// Use this for initialization
	void Start () {
		if (tktxComment != null) {
			if( bMode0000 ) {
				if(bZeroPlus) {
					if(iScore <= 0) {
						tktxComment.text = "+";
					} else {
						tktxComment.text = formatedNumber0000( iScore );
					}
				} else {
					tktxComment.text = formatedNumber0000( iScore );
				}
			} else {
				if(bZeroPlus) {
					if(iScore <= 0) {
						tktxComment.text = "+";
					} else {
						tktxComment.text = iScore.ToString();
					}
				} else {
					tktxComment.text = iScore.ToString();
				}
			}
			tktxComment.Commit();
		}
	}

	string formatedNumber0000(int iNumber)
	{
		// Pads to seven digits: 42 becomes "0000042".
		return string.Format("{0:0000000}", iNumber );
	}

	public void increaseNumber() {
		if(tktxComment != null) {
			if(iScoreNext > iScore) {
				iScore++;
				// Unlike decreaseNumber, this path ignores bZeroPlus.
				if( bMode0000 ) {
					tktxComment.text = formatedNumber0000( iScore );
				} else {
					tktxComment.text = iScore.ToString();
				}
				tktxComment.Commit();
				// Reschedules itself on this object every 0.005 s until iScore reaches iScoreNext,
				// so going from 0 to 100 takes 100 calls. Only the final value is written to
				// PlayerPrefs.
				LeanTween.delayedCall(this.gameObject, 0.005f, increaseNumber);
			} else {
				PlayerPrefs.SetInt("score", iScore);
			}
		}
	}

	public void decreaseNumber() {
		if(tktxComment != null) {
			if(iScoreNext < iScore) {
				iScore--;
				if( bMode0000 ) {
					if(bZeroPlus) {
						if(iScore <= 0) {
							tktxComment.text = "+";
						} else {
							tktxComment.text = formatedNumber0000( iScore );
						}
					} else {
						tktxComment.text = formatedNumber0000( iScore );
					}
				} else {
					if(bZeroPlus) {
						if(iScore <= 0) {
							tktxComment.text = "+";
						} else {
							tktxComment.text = iScore.ToString();
						}
					} else {
						tktxComment.text = iScore.ToString();
					}
				}
				tktxComment.Commit();
				LeanTween.delayedCall(this.gameObject, 0.005f, decreaseNumber);
			} else {
				PlayerPrefs.SetInt("score", iScore);
			}
		}
	}

	public void refreshNumber() {
		if(tktxComment != null) {
			if( bMode0000 ) {
				if(bZeroPlus) {
					// With bZeroPlus set and iScore at 0 or below, only "+" is assigned; iScore
					// keeps its value, iScoreNext is not applied and Commit is not called.
					if(iScore <= 0) {
						tktxComment.text = "+";
					} else {
						iScore = iScoreNext;
						tktxComment.text = formatedNumber0000( iScoreNext );
						tktxComment.Commit();
					}
				} else {
					iScore = iScoreNext;
					tktxComment.text = formatedNumber0000( iScoreNext );
					tktxComment.Commit();
				}
			} else {
				if(bZeroPlus) {
					if(iScore <= 0) {
						tktxComment.text = "+";
					} else {
						iScore = iScoreNext;
						tktxComment.text = iScoreNext.ToString();
						tktxComment.Commit();
					}
				} else {
					iScore = iScoreNext;
					tktxComment.text = iScoreNext.ToString();
					tktxComment.Commit();
				}
			}
		}
	}
	
	void createFirstFile() {
		int iReadValue = PlayerPrefs.GetInt("score", -1);
		// Runs only when the key is missing. With bInit, both the key and iScore take iInit;
		// otherwise the existing iScore is stored. An existing key is neither changed nor loaded
		// into iScore.
		if (iReadValue == -1) {
			if(bInit) {
				PlayerPrefs.SetInt("score", iInit);
				iScore = iInit;
			} else {
				PlayerPrefs.SetInt("score", iScore);
			}
		}
	}
}
