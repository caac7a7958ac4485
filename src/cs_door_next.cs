/*
 * Runs the level-cleared panel, but only when the object is enabled while the static bDoorNext
 * flag is set. It rates the clear as one to three stars and animates the stars in. In normal mode
 * it unlocks the next level in PlayerPrefs, keeps the best star count per level and shifts
 * GameManager.highScore by the difference in points. In unlimited mode it fills a 30-slot star
 * meter that grants a hint when full. A tap inside the cached click box then returns to level
 * select, or asks cs_manager to advance after a short delay and hides this object so the next
 * enable repeats the cycle.
 */
using UnityEngine;

public class cs_door_next : MonoBehaviour
{
    /// <summary>
    /// Gate for OnEnable: only an enable that follows setting this to true runs the clear sequence,
    /// and OnEnable sets it back to false at the end.
    /// </summary>
    public static bool bDoorNext = false;
    public GameObject goSaveStateLevel;
    public GameObject goPanel;
    public GameObject goManager;
    cs_manager csManager;
    public GameObject goBtHint;
    public GameScene gameScene;
    public tk2dTextMesh tktxClearMessage;
    public GameObject[] agStar = new GameObject[3];			// 별 object
    public tk2dSprite[] atkStarBg = new tk2dSprite[3];		// 별 object
    public tk2dSprite[] atkSprite = new tk2dSprite[30];		// Sprite 이미지
    /// <summary>
    /// Resting scale, read from the first star in Awake and used as the tween target for all three
    /// stars.
    /// </summary>
    Vector3 vStarScale;			// 별 표현시 vector
    /// <summary>
    /// Star rating of the current clear, 1 to 3, from calcStar3Count.
    /// </summary>
    int iNewStar;
    public GameObject goTotalScore;		// 전체 점수
    cs_score csScoreTotal;				// 전체 점수에 대한 연산용

    public GameObject goModeUnlimited;
    public GameObject goModeNormal;
    public GameObject goWaiting;
    public GameObject goInfo;

    /// <summary>
    /// highScore as it was before this clear's adjustment, kept for comparison with fTotalScore.
    /// </summary>
    float fOldScoreBak;
    float fTotalScore;

    public Transform trClickMax;
    public Transform trClickMin;
    /// <summary>
    /// The click box corners are copied once in Awake, so moving trClickMax or trClickMin
    /// afterwards does not change the hit area.
    /// </summary>
    Vector3 vClickMax;
    Vector3 vClickMin;
    
    void Awake()
    {
        csManager = (cs_manager)goManager.GetComponent(typeof(cs_manager));
        vStarScale = new Vector3(agStar[0].transform.localScale.x, agStar[0].transform.localScale.y, agStar[0].transform.localScale.z);
        csScoreTotal = (cs_score)goTotalScore.GetComponent(typeof(cs_score));
        vClickMax = new Vector3(trClickMax.position.x, trClickMax.position.y, trClickMax.position.z);
        vClickMin = new Vector3(trClickMin.position.x, trClickMin.position.y, trClickMin.position.z);
        // In unlimited mode every star and its background switch to the unlimited sprites once, at
        // wake time.
        if (cs_manager.bModeUnlimited)
        {
            for (int i = 0; i < agStar.Length; i++)
            {
                tk2dSprite tkSprite = (tk2dSprite)agStar[i].GetComponent(typeof(tk2dSprite));
                tkSprite.SetSprite("oven_star_unlimited");
                atkStarBg[i].SetSprite("oven_star_unlimited_bg");
            }
        }
	}

    void OnEnable()
    {
        if (bDoorNext)
        {
            goPanel.SetActive(true);
            if (cs_manager.bModeUnlimited)
            {
                goModeUnlimited.SetActive(true);
                goModeNormal.SetActive(false);
            }
            else
            {
                goModeUnlimited.SetActive(false);
                goModeNormal.SetActive(true);
            }
            // Stars start hidden and at 1.5 times their resting scale, so the delayed tweens from
            // onStars pop each one in and shrink it back.
            for (int i = 0; i < agStar.Length; i++)
            {
                agStar[i].SetActive(false);
                agStar[i].transform.localScale = new Vector3(vStarScale.x * 1.5f, vStarScale.y * 1.5f, vStarScale.z * 1.5f);
            }

            if (!cs_manager.bModeUnlimited)
            {
                // On the nation's final level (index count - 1) the message names the nation;
                // otherwise it shows the 1-based level, e.g. level index 4 reads "Level 5".
                if (cs_finger_nation.aiNationLvCount[cs_manager.iCurStageid] - 1 == cs_manager.iCurLevelid)
                {
                    string sName = cs_finger_nation.asNationName[cs_manager.iCurStageid];
                    tktxClearMessage.text = sName + "'s Levels";
                }
                else
                {
                    tktxClearMessage.text = "Level " + (cs_manager.iCurLevelid + 1).ToString();
                }
                
            }
            else
            {
                tktxClearMessage.text = "Cleared " + (cs_manager.iCountUnlimitedLevel + 1).ToString();
            }
            cs_save_state_level csSaveState = (cs_save_state_level)goSaveStateLevel.GetComponent(typeof(cs_save_state_level));
            iNewStar = calcStar3Count(cs_manager.iSolveCount, cs_manager.iMoveCount);
            onStars(iNewStar);
            GameManager.Instance().Effect_sound("sound/next00_00");

            if (cs_manager.bModeUnlimited)
            {
                bool bIncreaseMaxBt = false;
                // Stars add up across levels, but the meter lights at most 30 slots. Example: 28
                // stored plus 3 new gives 31, so all 30 slots are lit, a hint is granted and 1 is
                // carried over after the subtraction below.
                cs_manager.iCountUnlimitedStar += iNewStar;
                int iCntStar = cs_manager.iCountUnlimitedStar;
                if (cs_manager.iCountUnlimitedStar >= 30)
                {
                    iCntStar = 30;
                    bIncreaseMaxBt = true;
                }
                for (int i = 0; i < 30; i++)
                {
                    if (i < iCntStar)
                    {
                        atkSprite[i].SetSprite("oven_star_unlimited");
                    }
                    else
                    {
                        atkSprite[i].SetSprite("oven_star_unlimited_off");
                    }
                }
                if (bIncreaseMaxBt)
                {
                    cs_manager.iCountUnlimitedStar -= 30;
                    gameScene.saveHint1Up();
                    bIncreaseMaxBt = false;
                    cs_info csInfo = (cs_info)goInfo.GetComponent(typeof(cs_info));
                    csInfo.sendMsg("oven_local_infotxt_chargedhint");
                }
                cs_manager.iCountUnlimitedLevel++;
            }

            if (!cs_manager.bModeUnlimited)
            {
                // Per-level key with at least two digits per part, e.g. stage 3, level 7 gives
                // "s_03_07"; a missing key reads as -1.
                string sFormat = "s_{0:D2}_{1:D2}";
                // The next level is unlocked only if it exists in this nation and has no saved
                // entry yet, so an existing record is never overwritten.
                if (cs_manager.iCurLevelid + 1 < cs_finger_nation.aiNationLvCount[cs_manager.iCurStageid])
                {
                    int iUnLockStage = cs_manager.iCurLevelid + 1;
                    int iCheckLevel = PlayerPrefs.GetInt(string.Format(sFormat, cs_manager.iCurStageid, iUnLockStage), -1);
                    if (iCheckLevel == -1)
                    {
                        iCheckLevel = csSaveState.setEninfoUnLock(iCheckLevel);
                        PlayerPrefs.SetInt(string.Format(sFormat, cs_manager.iCurStageid, iUnLockStage), iCheckLevel);
                        PlayerPrefs.Save();
                    }
                }

                // The stored value for this level goes through getEninfo3Medal to give the
                // previous best star count.
                int iInfo = PlayerPrefs.GetInt(string.Format(sFormat, cs_manager.iCurStageid, cs_manager.iCurLevelid), -1);		// 별개수저장 세이브
                int i3Medal = csSaveState.getEninfo3Medal(iInfo);
                // Only an improvement is saved. The total changes by the points for the new rating
                // minus those for the old, so replaying a level does not add its points twice.
                if (iNewStar > i3Medal)
                {
                    PlayerPrefs.SetInt(string.Format(sFormat, cs_manager.iCurStageid, cs_manager.iCurLevelid), iNewStar);

                    float fScoreOld = csSaveState.calcLevel1toPoint(cs_manager.iCurStageid, cs_manager.iCurLevelid, i3Medal);
                    float fScoreNew = csSaveState.calcLevel1toPoint(cs_manager.iCurStageid, cs_manager.iCurLevelid, iNewStar);
                    fTotalScore = GameManager.highScore;
                    fOldScoreBak = GameManager.highScore;
                    fTotalScore = fTotalScore + fScoreNew - fScoreOld;
                    GameManager.highScore = fTotalScore;
                    csScoreTotal.iScoreNext = (int)fTotalScore;
                    csScoreTotal.increaseNumber();
                }

                // Achievements and score reporting run only when the previous best decoded to
                // zero.
                if (i3Medal == 0)
                {
                    // Clearing stage 0, level 0 sends achievement "0"; finishing a nation's last
                    // level sends that nation's index plus one through runAchieveNation.
                    if (cs_manager.iCurLevelid == 0 && cs_manager.iCurStageid == 0)
                    {
                        GameManager.Instance().ToMobileNative("achieve", "0");
                    }
                    if (cs_manager.iCurLevelid + 1 == cs_finger_nation.aiNationLvCount[cs_manager.iCurStageid])
                    {
                        runAchieveNation();
                    }

                    if (fTotalScore > fOldScoreBak)
                    {
                        GameManager.Instance().ToMobileNative("score", ((int)fTotalScore).ToString());
                    }
                }
            }

            // Reset so that a later enable does nothing unless the flag is set again.
            bDoorNext = false;
        }
    }

    void runAchieveNation()
    {
        int iNationNameIndex = cs_manager.iCurStageid;
        GameManager.Instance().ToMobileNative("achieve", (iNationNameIndex + 1).ToString());
    }

    void OnFingerDown(FingerDownEvent fdE)
    {
        Vector3 vRayOnClickPos = GetWorldPos(fdE.Position);
        // In normal mode, finishing the nation's last level loads level select at once; otherwise
        // a sound plays and gotoNextStageAndLevel runs 0.25 s later. Unlimited mode shows
        // goWaiting and waits 0.5 s.
        if (inVectorWhenClickZAxis(vRayOnClickPos, vClickMin, vClickMax))
        {
            if (!cs_manager.bModeUnlimited)
            {
                if (cs_manager.iCurLevelid >= cs_finger_nation.aiNationLvCount[cs_manager.iCurStageid] - 1)
                    Application.LoadLevel("sc_selectlevel");
                else
                {
                    GameManager.Instance().Effect_sound("sound/empty01_00");
                    LeanTween.delayedCall(0.25f, gotoNextStageAndLevel);
                }
            }
            else
            {
                goWaiting.SetActive(true);
                LeanTween.delayedCall(0.5f, gotoNextStageAndLevel);
            }
        }
    }

    void gotoNextStageAndLevel()
    {
        csManager.gotoNextStageAndLevel();
        // Deactivating here means the next clear's activation fires OnEnable again.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The stars appear 0.1 s, 0.2 s and 0.3 s after the call, one per point of the rating; a count
    /// of zero schedules nothing.
    /// </summary>
    void onStars(int iCnt)
    {
        if (iCnt != 0)
        {
            if(iCnt > 0)
                LeanTween.delayedCall(0.1f, onStar0);
            if (iCnt > 1)
                LeanTween.delayedCall(0.2f, onStar1);
            if (iCnt > 2)
                LeanTween.delayedCall(0.3f, onStar2);
        }
    }
    void runtween(GameObject go)
    {
        LeanTween.scale(go, vStarScale, 0.5f).setEase(LeanTweenType.easeOutElastic);
    }

    void onStar0()
    {
        agStar[0].SetActive(true);
        runtween(agStar[0]);
    }

    void onStar1()
    {
        agStar[1].SetActive(true);
        runtween(agStar[1]);
    }

    void onStar2()
    {
        agStar[2].SetActive(true);
        runtween(agStar[2]);
    }

    /// <summary>
    /// A move count at or below the solve count gives 3 stars. One extra move, or extra moves up to
    /// a third of the solve count, give 2. More than that gives 1. Example: solve 10, moves 13
    /// gives 3 extra against (int)3.3 = 3, so 2 stars; solve 9, moves 12 gives 3 extra against
    /// (int)2.97 = 2, so 1 star.
    /// </summary>
    int calcStar3Count(int iSolveCount, int iMoveCount)
    {
        int star = 0;
        int i2Att = iMoveCount - iSolveCount;
        int i3Att = (int)(iSolveCount * 0.33f);
        if (0 >= i2Att)
            star = 3;
        else if (1 == i2Att || i3Att >= i2Att)
            star = 2;
        else
            star = 1;
        return star;
    }
    /// <summary>
    /// Casts a ray from the main camera through the screen point and returns where it crosses the z
    /// = 0 plane; mag is the distance along the ray at which z reaches zero.
    /// </summary>
    public static Vector3 GetWorldPos(Vector2 screenPos)
    {
        var ray = Camera.main.ScreenPointToRay(screenPos);
        var mag = -ray.origin.z / ray.direction.z;
        return ray.GetPoint(mag);
    }

    /// <summary>
    /// Compares only x and y against the box, with strict bounds, so a point exactly on an edge
    /// counts as outside; z is ignored.
    /// </summary>
    public bool inVectorWhenClickZAxis(Vector3 vRay, Vector3 vDestMin, Vector3 vDestMax)
    {
        if (vRay.x > vDestMin.x && vRay.y > vDestMin.y && vRay.x < vDestMax.x && vRay.y < vDestMax.y)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
