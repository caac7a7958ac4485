/*
 * Tracks per-level progress as characters in the shared static string sTxt, each one encoding
 * lock, hint and medal state from enInfoMenu, and stores integers through PlayerPrefs. Readers
 * parse the character at an index, and writers replace that character via setStringAtIndex. The
 * lock, medal and medal-count helpers take and return raw enum values, so a caller can read a
 * character, transform its value and write it back. convertAllMedal2Score instead reads each
 * level's PlayerPrefs key directly and sums weighted points over nations and levels.
 */
using UnityEngine;
using System.Text;

public class cs_save_state_level : MonoBehaviour {

	/// <summary>
	/// Combinations of lock, hint and medal (none, bronze, silver, gold). convertAllMedal2Score
	/// decodes stored PlayerPrefs integers against these values, so renumbering them changes how
	/// existing stored values are read.
	/// </summary>
	public enum enInfoMenu {
		LockOhintXMedalX = -1,
		LockXhintXMedalX =  0,
		LockXhintXMedalB =  1,
		LockXhintXMedalS =  2,
		LockXhintXMedalG =  3,
		
		LockXhintOMedalX =  4,
		LockXhintOMedalB =  5,
		LockXhintOMedalS =  6,
		LockXhintOMedalG =  7,
		LockOhintOMedalX =  8
	};

	public static string sFileName = string.Empty;
	/// <summary>
	/// Static, so every instance shares one progress string; each index method reads or rewrites
	/// one character of it, so the string must be long enough for the index used.
	/// </summary>
	public static string sTxt = string.Empty; 

	public void writeInt(int iVal, string sName) {
		PlayerPrefs.SetInt(sName, iVal);
	}

	/// <summary>
	/// An absent key yields -1, the same sentinel that convertAllMedal2Score treats as an unplayed
	/// level.
	/// </summary>
	public int readInt(string sName) {
		return PlayerPrefs.GetInt (sName, -1);
	}

	public void setStringAtIndex(int iIndex, int iEnInfo) {
		StringBuilder sb = new StringBuilder (sTxt);
		// Only the first character of the value's text is kept, so the values 0 to 8 round-trip
		// through getStringAtIndex; a new string replaces sTxt.
		sb[iIndex] = iEnInfo.ToString()[0];
		sTxt = sb.ToString ();
	}

	public int getStringAtIndex(int iIndex) {
		// int.Parse on a non-digit character throws, so every character read this way must be a
		// digit.
		return int.Parse(sTxt[iIndex].ToString());
	}

	/// <summary>
	/// Reports a hint for the values 4 through 8 and no hint for -1 through 3; any other value
	/// throws NotSupportedException.
	/// </summary>
	public bool isHintAtIndex(int iIndex) {
		int iValue = int.Parse(sTxt[iIndex].ToString());
		switch(iValue) {
		case (int)enInfoMenu.LockOhintXMedalX:  return false;
		case (int)enInfoMenu.LockXhintXMedalX:  return false;
		case (int)enInfoMenu.LockXhintXMedalB:  return false;
		case (int)enInfoMenu.LockXhintXMedalS:  return false;
		case (int)enInfoMenu.LockXhintXMedalG:  return false;
		case (int)enInfoMenu.LockXhintOMedalX:  return true;
		case (int)enInfoMenu.LockXhintOMedalB:  return true;
		case (int)enInfoMenu.LockXhintOMedalS:  return true;
		case (int)enInfoMenu.LockXhintOMedalG:  return true;
		case (int)enInfoMenu.LockOhintOMedalX:  return true;
		default: throw new System.NotSupportedException();
		}
	}

	//잠겨확인한다
	public bool isLockAtIndex(int iValue) {
		// Reports a lock for -1 and 8 and no lock for 0 through 7; unlike isHintAtIndex, it takes
		// the decoded value rather than an index.
		switch(iValue) {
		case (int)enInfoMenu.LockOhintXMedalX:  return true;
		case (int)enInfoMenu.LockXhintXMedalX:  return false;
		case (int)enInfoMenu.LockXhintXMedalB:  return false;
		case (int)enInfoMenu.LockXhintXMedalS:  return false;
		case (int)enInfoMenu.LockXhintXMedalG:  return false;
		case (int)enInfoMenu.LockXhintOMedalX:  return false;
		case (int)enInfoMenu.LockXhintOMedalB:  return false;
		case (int)enInfoMenu.LockXhintOMedalS:  return false;
		case (int)enInfoMenu.LockXhintOMedalG:  return false;
		case (int)enInfoMenu.LockOhintOMedalX:  return true;
		default: throw new System.NotSupportedException();
		}
	}
	
	//메달값이 있는지 본다.
	public bool isMedalAtIndex(int iValue) {
		// True only for the medal-bearing values 1 to 3 and 5 to 7; any other value outside -1 to
		// 8 throws.
		switch(iValue) {
		case (int)enInfoMenu.LockOhintXMedalX:  return false;
		case (int)enInfoMenu.LockXhintXMedalX:  return false;
		case (int)enInfoMenu.LockXhintOMedalX:  return false;
		case (int)enInfoMenu.LockXhintXMedalB:  return true;
		case (int)enInfoMenu.LockXhintOMedalB:  return true;
		case (int)enInfoMenu.LockXhintXMedalS:  return true;
		case (int)enInfoMenu.LockXhintOMedalS:  return true;
		case (int)enInfoMenu.LockXhintXMedalG:  return true;
		case (int)enInfoMenu.LockXhintOMedalG:  return true;
		case (int)enInfoMenu.LockOhintOMedalX:  return false;
		default: throw new System.NotSupportedException();
		}
	}

	//메달값을 증가한다.
	public void setEninfoAddMedal(int iIndex, int iMedal) {
		// Medals only move upward. A medal less than or equal to the current one leaves the
		// character unchanged, while iMedal 0 resets to the no-medal state with the same hint
		// flag. For example, current 1 (bronze, no hint) with iMedal 3 writes 3 (gold); with
		// iMedal 1 nothing changes. iMedal values other than 0 to 3 change nothing.
		int iValue = int.Parse(sTxt[iIndex].ToString());
		switch(iValue) {
		case (int)enInfoMenu.LockXhintXMedalX:
			if (iMedal == 1) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintXMedalB);
			} else if (iMedal == 2) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintXMedalS);
			} else if (iMedal == 3) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintXMedalG);
			} else if (iMedal == 0) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintXMedalX);
			}
			break;
		case (int)enInfoMenu.LockOhintXMedalX:
			// 여기서 이 것으로오면 있을 수 없다.
			// LockAtIndex로 예외됨.
			break;
		case (int)enInfoMenu.LockXhintOMedalX:
			if (iMedal == 1) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintOMedalB);
			} else if (iMedal == 2) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintOMedalS);
			} else if (iMedal == 3) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintOMedalG);
			} else if (iMedal == 0) {
			}
			break;
		case (int)enInfoMenu.LockXhintXMedalB:
			if (iMedal == 1) {
			} else if (iMedal == 2) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintXMedalS);
			} else if (iMedal == 3) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintXMedalG);
			} else if (iMedal == 0) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintXMedalX);
			}
			break;
		case (int)enInfoMenu.LockXhintOMedalB:
			if (iMedal == 1) {
			} else if (iMedal == 2) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintOMedalS);
			} else if (iMedal == 3) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintOMedalG);
			} else if (iMedal == 0) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintOMedalX);
			}
			break;
		case (int)enInfoMenu.LockXhintXMedalS:
			if (iMedal == 1) {
			} else if (iMedal == 2) {
			} else if (iMedal == 3) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintXMedalG);
			} else if (iMedal == 0) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintXMedalX);
			}
			break;
		case (int)enInfoMenu.LockXhintOMedalS:
			if (iMedal == 1) {
			} else if (iMedal == 2) {
			} else if (iMedal == 3) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintOMedalG);
			} else if (iMedal == 0) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintOMedalX);
			}
			break;
		case (int)enInfoMenu.LockXhintXMedalG:
			if (iMedal == 1) {
			} else if (iMedal == 2) {
			} else if (iMedal == 3) {
			} else if (iMedal == 0) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintXMedalX);
			}
			break;
		case (int)enInfoMenu.LockXhintOMedalG:
			if (iMedal == 1) {
			} else if (iMedal == 2) {
			} else if (iMedal == 3) {
			} else if (iMedal == 0) {
				setStringAtIndex(iIndex, (int)enInfoMenu.LockXhintOMedalX);
			}
			break;
		case (int)enInfoMenu.LockOhintOMedalX:
			// 여기서 이 것으로오면 있을 수 없다.
			// LockAtIndex로 예외됨.
			break;
		// Any other digit throws, so a character outside the enum surfaces here rather than being
		// overwritten.
		default: throw new System.NotSupportedException();
		}
	}

	//3개메달인지 확인한다.
	public int getEninfo3Medal(int iValue) {
		// Maps a stored value to its medal count, 0 to 3, whatever the hint flag. Unknown values,
		// including the -1 that PlayerPrefs returns for a missing key, fall through to 0.
		switch(iValue) {
		case (int)enInfoMenu.LockXhintXMedalX:  return 0;
		case (int)enInfoMenu.LockOhintXMedalX:  return 0;
		case (int)enInfoMenu.LockXhintOMedalX:  return 0;
		case (int)enInfoMenu.LockXhintXMedalB:  return 1;
		case (int)enInfoMenu.LockXhintOMedalB:  return 1;
		case (int)enInfoMenu.LockXhintXMedalS:  return 2;
		case (int)enInfoMenu.LockXhintOMedalS:  return 2;
		case (int)enInfoMenu.LockXhintXMedalG:  return 3;
		case (int)enInfoMenu.LockXhintOMedalG:  return 3;
		case (int)enInfoMenu.LockOhintOMedalX:  return 0;  //이건 있음 안됨.
		}
		return 0;
	}

	//열쇠를 끗기
	public int setEninfoAddLock(int iValue) {
		// Locks only hinted states and drops their medal: 4 to 7 all become 8. Unhinted states 0
		// to 3 return -1, while -1, 8 and unknown values come back unchanged. For example, 6
		// (hint, silver) becomes 8.
		switch(iValue) {
		case (int)enInfoMenu.LockXhintXMedalX:  return -1; //이건 있으면 안됨
		case (int)enInfoMenu.LockOhintXMedalX:  return iValue;
		case (int)enInfoMenu.LockXhintOMedalX:  return (int)enInfoMenu.LockOhintOMedalX;
		case (int)enInfoMenu.LockXhintXMedalB:  return -1; //이건 있으면 안됨
		case (int)enInfoMenu.LockXhintOMedalB:  return (int)enInfoMenu.LockOhintOMedalX;
		case (int)enInfoMenu.LockXhintXMedalS:  return -1;
		case (int)enInfoMenu.LockXhintOMedalS:  return (int)enInfoMenu.LockOhintOMedalX;
		case (int)enInfoMenu.LockXhintXMedalG:  return -1;
		case (int)enInfoMenu.LockXhintOMedalG:  return (int)enInfoMenu.LockOhintOMedalX;
		case (int)enInfoMenu.LockOhintOMedalX:  return iValue;  //이건 있으면 안됨
		}
		return iValue;
	}

	//열쇠를 땜
	public int setEninfoUnLock(int iValue) {
		// Reverses locking: -1 becomes 0 and 8 becomes 4, so a medal removed by setEninfoAddLock
		// does not return. All other values pass through unchanged.
		switch(iValue) {
		case (int)enInfoMenu.LockXhintXMedalX:  return iValue; //이건 있으면 안됨
		case (int)enInfoMenu.LockOhintXMedalX:  return (int)enInfoMenu.LockXhintXMedalX;
		case (int)enInfoMenu.LockXhintOMedalX:  return iValue;
		case (int)enInfoMenu.LockXhintXMedalB:  return iValue; //이건 있으면 안됨
		case (int)enInfoMenu.LockXhintOMedalB:  return iValue;
		case (int)enInfoMenu.LockXhintXMedalS:  return iValue;
		case (int)enInfoMenu.LockXhintOMedalS:  return iValue;
		case (int)enInfoMenu.LockXhintXMedalG:  return iValue;
		case (int)enInfoMenu.LockXhintOMedalG:  return iValue;
		case (int)enInfoMenu.LockOhintOMedalX:  return (int)enInfoMenu.LockXhintOMedalX;
		}
		return iValue; //이건 있으면 안됨
	}

	public void setHintCount(int iHcnt) {
		// Read it back with readInt, which gives -1 if the key was never written.
		writeInt(iHcnt,"hint");
	}

	public float convertAllMedal2Score() {
		float fAllMedal = 0.0f;
		// The Length-1 bound skips the last entry of asNationName; each nation's level count comes
		// from aiNationLvCount at the same index.
		for (int i = 0, iVar = cs_finger_nation.asNationName.Length-1 ; i < iVar ; i++) {
			for (int j = 0, jVar = cs_finger_nation.aiNationLvCount[i]; j < jVar ; j++) {
				string formats="s_{0:D2}_{1:D2}";
				// Keys are zero-padded, for example "s_03_07" for nation 3, level 7. A missing key
				// gives -1, and that level scores 0.
				int iSave = PlayerPrefs.GetInt(string.Format(formats, i, j), -1);

				int iMedal = getEninfo3Medal(iSave);
				float fPoint;
				if(iSave != -1) {
					fPoint = calcLevel1toPoint(i, j, iMedal);
				} else {
					fPoint = 0.0f;
				}
				fAllMedal += fPoint;
			}
		}
		return fAllMedal;
	}

	public float calcLevel1toPoint(int iNation, int iLevel, int iStar3) {
		// The divisor is iNation's level count. Example: level 5 of 10, nation 1, gold:
		// (0.5+1+1)*40 = 100.
		float fRatio = (1.0f * iLevel) / cs_finger_nation.aiNationLvCount[iNation];
		float fMedalStar = 0.0f;
		switch(iStar3) {
		case 1:  fMedalStar = 10.0f; break;
		case 2:  fMedalStar = 20.0f; break;
		case 3:  fMedalStar = 40.0f; break;
		default: fMedalStar = 0.0f; break;
		}
		// Adding iNation+1 weights later nations more, while level progress adds less than 1
		// because j starts at 0. For example, nation 0, level 0 of 10 with silver gives (0+0+1)*20
		// = 20; with no medal, fMedalStar is 0 and the level scores nothing.
		float fMedalRatio = (fRatio + iNation+1) * fMedalStar;
		return fMedalRatio;
	}
}
