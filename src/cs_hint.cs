/*
 * Guides the player through a solver-generated move sequence on a 6x6 sliding-piece board.
 * refreshHint spends one stored hint and encodes every piece in csManager.liHintGameObj as a board
 * string. It runs cpark.parkSpaceLogic.StartSearch and flattens the returned queue into
 * liLevel1HintNew as (piece index, signed cell offset) steps. Update then tracks the current piece
 * each frame, keeping the arrow, the distance label and the ghost at the target cell. It moves to
 * the next step once the piece sits on vGridGoto and no drag is in progress. The remaining hint
 * count is stored in PlayerPrefs under "hint".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class cs_hint : MonoBehaviour {
	// 
	public    GameObject goManager;
	/// <summary>
	/// Assigned in Start, so refreshHint and getSolutionCount can only run after Start.
	/// </summary>
	private   cs_manager   csManager;    

	public	  GameObject goArrowTop;
	public	  GameObject goArrowBottom;
	public	  GameObject goArrowLeft;
	public	  GameObject goArrowRight;

	public	  GameObject goHintBG;
    public GameObject goHintDistance;  
	private   tk2dTextMesh tktxHintDistance;

	public bool bHintDirShow;
	public bool bRunningHint;

	public bool bHintRecord;
	public bool bHintRecordPrint;

	[HideInInspector]
	public GameObject goBlock1;
	/// <summary>
	/// Target grid cell of the current step; Update compares the piece's grid cell against it, not
	/// its world position.
	/// </summary>
	public Vector2 	  vGridGoto;

	public GameObject goSelection;

	public GameObject goBtHint;

	public GameScene gameScene;

	#region [static ] 

	public static bool bHintReady = false;

	/// <summary>
	/// Index into liLevel1HintNew of the step being shown; reset to 0 when the sequence ends or is
	/// skipped.
	/// </summary>
	public static int iHintSeq = 0;
	public static int iUserMoveCount = 0;
	public static int iStageHintCount = 0;
	public static int iLevel = 0;
	public static int iCurHintCount = 0;

	/// <summary>
	/// Searched by selectBlock by tile coordinates; solver step indices refer to
	/// csManager.liHintGameObj instead.
	/// </summary>
	public static  List<GameObject> liHintBlocksGo = new List<GameObject>();
	public static  List<Vector3>    lvBlockID      = new List<Vector3>();  	

	// level 1
	public static int						     iLevel1Hint  = 0;	
	/// <summary>
	/// Filled by setHintStep1 while recording and cleared in OnEnable when bHintRecord is set.
	/// </summary>
	public static List <srHintStep1>		     liLevel1Hint = new List<srHintStep1>();	
	public static List <srHintStep1New>		     liLevel1HintNew = new List<srHintStep1New>();	
	//
	public struct srHintStep1
	{
		public int    iID;
		public int    iXtile;
		public int	  iYtile;
		public bool   bAxisX;
		public int    iMove;
	}
	/// <summary>
	/// One solver step: iCar indexes csManager.liHintGameObj and iDirMove is a signed cell count
	/// along that piece's axis.
	/// </summary>
	public struct srHintStep1New
	{
		public int iCar;
		public int iDirMove;
	}
	// level 1..

	// ghost
	public GameObject     goHintGhost;
	private cs_hint_ghost csHintGhost;
	#endregion


	/// <summary>
	/// Components are fetched here rather than in Start so showDir and showNumber work from the
	/// first frame, and all hint visuals start hidden.
	/// </summary>
	void Awake(){
		tktxHintDistance = (tk2dTextMesh)goHintDistance.GetComponent(typeof(tk2dTextMesh));		
		csHintGhost      = (cs_hint_ghost)goHintGhost.GetComponent(typeof(cs_hint_ghost));		

		goArrowTop.SetActive(false);
		goArrowBottom.SetActive(false);
		goArrowLeft.SetActive(false);
		goArrowRight.SetActive(false);

		goHintBG.SetActive(false);

		goHintDistance.SetActive(false);		
	}

	void Start () {
		csManager = (cs_manager)goManager.GetComponent(typeof(cs_manager));

		// Seeds the stored count before gameScene.refresh reads it.
		initializeHintCount();

		gameScene.refresh();
	}

	public int getSolutionCount(){
		string saveString = string.Empty;


		for(int i = 0; i < csManager.liHintGameObj.Count; i++){
			GameObject go = csManager.liHintGameObj[i];

			Vector2 v = csManager.convertV3toGrid(go.transform.position);
			// Cell index with the grid y flipped: grid (2,5) gives 2+0*6 = 2, and grid (0,0) gives
			// 0+5*6 = 30.
			int 	n = (int)v.x + (5-(int)v.y)*6;	

			cs_piece1		   c = go.GetComponent<cs_piece1>();
			int t = 0;

			// Orientation code: 0 for a horizontal piece, 1 for a vertical one.
			if(c.bAxisY){
				t = 1;
			}

			int piececount = c.iPiceceCount;

			// The first entry opens with "{6x6:" and the last closes with "}", so two pieces give
			// a string like "{6x6:2-0-2,30-1-3}".
			if(i == 0){
				saveString = "{6x6:" + n + "-" + t + "-" + piececount;
			}else{
				if(i == csManager.liHintGameObj.Count -1 ){
					saveString =  saveString + "," + n + "-" + t + "-" + piececount + "}";
				}else{
					saveString =  saveString + "," + n + "-" + t + "-" + piececount;
				}
			}		

		}

		cpark.park boardInfo = new cpark.park(saveString);

		Queue<cpark.park> q = cpark.parkSpaceLogic.StartSearch(boardInfo);

		// A null queue from the search is reported as -1; otherwise the queue length is the number
		// of solver steps.
		if(q == null){
			return -1;
		}else{
			return q.Count;
		}

	}

	public void refreshHint(){

		{
			// The hint is consumed before the search runs, so it is spent even when the search
			// returns null.
			int hintCount = getHintSavedCount();
			--hintCount;
			saveHintSavedCount(hintCount);
			gameScene.refresh();
		}

		#region [ 상태저장 ]

		// Same board encoding as getSolutionCount.
		string saveString = string.Empty;


		for(int i = 0; i < csManager.liHintGameObj.Count; i++){
			GameObject go = csManager.liHintGameObj[i];

			Vector2 v = csManager.convertV3toGrid(go.transform.position);
			int 	n = (int)v.x + (5-(int)v.y)*6;	

			cs_piece1		   c = go.GetComponent<cs_piece1>();
			int t = 0;

			if(c.bAxisY){
				t = 1;
			}

			int piececount = c.iPiceceCount;

			if(i == 0){
				saveString = "{6x6:" + n + "-" + t + "-" + piececount;
			}else{
				if(i == csManager.liHintGameObj.Count -1 ){
					saveString =  saveString + "," + n + "-" + t + "-" + piececount + "}";
				}else{
					saveString =  saveString + "," + n + "-" + t + "-" + piececount;
				}
			}		

		}

		cpark.park boardInfo = new cpark.park(saveString);

		Queue<cpark.park> q = cpark.parkSpaceLogic.StartSearch(boardInfo);

		if(q == null){
			return;
		}
		
		#endregion

		#region [Queue 1열로 펼치기]
		// Clearing replaces any previous sequence; dequeuing keeps the solver's step order.
		liLevel1HintNew.Clear();
		while(q.Count > 0){
			cpark.park p1 = q.Dequeue();	

			srHintStep1New hint;

			hint.iCar     = p1.car;
			hint.iDirMove = p1.move;

			liLevel1HintNew.Add(hint);
		}
		#endregion

		bRunningHint  = true;
		// The first step is set up here directly; every later step is set up by Update when the
		// previous one is reached.
		goBlock1      = csManager.liHintGameObj[liLevel1HintNew[0].iCar];
		Vector2   cur = csManager.convertV3toGrid(goBlock1.transform.position);
		vGridGoto     = getBlock1AddHintOffset(goBlock1,cur,liLevel1HintNew[0].iDirMove);				

		iHintSeq      = 0;		

		Vector2 vDir = vGridGoto -  cur;

		// Moves this object, which carries the arrows and label, to the centre of the piece.
		gameObject.transform.position = getHintmeshPosOffset(goBlock1);
		showDir   (true,vDir);
		showNumber(true,vDir);

		csHintGhost.showByBlock(goBlock1);
		// avGrid77 maps the target grid cell to a world position, where the ghost for this piece
		// is placed.
		csHintGhost.setPositionByActive(cs_manager.avGrid77[(int)vGridGoto.x,(int)vGridGoto.y]);
	}
	void Update () {
		if(bRunningHint){	// 가야할 곳에 도착		2017.01.30 보통 state 에서	
			// Arrival is judged on grid cells, so it fires as soon as the piece's grid cell equals
			// the target.
			if( vGridGoto == csManager.convertV3toGrid(goBlock1.transform.position) && cs_fingergesture.enCurState != cs_fingergesture.enStateMenu.Drag){		// 이 조건의 or 의 이유는 drag 가 끝나지 않았는데 드레그앤드랍까지 가버려서 발생한 조건이다.
				iHintSeq++;
				// The sequence ends when the incremented index reaches Count-1; with four steps it
				// stops after the arrival that brings iHintSeq to 3.
				if((liLevel1HintNew.Count - 1) == iHintSeq){
					bRunningHint = false;
					showDir    (false,Vector2.zero);
					showNumber (false,Vector2.zero);
					iHintSeq     = 0; 	//다시 돌아가기		
					csHintGhost.hideGhost();		// 2017.01.30
				}else{
					goBlock1 = csManager.liHintGameObj[liLevel1HintNew[iHintSeq].iCar];
					int 	 iHintOffsetGrid = liLevel1HintNew[iHintSeq].iDirMove;
					Vector2  vCur = csManager.convertV3toGrid(goBlock1.transform.position);
					vGridGoto = getBlock1AddHintOffset(goBlock1,vCur,iHintOffsetGrid);													

					Vector2 vDir = vGridGoto -  vCur;

					gameObject.transform.position = getHintmeshPosOffset(goBlock1);
					showDir   (true,vDir);
					showNumber(true,vDir);
					
					csHintGhost.showByBlock(goBlock1);
					csHintGhost.setPositionByActive(cs_manager.avGrid77[(int)vGridGoto.x,(int)vGridGoto.y]);
				}
			}else{			
				// Not there yet: the arrow and number are rebuilt each frame from the remaining
				// delta, so they update while the piece moves.
				gameObject.transform.position = getHintmeshPosOffset(goBlock1);
				Vector2 v  = csManager.convertV3toGrid(goBlock1.transform.position);
				Vector2 vd = vGridGoto - v;
				showDir   (true,vd);
				showNumber(true,vd);
			}
		} 
	}

// only one 
	Vector2 getBlock1AddHintOffset(GameObject go1,Vector2 vCur,int iHintOffsetGrid){
		// Horizontal pieces add the offset to x, vertical ones subtract it from y; a vertical
		// piece at (3,4) with offset 2 targets (3,2).
		Vector2 v2 = new Vector2(vCur.x, vCur.y);		

		cs_piece1	piece = (cs_piece1)go1.GetComponent(typeof(cs_piece1));

		if(piece.bAxisX){
			v2.x = v2.x + iHintOffsetGrid;
		}
		if(piece.bAxisY){
			v2.y = v2.y - iHintOffsetGrid;
		}

		return v2; 
	}

	public Vector3 getHintmeshPosOffset(GameObject go1){
		cs_piece1	piece = (cs_piece1)go1.GetComponent(typeof(cs_piece1));
		// Half the piece's extra length in cells: a 3-cell piece on a 1.0 grid shifts by 1.0, a
		// 2-cell piece by 0.5; z keeps this object's own depth.
		float fOffset = ((piece.iPiceceCount - 1.0f) * 0.5f * cs_manager.vGrid1Sz.x);

		Vector3 v3 = new Vector3(go1.transform.position.x, go1.transform.position.y,gameObject.transform.position.z);
		if(piece.bAxisX){
			v3.x = v3.x + fOffset ;
		}
		if(piece.bAxisY){
			v3.y = v3.y - fOffset ;
		}
		return v3; 
	}

	public static Vector3 getIcecreamPosOffset(GameObject go1){
		// Static and independent of hint state: half a cell to the right of the given object,
		// keeping its y and z.
		float fOffset =  (0.5f * cs_manager.vGrid1Sz.x);

		//아이스크림 가이드 문구 위치_20160524
		Vector3 vec = new Vector3(go1.transform.position.x + fOffset, go1.transform.position.y,go1.transform.position.z);

		return vec; 
	}

	public void showDir(bool bOnOff,Vector2 vDt){
		bool bAxis;
		bool bHi;

		bool bShow = bOnOff;

		// Vertical movement takes precedence: positive y shows the top arrow and negative the
		// bottom, then x picks right or left, and a zero delta hides all arrows.
		if(vDt.y != 0){
			if(vDt.y > 0){
				bAxis = false;
				bHi   = true;
			}else{
				bAxis = false;
				bHi   = false;
			}
		}else if(vDt.x != 0){
			if(vDt.x > 0){
				bAxis = true;
				bHi   = true;
			}else{
				bAxis = true;
				bHi   = false;			
			}
		}else{
			bShow = false;
			bAxis = true;
			bHi   = true;			
		}

		if(bShow){
			if(bAxis){
				if(bHi){
					goArrowTop   .SetActive(false);	
					goArrowBottom.SetActive(false);			
					goArrowLeft  .SetActive(false);			
					goArrowRight .SetActive(true);						
				}else{
					goArrowTop   .SetActive(false);	
					goArrowBottom.SetActive(false);			
					goArrowLeft  .SetActive(true);			
					goArrowRight .SetActive(false);										
				}
			}else{
				if(bHi){
					goArrowTop   .SetActive(true);	
					goArrowBottom.SetActive(false);			
					goArrowLeft  .SetActive(false);			
					goArrowRight .SetActive(false);						
				}else{
					goArrowTop   .SetActive(false);	
					goArrowBottom.SetActive(true);			
					goArrowLeft  .SetActive(false);			
					goArrowRight .SetActive(false);										
				}				
			}
		}else{
			goArrowTop   .SetActive(false);	
			goArrowBottom.SetActive(false);			
			goArrowLeft  .SetActive(false);			
			goArrowRight .SetActive(false);										
		}
	}
	public void showNumber(bool bOnOff,Vector2 vDt){
		if(bOnOff){
			// Shows the distance along the moving axis, e.g. (0,-2) displays 2 and (3,0) displays
			// 3.
			if(vDt.x == 0){
				tktxHintDistance.text = Mathf.Abs(vDt.y).ToString();
			}else{
				tktxHintDistance.text = Mathf.Abs(vDt.x).ToString();
			}
			goHintBG.SetActive(true);
			goHintDistance.SetActive(true);
		}else{
			goHintBG.SetActive(false);
			goHintDistance.SetActive(false);		
		}
	}

	/// <summary>
	/// Stops the running sequence and hides its visuals; liLevel1HintNew and the stored hint count
	/// stay as they are.
	/// </summary>
	public void skipHint(){
		bRunningHint = false;
		showDir    	  (false,Vector2.zero);
		showNumber 	  (false,Vector2.zero);
		csHintGhost.hideGhost();

		iHintSeq     = 0; 
	}

	void OnEnable () {
		// When recording, earlier recorded steps are dropped and the gesture script is flagged to
		// record.
		if(bHintRecord){
			liLevel1Hint.Clear();
			cs_fingergesture.bHintRec = true;
		}else{
			cs_fingergesture.bHintRec = false;
		}
	}

	/// <summary>
	/// Returns the index in liHintBlocksGo of the piece at tile (iX,iY) and keeps it in goBlock1;
	/// if none is found, goBlock1 is null and the result is -1.
	/// </summary>
	public int selectBlock(int iX,int iY){
		goBlock1 = null;

		for(int i = 0; i < liHintBlocksGo.Count; i++){
			cs_piece1	piece = (cs_piece1)liHintBlocksGo[i].GetComponent(typeof(cs_piece1));
			if((piece.iXtile == iX)&&(piece.iYtile == iY)){				
				goBlock1 = liHintBlocksGo[i];
				return i;
			}
		}
		return -1;
	}
	public void setHintStep1(int iX,int iY,bool bX,int iMov){
		// Each recorded step stores the current level id globally and an iID of 0.
		iLevel1Hint   =  cs_manager.iCurLevelid;

		srHintStep1 hint;

		hint.iID    = 0;
		hint.iXtile = iX;
		hint.iYtile = iY;
		hint.bAxisX = bX;
		hint.iMove  = iMov;

		liLevel1Hint.Add(hint);
	}

	public void initializeHintCount(){
		// GetInt returns -1 only when the key is absent, so a first run starts with 5 hints and
		// later runs keep the saved value.
		if(PlayerPrefs.GetInt("hint",-1) == -1){
			PlayerPrefs.SetInt("hint",5);
		}
	}
	public void saveHintSavedCount(int iCnt){
		// Negative counts are saved as 0, so spending a hint with none left stays at 0.
		if(iCnt < 0){
			PlayerPrefs.SetInt("hint",0);
		}else{
			PlayerPrefs.SetInt("hint",iCnt);
		}
	}
	public int getHintSavedCount(){
		return PlayerPrefs.GetInt("hint",0);
	}


	public int readInt(string sName){
		// Returns -1 for a key that has never been saved.
		return PlayerPrefs.GetInt(sName,-1);
	}
}
