/*
 * Pages a grid of 24 level buttons left and right by dragging. goLevels_a shows the current page.
 * During a drag, goLevels_plus is moved beside it and filled with the neighbouring page, and when
 * the drag ends both are tweened one page over or back. scrollFinished then snaps both grids to
 * their start positions, steps iLevelPage and refills goLevels_a, so the same two objects serve
 * every page. Awake reads the page count and starting page, and Start relies on both for the
 * indicator and the arrows.
 */
using UnityEngine;
using System.Collections;

public class cs_lv_mode_static : MonoBehaviour {

	public static int iStage;
	public static int iLevel;

	Vector3 vGridMax;
	Vector3 vGridMin;
	Vector3 vGridsSz;
	float fMaxX;

	float fGridScroll;

	public GameObject goLevels_a;
	Vector3 vLevels_a_Pos;

	public GameObject goLevels_plus;
	Vector3 vLevels_plus_Pos;

	float fPosXFingerStart;

	Hashtable twOptionScroll;

	bool bMoved;

	float fTimeScroll = 0.2f;

	/// <summary>
	/// 4 by 6 gives the 24 buttons per page that the hard-coded 24 in the page arithmetic below
	/// assumes.
	/// </summary>
	static int iLevelsX = 4;
	static int iLevelsY = 6;
	/// <summary>
	/// Static, so it outlives this object; Awake overwrites it from the saved level each time the
	/// scene loads.
	/// </summary>
	public static int iLevelPage = 0;
	public static int iLevelPageCount = 16;

	public GameObject goArrowLeft;
	public GameObject goArrowRight;
	
	public tk2dTextMesh tktxPackName;
	public tk2dTextMesh tktxPackNameShadow;

	public static bool bClickSelect = false;

	public GameObject goIndicator;
	cs_indicator csIndicator;

	float fMoveDistX;

	public GameObject[] agLevels_a		= new GameObject[iLevelsX*iLevelsY];
	public GameObject[] agLevels_plus	= new GameObject[iLevelsX*iLevelsY];

	void Awake(){
		twOptionScroll = new Hashtable();
		twOptionScroll.Add("ease", LeanTweenType.linear);
		// Every tween started in OnDrag shares this table, so each completion calls scrollFinished
		// on this object.
		twOptionScroll.Add("onComplete","scrollFinished");
		twOptionScroll.Add("onCompleteTarget", gameObject);
	
		vLevels_a_Pos = new Vector3(goLevels_a.transform.position.x, goLevels_a.transform.position.y, goLevels_a.transform.position.z);
		vLevels_plus_Pos = new Vector3(goLevels_plus.transform.position.x, goLevels_plus.transform.position.y, goLevels_plus.transform.position.z);

		vGridMax = GameObject.Find("Cube_max").transform.position;
		vGridMin = GameObject.Find("Cube_min").transform.position;

		csIndicator = goIndicator.GetComponent<cs_indicator>();

		vGridsSz = vGridMax - vGridMin;

		// A drag must pass a quarter of the grid width to change page; anything shorter snaps
		// back.
		fGridScroll = vGridsSz.x * 0.25f;

		int iCurrNation	= PlayerPrefs.GetInt("stnm");
		// Saved level 30 gives page 1 through integer division.
		iLevelPage		= PlayerPrefs.GetInt("lv")/24;

		int iLevelsCount 	= cs_finger_nation.aiNationLvCount[iCurrNation];
		// Integer division drops a partial page: 50 levels give 2 pages, and levels 48 and 49 are
		// never shown.
		int iPageCount	 	= iLevelsCount/24;
		iLevelPageCount = iPageCount;
	}

	// Use this for initialization
	void Start () {
		csIndicator.setIndicatorCount(iLevelPageCount);
		
		Vector3 vLeft		= GetWorldPos(new Vector2(0, 0));
		Vector3 vRight		= GetWorldPos(new Vector2(Screen.width-1, 0));

		// World-space width of the screen at z = 0, used as the largest allowed drag distance.
		fMaxX		= Mathf.Abs(vRight.x-vLeft.x);

		updatePackName();
		csIndicator.updateIndicator(iLevelPage);
		updateIndicatorRL(iLevelPage);

	}

	// OnTouch
	public void OnDrag( DragGesture drG )
	{
		FingerGestures.Finger finger = drG.Fingers[0];
		if( drG.Phase == ContinuousGesturePhase.Started && finger.Index == 0){ // Touch Move Mode
			fPosXFingerStart = GetWorldPos( drG.StartPosition ).x;
			bMoved = false;

		} else if( drG.Phase == ContinuousGesturePhase.Updated && finger.Index == 0){ // touching
			float fPosXFinger = GetWorldPos ( drG.Position ).x;
			fMoveDistX = fPosXFinger - fPosXFingerStart;
			// Clamps the drag so the grid never moves more than one screen width.
			if(Mathf.Abs(fMoveDistX) > fMaxX) fMoveDistX = fMoveDistX>0 ? fMaxX : -fMaxX;

			Vector3 v = new Vector3( vLevels_a_Pos.x + fMoveDistX, vLevels_a_Pos.y, vLevels_a_Pos.z);
			// On the first page a rightward drag is cancelled, and on the last page a leftward
			// one, so there is no neighbour to reveal.
			if( iLevelPage == 0 && fMoveDistX > 0) {
				v = vLevels_a_Pos;
				fMoveDistX = 0;
			}
			if( iLevelPage == iLevelPageCount-1 && fMoveDistX < 0) {
				v = vLevels_a_Pos;
				fMoveDistX = 0;
			}
			goLevels_a.transform.position = v;
			if(fMoveDistX < 0) {
				// A leftward drag places goLevels_plus vLevels_plus_Pos.x to the right of the
				// current grid and fills it with the next page; this refill runs on every update
				// frame of the drag.
				goLevels_plus.transform.position = new Vector3( v.x + vLevels_plus_Pos.x, v.y, v.z);
				
				int itmp = (iLevelPage+1) * 24;
				for( int i=0; i<agLevels_a.Length; i++){
					cs_lv_mode_finger_level csTmp1 = (cs_lv_mode_finger_level)agLevels_plus[i].GetComponent(typeof(cs_lv_mode_finger_level));

					int iLevelTmp = i + itmp; 
					csTmp1.setNumber(iLevelTmp);
					
					// save
					string stLvKey	= "s_{0:D2}_{1:D2}";
					int iCurrNation	= PlayerPrefs.GetInt("stnm");
					// The default is -1 here, unlike the tap check, and only level 0 is turned
					// into 0 when no entry exists.
					int iLevelKey	= PlayerPrefs.GetInt(string.Format(stLvKey, iCurrNation, iLevelTmp), -1);
					
					if(iLevelTmp == 0 && iLevelKey == -1 ){
						iLevelKey = 0;
					}
							
					csTmp1.setState(iLevelKey);
				}
				
			} else if(fMoveDistX > 0) {
				// Mirror of the leftward case: goLevels_plus sits to the left and shows the
				// previous page.
				goLevels_plus.transform.position = new Vector3( v.x - vLevels_plus_Pos.x, v.y, v.z);
				
				int itmp = (iLevelPage-1) * 24;
				for( int i=0; i<agLevels_a.Length; i++){
					cs_lv_mode_finger_level csTmp1 = (cs_lv_mode_finger_level)agLevels_plus[i].GetComponent(typeof(cs_lv_mode_finger_level));
					
					int iLevelTmp = i + itmp; 
					csTmp1.setNumber(iLevelTmp);
					
					// save
					string stLvKey	= "s_{0:D2}_{1:D2}";
					int iCurrNation	= PlayerPrefs.GetInt("stnm");
					int iLevelKey	= PlayerPrefs.GetInt(string.Format(stLvKey, iCurrNation, iLevelTmp), -1);
					
					if(iLevelTmp == 0 && iLevelKey == -1 ){
						iLevelKey = 0;
					}
						
					csTmp1.setState(iLevelKey);
				}
			} else {
				goLevels_plus.transform.position = vLevels_plus_Pos;
			}
		} else if( drG.Phase == ContinuousGesturePhase.Ended && finger.Index == 0){ // End Mode 
			// Only a drag longer than fGridScroll commits a page change; bMoved tells
			// scrollFinished whether to step the page.
			if(fGridScroll < Mathf.Abs(fMoveDistX)) // 기준보다 더 이동했을때
			{
				if(fMoveDistX > 0) // Left
				{
					LeanTween.moveX(goLevels_a, vLevels_plus_Pos.x, fTimeScroll, twOptionScroll);
					LeanTween.moveX(goLevels_plus, vLevels_a_Pos.x, fTimeScroll, twOptionScroll);

					bMoved = true;
				}
				if(fMoveDistX < 0) // Right
				{
					LeanTween.moveX(goLevels_a, -vLevels_plus_Pos.x, fTimeScroll, twOptionScroll);
					LeanTween.moveX(goLevels_plus, vLevels_a_Pos.x, fTimeScroll, twOptionScroll);
					
					bMoved = true;
				}
			} else {  // 기준보다 적게 이동했을때
				// Snap-back: goLevels_a returns to its start and goLevels_plus goes back
				// off-screen on the side it came from.
				LeanTween.moveX(goLevels_a, vLevels_a_Pos.x, fTimeScroll, twOptionScroll);
				if(fMoveDistX > 0) 
					LeanTween.moveX(goLevels_plus, -vLevels_plus_Pos.x, fTimeScroll, twOptionScroll); 
				else
					LeanTween.moveX(goLevels_plus, vLevels_plus_Pos.x, fTimeScroll, twOptionScroll);
				
				bMoved = false;
			}
		}


	}

	void scrollFinished()
	{
		// Cancelling all tweens here stops the other grid's tween as well, and bMoved is cleared
		// before the page step, so a repeated call does not move the page twice.
		LeanTween.cancel(goLevels_a);
		LeanTween.cancel(goLevels_plus);
		LeanTween.cancel(this.gameObject);
		
		if(bMoved)
		{
			// Both grids jump back to their start positions, and goLevels_a is then refilled with
			// the new page through updateIndicatorRL, taking over the content goLevels_plus was
			// showing.
			goLevels_a.transform.position = vLevels_a_Pos;
			goLevels_plus.transform.position = vLevels_plus_Pos;
			bMoved = false;
		
			// A positive distance means the previous page was revealed; the page is clamped to 0
			// to iLevelPageCount-1.
			if(fMoveDistX > 0) {
				iLevelPage--;
				if(iLevelPage < 0) {
					iLevelPage = 0;
				}
				csIndicator.updateIndicator(iLevelPage);
				
				updateIndicatorRL(iLevelPage);
			}
			else {
				iLevelPage++;
				if(iLevelPage > iLevelPageCount-1) {
					iLevelPage = iLevelPageCount-1;
				}
				csIndicator.updateIndicator(iLevelPage);
				
				updateIndicatorRL(iLevelPage);
			}
		}
		
	}

	// 스크린 좌표를 월드 좌표로 계산
	public static Vector3 GetWorldPos(Vector2 screenPos)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPos);

		// Intersects the camera ray with the plane z = 0: a camera at z = -10 looking along +z
		// gives distance 10.
		float distance = -ray.origin.z / ray.direction.z;

		return ray.GetPoint(distance);
	}

	// change left right arrow
	void updateIndicatorRL(int iPage)
	{
		if(iPage == 0) 					goArrowLeft.SetActive(false);
		if(iPage > 0) 					{if(!goArrowLeft.activeInHierarchy) goArrowLeft.SetActive(true);}
		if(iPage == iLevelPageCount-1) 	goArrowRight.SetActive(false);
		if(iPage < iLevelPageCount-1) 	{if(!goArrowRight.activeInHierarchy) goArrowRight.SetActive(true); }

		// The grid fill reads the static iLevelPage, not the iPage argument; every caller shown
		// passes iLevelPage.
		int itmp = iLevelPage * 24;
		for( int i=0; i<agLevels_a.Length; i++){
			cs_lv_mode_finger_level csTmp1 = (cs_lv_mode_finger_level)agLevels_a[i].GetComponent(typeof(cs_lv_mode_finger_level));

			int iLevelTmp = i + itmp; 
			csTmp1.setNumber(iLevelTmp);

			// save
			string stLvKey	= "s_{0:D2}_{1:D2}";
			int iCurrNation	= PlayerPrefs.GetInt("stnm");
			int iLevelKey	= PlayerPrefs.GetInt(string.Format(stLvKey, iCurrNation, iLevelTmp), -1);

			if(iLevelTmp == 0 && iLevelKey == -1 ){
				iLevelKey = 0;
			}
					
			csTmp1.setState(iLevelKey);
					
		}
	}

	void updatePackName()
	{
		int iCurrNation	= PlayerPrefs.GetInt("stnm");
		// The nation index from "stnm" selects the pack name, written to both the text and its
		// shadow.
		tktxPackName.text	= cs_finger_nation.asNationName[iCurrNation];
		tktxPackNameShadow.text	= cs_finger_nation.asNationName[iCurrNation];
	}

	void backClick(GameObject g){
		Application.LoadLevel ("sc_selectstage");
	}
}
