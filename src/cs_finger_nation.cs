/*
 * Drives the nation selection screen as a two-slot carousel. trSlot0 shows the current page, and
 * trSlot1 sits beside it holding the neighbouring nation. Dragging moves both slots with the
 * finger. On release, a move past a quarter of the trMax–trMin width tweens a full swap, and a
 * shorter one springs both back; taps on the side areas start the same swap. Every scroll tween
 * ends in scrollFinished, which snaps the slots home and steps iLevelPage after a swap. A tap on
 * the centre button stores the page under "stnm" and loads the level scene.
 */
using UnityEngine;
using System.Collections;

public class cs_finger_nation : MonoBehaviour
{
    public string sStageFileName = "sc_selectlevel";
    public Transform trSlot0;
    public Transform trSlot1;
    Vector3 vButtonScale;
    Vector3 vButtonDest;
    public tk2dSprite tkButton;
    public Transform trMax;
    public Transform trMin;
    public tk2dSprite tkNation0;
    public tk2dSprite tkNation1;
    public tk2dTextMesh tkNationName0;
    public tk2dTextMesh tkNationName1;
    public tk2dSprite tkNationLand0;
    public GameObject goArrowLeft;		// 화살표
    public GameObject goArrowRight;		// 화살표
    /// <summary>
    /// asNation, asNationLand, asNationName and aiNationLvCount are parallel arrays indexed by
    /// page, 15 entries each, so they must stay aligned. The last entry cannot be entered: OnTap
    /// blocks the centre button there, and Start moves a saved last page back to 0.
    /// </summary>
    string[] asNation = new string[] { "oven_nation_usa",		//00
                                        "oven_nation_belgium",	//01
                                        "oven_nation_germany",	//02
                                        "oven_nation_italy",	//03
                                        "oven_nation_france",	//04
                                        "oven_nation_brazil",	//05
                                        "oven_nation_china",	//06 
                                        "oven_nation_uae",		//07
                                        "oven_nation_japan",	//08
                                        "oven_nation_india",	//09
                                        "oven_nation_korea",	//10
                                        "oven_nation_uk",		//11
                                        "oven_nation_indonesia",//12
                                        "oven_nation_turkey",	//13
                                        "oven_nation_comingsoon"};	//14
    string[] asNationLand = new string[] { "oven_nation_land_usa",      //00
                                        "oven_nation_land_belgium",     //01
                                        "oven_nation_land_germany",     //02
                                        "oven_nation_land_italy",       //03
                                        "oven_nation_land_france",      //04
                                        "oven_nation_land_brazil",      //05
                                        "oven_nation_land_china",       //06 
                                        "oven_nation_land_uae",         //07
                                        "oven_nation_land_japan",       //08
                                        "oven_nation_land_india",       //09
                                        "oven_nation_land_korea",       //10
                                        "oven_nation_land_uk",          //11
                                        "oven_nation_land_indonesia",   //12
                                        "oven_nation_land_turkey",      //13
                                        "oven_nation_land_comingsoon" };    //14
    float fTimeScroll = 0.1f;
    /// <summary>
    /// Static so that cs_door_next can name the nation when its final level is cleared.
    /// </summary>
    public static string[] asNationName = new string[] { "USA",     //00
                                        "Belgium",					//01
                                        "Germany",					//02
                                        "Italy",					//03
                                        "France",					//04
                                        "Brazil",					//05
                                        "China",					//06 
                                        "UAE",						//07
                                        "Japan",					//08
                                        "India",					//09
                                        "Korea",					//10
                                        "UK",						//11
                                        "Indonesia",				//12
                                        "Turkey",					//13
                                        "ComingSoon"};				//14
    /// <summary>
    /// Levels per nation; cs_door_next uses this to detect a nation's final level and to bound
    /// unlocking.
    /// </summary>
    public static int[] aiNationLvCount = new int[] { 384,    //00
                                        384,					//01
                                        384,					//02
                                        384,					//03
                                        384,					//04
                                        384,					//05
                                        384,    				//06 
                                        384,					//07
                                        384,					//08
                                        384,					//09
                                        384,					//10
                                        384,					//11
                                        216,					//12
                                        216,					//13
                                        384};					//14
    //최초일때만 
    public static bool bFirstStart = true;

    Vector3 vSlot0;
    Vector3 vSlot1;

    float fPosXFingerStart;
    /// <summary>
    /// True while a completed swipe or arrow tap is animating toward the neighbour page;
    /// scrollFinished changes the page only when it is set.
    /// </summary>
    bool bMoved;
    /// <summary>
    /// Signed drag distance in world x. scrollFinished uses its sign: positive steps back a page,
    /// anything else steps forward. Arrow taps set it to ±1 only for the sign.
    /// </summary>
    float fMoveDistX;
    [HideInInspector]
    public int iLevelPage;		// 스테이지
    int iLevelPageCount;		// 스테이지카운팅
    /// <summary>
    /// Swipe threshold, a quarter of the trMax–trMin width; e.g. a 4-unit span needs a drag longer
    /// than 1 unit.
    /// </summary>
    float fGridScroll;		// 스르륵 간격.
    public Transform trClickMax;
    public Transform trClickMin;
    public Transform trClickMaxleft;
    public Transform trClickMinleft;
    public Transform trClickMaxright;
    public Transform trClickMinright;
    Vector3 vClickMax;
    Vector3 vClickMin;
    Vector3 vClickMaxleft;
    Vector3 vClickMinleft;
    Vector3 vClickMaxright;
    Vector3 vClickMinright;
    /// <summary>
    /// Options shared by every scroll tween: linear ease, with scrollFinished on this object as the
    /// completion callback.
    /// </summary>
    Hashtable twOptionScroll;

    /// <summary>
    /// Width of the screen in world units at z = 0, measured in Start; drag distance is clamped to
    /// it.
    /// </summary>
    float fMaxX;

    public GameObject goWaiting;
    public GameObject goIndicator;
    cs_indicator csIndicator;

    void Awake()
    {
        vSlot0 = new Vector3(trSlot0.position.x, trSlot0.position.y, trSlot0.position.z);
        vSlot1 = new Vector3(trSlot1.position.x, trSlot1.position.y, trSlot1.position.z);
        vButtonScale = new Vector3(tkButton.transform.localScale.x, tkButton.gameObject.transform.localScale.y, tkButton.gameObject.transform.localScale.z);
        // The hover target is 10% larger in x and y, with z unchanged.
        vButtonDest = new Vector3(vButtonScale.x * 1.1f, vButtonScale.y * 1.1f, vButtonScale.z);
        fGridScroll = (trMax.position.x - trMin.position.x) * 0.25f;
        vClickMax = new Vector3(trClickMax.position.x, trClickMax.position.y, trClickMax.position.z);
        vClickMin = new Vector3(trClickMin.position.x, trClickMin.position.y, trClickMin.position.z);
        vClickMaxleft = new Vector3(trClickMaxleft.position.x, trClickMaxleft.position.y, trClickMaxleft.position.z);
        vClickMinleft = new Vector3(trClickMinleft.position.x, trClickMinleft.position.y, trClickMinleft.position.z);
        vClickMaxright = new Vector3(trClickMaxright.position.x, trClickMaxright.position.y, trClickMaxright.position.z);
        vClickMinright = new Vector3(trClickMinright.position.x, trClickMinright.position.y, trClickMinright.position.z);
        twOptionScroll = new Hashtable();
        twOptionScroll.Add("ease", LeanTweenType.linear);
        twOptionScroll.Add("onComplete", "scrollFinished");
        twOptionScroll.Add("onCompleteTarget", gameObject);
        goWaiting.SetActive(false);
        csIndicator = goIndicator.GetComponent<cs_indicator>();
        // The indicator is sized to the number of nations, including the last entry.
        csIndicator.setIndicatorCount(asNationName.Length);
        GameManager.Instance().ToMobileNative("AD", "hide");
    }

    void Start()
    {
        // Both points lie on the bottom pixel row and project onto z = 0, so the difference in
        // their x values is the visible width.
        Vector3 vLeftPos = GetWorldPos(new Vector2(0, 0));
        Vector3 vRightPos = GetWorldPos(new Vector2(Screen.width - 1, 0));
        fMaxX = Mathf.Abs(vRightPos.x - vLeftPos.x);

        if (bFirstStart)
        {
            iLevelPage = PlayerPrefs.GetInt("stnmsv");
            bFirstStart = false;
        }
        else
        {
            iLevelPage = PlayerPrefs.GetInt("stnm");	//저장된 스테이지 번호
        }

        // A saved last page falls back to the first nation, because the last page cannot be
        // entered.
        if (iLevelPage == asNation.Length-1) {
        	iLevelPage = 0;
		}

        iLevelPageCount = asNation.Length;			//스테이지 갯수.
        tkNation0.SetSprite(asNation[iLevelPage]);
        tkNationLand0.SetSprite(asNationLand[iLevelPage]);
        tkNationName0.text = asNationName[iLevelPage];
        csIndicator.updateIndicator(iLevelPage);
        updateIndicatorRL(iLevelPage);
    }

    void OnFingerHover(FingerHoverEvent e)
    {
        if (e.Phase == FingerHoverPhase.Enter)
        {
            LeanTween.scale(tkButton.gameObject, vButtonDest, 0.05f).setEase(LeanTweenType.linear);
        }
        else if (e.Phase == FingerHoverPhase.Exit)
        {
            LeanTween.scale(tkButton.gameObject, vButtonScale, 0.05f).setEase(LeanTweenType.linear);
        }
    }

    void OnTap(TapGesture tgE)
    {
        Vector3 vRayOnClickPos = GetWorldPos(tgE.Position);
        // The three checks are independent. The centre button works on every page except the last,
        // and runFunction, which loads the scene, runs 0.05 s after the tap.
        if (inVectorWhenClickZAxis(vRayOnClickPos, vClickMin, vClickMax)
            && iLevelPage + 1 != asNationName.Length)
        {
            LeanTween.delayedCall(0.05f, runFunction);
            GameManager.Instance().Effect_sound("sound/empty01_00");
            GameManager.Instance().ToMobileNative("AD", "show");
        }

        // The right side area puts the next nation in slot1 to the right and slides both slots
        // left over twice the snap time; fMoveDistX = -1 makes scrollFinished step forward.
        if (inVectorWhenClickZAxis(vRayOnClickPos, vClickMinright, vClickMaxright)
            && iLevelPage < iLevelPageCount - 1)
        {
            fMoveDistX = -1;
            trSlot1.position = new Vector3(vSlot1.x, vSlot1.y, vSlot1.z);
            tkNation1.SetSprite(asNation[iLevelPage + 1]);
            tkNationName1.text = asNationName[iLevelPage + 1];
            LeanTween.moveX(trSlot0.gameObject, (-vSlot1.x), fTimeScroll * 2, twOptionScroll);
            LeanTween.moveX(trSlot1.gameObject, (vSlot0.x), fTimeScroll * 2, twOptionScroll);
            bMoved = true;
        }

        // Mirror of the right side: the previous nation goes in slot1 to the left, and fMoveDistX
        // = 1 makes scrollFinished step back.
        if (inVectorWhenClickZAxis(vRayOnClickPos, vClickMinleft, vClickMaxleft)
            && iLevelPage > 0)
        {
            fMoveDistX = 1;
            trSlot1.position = new Vector3(-vSlot1.x, vSlot1.y, vSlot1.z);
            tkNation1.SetSprite(asNation[iLevelPage - 1]);
            tkNationName1.text = asNationName[iLevelPage - 1];
            LeanTween.moveX(trSlot0.gameObject, (vSlot1.x), fTimeScroll*2, twOptionScroll);
            LeanTween.moveX(trSlot1.gameObject, (vSlot0.x), fTimeScroll*2, twOptionScroll);
            bMoved = true;
        }
    }

    void OnDrag(DragGesture drG)
    {
        FingerGestures.Finger finger = drG.Fingers[0];	//<- 이번 제스처에 참여한 손가락.
        // The drag is followed only while the gesture's first finger has index 0.
        if (drG.Phase == ContinuousGesturePhase.Started && finger.Index == 0)
        {
            fPosXFingerStart = GetWorldPos(drG.StartPosition).x;
            bMoved = false;
        }
        else if (drG.Phase == ContinuousGesturePhase.Updated && finger.Index == 0)
        {
            float fPosXFinger = GetWorldPos(drG.Position).x;
            fMoveDistX = (fPosXFinger - fPosXFingerStart);

            // Clamp to the screen width, e.g. with fMaxX 6 a drag of -8 becomes -6.
            if (Mathf.Abs(fMoveDistX) > fMaxX)
            {
                if (fMoveDistX > 0)
                {
                    fMoveDistX = fMaxX;
                }
                else
                {
                    fMoveDistX = -fMaxX;
                }
            }

            Vector3 vPosSlot = new Vector3(vSlot0.x + fMoveDistX, vSlot0.y, vSlot0.z);
            // A rightward drag on the first page and a leftward drag on the last page are pinned
            // to zero, so the carousel cannot scroll past either end.
            if (iLevelPage == 0 && fMoveDistX > 0)
            {
                vPosSlot = vSlot0;
                fMoveDistX = 0;
            }
            if (iLevelPage == iLevelPageCount - 1 && fMoveDistX < 0)
            {
                vPosSlot = vSlot0;
                fMoveDistX = 0;
            }
            trSlot0.position = vPosSlot;//슬롯을 포지션.
            // slot1 trails slot0 at the vSlot1.x spacing on the side being revealed and shows that
            // neighbour; at zero distance it returns to its resting spot.
            if (fMoveDistX < 0)
            {
                trSlot1.position = new Vector3(vPosSlot.x + vSlot1.x, vPosSlot.y, vPosSlot.z);
                if (iLevelPage + 1 < asNation.Length)
                {
                    tkNation1.SetSprite(asNation[iLevelPage + 1]);
                    tkNationName1.text = asNationName[iLevelPage + 1];
                }
            }
            else if (fMoveDistX > 0)
            {
                trSlot1.position = new Vector3(vPosSlot.x - vSlot1.x, vPosSlot.y, vPosSlot.z);
                if (iLevelPage != 0)
                {
                    tkNation1.SetSprite(asNation[iLevelPage - 1]);
                    tkNationName1.text = asNationName[iLevelPage - 1];
                }
            }
            else
            {
                trSlot1.position = vSlot1;
            }
        }
        else if (drG.Phase == ContinuousGesturePhase.Ended && finger.Index == 0)
        {
            // A drag longer than fGridScroll finishes the swap toward the neighbour. A shorter one
            // sends slot0 back to centre and slot1 back to the side it came from, with bMoved
            // false so the page stays.
            if (fGridScroll < Mathf.Abs(fMoveDistX))
            {
                if (fMoveDistX > 0)
                {
                    LeanTween.moveX(trSlot0.gameObject, vSlot1.x, fTimeScroll, twOptionScroll);
                    LeanTween.moveX(trSlot1.gameObject, vSlot0.x, fTimeScroll, twOptionScroll);
                    bMoved = true;
                }
                if (fMoveDistX < 0)
                {
                    LeanTween.moveX(trSlot0.gameObject, (-vSlot1.x), fTimeScroll, twOptionScroll);
                    LeanTween.moveX(trSlot1.gameObject, (vSlot0.x), fTimeScroll, twOptionScroll);
                    bMoved = true;
                }
            }
            else
            {
                LeanTween.moveX(trSlot0.gameObject, vSlot0.x, fTimeScroll, twOptionScroll);
                if (fMoveDistX > 0)
                {
                    LeanTween.moveX(trSlot1.gameObject, (-vSlot1.x), fTimeScroll, twOptionScroll);
                }
                else
                {
                    LeanTween.moveX(trSlot1.gameObject, vSlot1.x, fTimeScroll, twOptionScroll);
                }
                bMoved = false;
            }
        }
    }

    void scrollFinished()
    {
        // Both slot tweens share twOptionScroll, so either can call this; cancelling every tween
        // here leaves the snapped positions below in place.
        LeanTween.cancel(trSlot0.gameObject);
        LeanTween.cancel(trSlot1.gameObject);
        LeanTween.cancel(gameObject);
        if (bMoved)
        {
            // Slots jump back to their cached homes, while slot0 takes the new page's sprite, name
            // and land sprite below.
            trSlot0.position = vSlot0;
            trSlot1.position = vSlot1;
            bMoved = false;
            if (fMoveDistX > 0)
            {
                iLevelPage--; //-로 옮겼다면 스테이지 선택 감소
                // The page is clamped to 0 through count - 1 in both directions.
                if (iLevelPage < 0) 
                {
                    iLevelPage = 0;
                }
                tkNation0.SetSprite(asNation[iLevelPage]);
                tkNationName0.text = asNationName[iLevelPage];
                tkNationLand0.SetSprite(asNationLand[iLevelPage]);
                csIndicator.updateIndicator(iLevelPage);
                updateIndicatorRL(iLevelPage); 
            }
            else
            {
                iLevelPage++; //+ 로 옮겼다면 스테이지 선택 증가
                if (iLevelPage > iLevelPageCount - 1) //전체 스테이지 보다 크다면 최대로 맞춘다.
                {
                    iLevelPage = iLevelPageCount - 1;
                }
                tkNation0.SetSprite(asNation[iLevelPage]);
                tkNationName0.text = asNationName[iLevelPage];
                // The last page has no next nation, so slot1's name is cleared.
                if (iLevelPage == asNationName.Length - 1) {
                    tkNationName1.text = string.Empty;
                }
                tkNationLand0.SetSprite(asNationLand[iLevelPage]);
                csIndicator.updateIndicator(iLevelPage);
                updateIndicatorRL(iLevelPage); 
            }
        }
    }

    /// <summary>
    /// The left arrow is hidden on page 0 and the right arrow on the last page, and both are shown
    /// otherwise; the activeInHierarchy checks skip redundant SetActive calls.
    /// </summary>
    void updateIndicatorRL(int iPage)
    {
        if (iPage == 0)
        {
            goArrowLeft.SetActive(false);
        }
        if (iPage > 0 && !goArrowLeft.activeInHierarchy)
        {
            goArrowLeft.SetActive(true);
        }
        if (iPage == iLevelPageCount - 1)
        {
            goArrowRight.SetActive(false);
        }
        if (iPage < iLevelPageCount - 1 && !goArrowRight.activeInHierarchy)
        {
            goArrowRight.SetActive(true);
        }
    }

    /// <summary>
    /// Same projection as cs_door_next.GetWorldPos: returns the point where the camera ray through
    /// the screen position meets z = 0.
    /// </summary>
    public static Vector3 GetWorldPos(Vector2 screenPos)
    {
        var ray = Camera.main.ScreenPointToRay(screenPos);
        var mag = -ray.origin.z / ray.direction.z;
        return ray.GetPoint(mag);
    }
    /// <summary>
    /// Checks x and y only, with strict bounds.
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

    void runFunction()
    {
        // Choosing a different nation from the stored one resets "lv" to 0. The page is then
        // stored under "stnm", which later Start calls read, and the level scene loads.
        if (PlayerPrefs.GetInt("stnm") != iLevelPage)
            PlayerPrefs.SetInt("lv", 0);
        PlayerPrefs.SetInt("stnm", iLevelPage);
        goWaiting.SetActive(true);
        Application.LoadLevel(sStageFileName);
    }
}
