/*
 * Lets the player pick up, drag and drop blocks on a puzzle grid with the first finger. A finger
 * down on a "blockused" object snaps it to its cell and takes its tile attributes out of
 * cs_manager. Dragging moves it, clamped by the free-cell counts that manager returns. Lifting the
 * finger snaps it to the nearest cell, restores its attributes and counts the move. The handlers
 * share the static state fields and expect the order pick, drag start, drag update, drag end.
 */
using UnityEngine;
using System.Collections;

public class cs_fingergesture : MonoBehaviour
{
	/// <summary>
	/// Main direction of the finger during a drag; it locks 1x1 blocks to one axis and picks the
	/// axis of a recorded hint.
	/// </summary>
	public enum		enDirMenu
	{
		XPlus	= 0,
		YPlus	= 1,
		XMinus	= 2,
		YMinus	= 3,
	}

	/// <summary>
	/// Axes a picked piece may slide on, set from bAxisX and bAxisY; a piece without bAxisX gets Y
	/// whatever bAxisY is.
	/// </summary>
	public enum 	enAxis2DMenu
	{
		XY	= 	0,
		X	=	1,
		Y	=	2,
	}

	public struct	srBlock1
		{
		public	int	iIndex;
		public	int	iPosX;
		public	int	iPosY;
		}

	/// <summary>
	/// A finger down is accepted only in StandStill, MoveLongEnd or MoveInfiniteEnd, so a new pick
	/// cannot start mid-drag.
	/// </summary>
	public enum enStateMenu
	{
		Pick			= 0,
		Drag			= 1,
		Moving			= 2,
		StandStill		= 3,
		MoveLong		= 4,
		MoveInfinite	= 5,
		MoveLongEnd		= 6,
		MoveInfiniteEnd	= 7,
	}

	/// <summary>
	/// Cell center of the held block at pick time; it anchors drag clamping and tells whether the
	/// drop changed cell.
	/// </summary>
	public static	Vector3	vParentPos3D	= Vector3.zero;
	/// <summary>
	/// Offset from the finger's world point to the block, so the block keeps its grip point instead
	/// of jumping under the finger.
	/// </summary>
	Vector3			vParentFingerDist	= Vector3.zero;
	Vector2			vFingerBegin2D;
	
	/// <summary>
	/// Set in Awake to a quarter of the cell width, e.g. a width of 1.0 gives 0.25.
	/// </summary>
	public static float	fDragLimit		= 0f;

	/// <summary>
	/// Grid geometry copied from cs_manager statics in Awake; cell lookups below depend on it.
	/// </summary>
	Vector3	vGridMin	= Vector3.zero;
	Vector3	vGrid1Sz	= Vector3.zero;
	Vector3	vGrid1Center	= Vector3.zero;
	int		iGridLineCount	= 0;
	
	public	GameObject		goManager = null;
	cs_manager				csManager = null;

	/// <summary>
	/// The block being held; null when nothing is held.
	/// </summary>
	public	static GameObject	goCurrent	= null;
	int							iCurID		= 0;
	/// <summary>
	/// Zero-based column and row of the held block, updated at pick and again at drop.
	/// </summary>
	public	static int[]		aiCurPos	= new int[2]{0, 0};
	public	static bool			bHintRec	= false;

	/// <summary>
	/// Free cells per direction: x toward +X, y toward -X, z toward +Y, w toward -Y; zero means
	/// that side is blocked.
	/// </summary>
	public	static Vector4	vMoveCount = Vector4.zero;
	public  static cs_piece1 	csCurPiece1 = null;
	
	public static enStateMenu		enCurState		= enStateMenu.StandStill;
	public static	enDirMenu		enCurDirFinger	= enDirMenu.XPlus;
	public static	enAxis2DMenu	enAxis2D		= enAxis2DMenu.XY;
	bool[]	abCurAxis = new bool[2];

	/// <summary>
	/// LeanTween options with bounce easing that name moveComplete on this object as the completion
	/// callback.
	/// </summary>
	Hashtable	tweenOption;
	float		fTimeDefault	= 0.0375f;
	Vector2		vCurDelta2		= new Vector2(0f, 0f);

	public Vector2 	vDragXY	= Vector2.zero;
	public GameObject goHint = null;
	cs_hint			csHint	= null;
	public GameObject goMoveCount = null;
	cs_movecount	csMoveCount = null;

	public bool		bBubbleGoodState	= true;

	/// <summary>
	/// goManager, goHint and goMoveCount must be assigned before Awake, as their components are
	/// cast and used directly. State is reset because static fields outlive a scene.
	/// </summary>
	void	Awake()
	{
		enCurState = enStateMenu.StandStill;
		csManager	= (cs_manager) goManager.GetComponent(typeof(cs_manager));
		vGridMin	= cs_manager.vGridMin;
		vGrid1Sz	= cs_manager.vGrid1Sz;
		vGrid1Center= cs_manager.vGrid1Center;
		iGridLineCount	= cs_manager.iGridLineCount;
		fDragLimit		= vGrid1Sz.x / 4f;

		tweenOption					= new Hashtable();
		tweenOption.Add("useEstimatedTime", 	true);
		tweenOption.Add("ease", 				LeanTweenType.easeOutBounce);
		tweenOption.Add("onComplete",			"moveComplete");
		tweenOption.Add("onCompleteTarget",		gameObject);

		csHint		= (cs_hint) goHint.GetComponent(typeof(cs_hint));
		csMoveCount = (cs_movecount) goMoveCount.GetComponent(typeof(cs_movecount));
	}
	void OnFingerDown(FingerDownEvent fdE)
	{
		if((enCurState == enStateMenu.MoveInfiniteEnd) || 
			(enCurState == enStateMenu.MoveLongEnd) ||
			(enCurState == enStateMenu.StandStill))
		{
			// Only the first finger can pick.
			if(fdE.Finger.Index == 0)
			{
				GameObject	tgo = fdE.Selection;

				// While a hint runs, only the hinted block can be picked; any other selection
				// counts as none.
				if(csHint.bRunningHint && (csHint.goBlock1 != tgo))
				{
					tgo = null;
				}

				if(tgo && (tgo.tag == "blockused"))
				{
					GameManager.Instance().Effect_sound("sound/empty00_00_block");

					goCurrent = tgo.transform.gameObject;
					Vector3 v3currentPos	= goCurrent.transform.position;

					// Cell index from world position: offset by the grid minimum and half-cell,
					// divide by cell size, round to nearest, then subtract one to get a zero-based
					// index into avGrid77.
					int iXpos	= Mathf.RoundToInt( (v3currentPos.x - vGridMin.x + vGrid1Center.x) / vGrid1Sz.x);
					int iYpos	= Mathf.RoundToInt( (v3currentPos.y - vGridMin.y + vGrid1Center.y) / vGrid1Sz.y);
					// Example: vGridMin.x 0, vGrid1Center.x 0.5, vGrid1Sz.x 1 and x 2.5 give
					// (2.5+0.5)/1 = 3, so column 2.
					aiCurPos[0]	= iXpos - 1;
					aiCurPos[1]	= iYpos - 1;

					vFingerBegin2D		=  fdE.Finger.Position;
					vParentPos3D		= cs_manager.avGrid77[aiCurPos[0], aiCurPos[1]];
					// Snapping before taking the finger offset keeps the offset relative to the
					// exact cell center.
					goCurrent.transform.position	= vParentPos3D;

					vParentFingerDist	= GetWorldPos(vFingerBegin2D) - goCurrent.transform.position;

					csCurPiece1    		= goCurrent.GetComponent("cs_piece1") as cs_piece1;
					abCurAxis[0]		= csCurPiece1.bAxisX;
					abCurAxis[1]		= csCurPiece1.bAxisY;
					if(abCurAxis[0] == true)
					{
						if(abCurAxis[1] == true)
						{
							enAxis2D		= enAxis2DMenu.XY;
						}
						else
						{
							enAxis2D		= enAxis2DMenu.X;
						}
					}
					else
					{
						enAxis2D		= enAxis2DMenu.Y;
					}

					iCurID			= csCurPiece1.iID;

					// Attributes are erased before fnvGetMoveCount runs, so the count is taken
					// without this block's own entry; drop or finger up recreates them.
					csManager.fnEraseTileAttr(iCurID, aiCurPos[0], aiCurPos[1]);

					vMoveCount		= csManager.fnvGetMoveCount(iCurID, aiCurPos[0], aiCurPos[1]);

					enCurState = enStateMenu.Pick;
				}
				else
				{
					// A tap on empty space or a non-block clears any held block.
					goCurrent = null;
				}
			}
		}
	}

	void OnDrag(DragGesture drG)
	{
		FingerGestures.Finger drFinger	= drG.Fingers[0];

		if((drG.Phase == ContinuousGesturePhase.Started) && (drFinger.Index == 0))
		{
			if( enCurState == enStateMenu.Pick)
			{
				// The drag must start on the same object that OnFingerDown picked.
				if( drG.Selection  && (drG.Selection.tag == "blockused") && (goCurrent == drG.Selection.transform.gameObject) )
				{
					Vector3	vDragPos3D	= GetWorldPos(drG.Position);

					Vector3	vCurPos		= vDragPos3D - vParentFingerDist;
					// At drag start a blocked side only stops the block passing its own cell; the
					// far limits are applied on update.
					if( (vMoveCount.x == 0) && (vCurPos.x > vParentPos3D.x) ) vCurPos.x = vParentPos3D.x;
					if( (vMoveCount.y == 0) && (vCurPos.x < vParentPos3D.x) ) vCurPos.x = vParentPos3D.x;
					if( (vMoveCount.z == 0) && (vCurPos.y > vParentPos3D.y) ) vCurPos.y = vParentPos3D.y;
					if( (vMoveCount.w == 0) && (vCurPos.y < vParentPos3D.y) ) vCurPos.y = vParentPos3D.y;

					goCurrent.transform.position	= vCurPos;

					enCurState		= enStateMenu.Drag;
				}
			}
		}
		else if( (drG.Phase == ContinuousGesturePhase.Updated) && (drFinger.Index == 0) )
		{
			if(enCurState == enStateMenu.Drag)
			{
				if(goCurrent != null)
				{
					// The delta is measured from the pick point, not the last frame, so the
					// direction reflects the whole gesture.
					vCurDelta2		= drG.Position - vFingerBegin2D;
					// Example: delta (30,-10) gives XPlus on an X-capable piece, but YMinus on a
					// Y-only piece because the y sign is used instead.
					if (Mathf.Abs(vCurDelta2.x) > Mathf.Abs(vCurDelta2.y))
					{
						if( (enAxis2D == enAxis2DMenu.XY) || (enAxis2D == enAxis2DMenu.X) )
						{
							enCurDirFinger	= (vCurDelta2.x > 0) ? enDirMenu.XPlus : enDirMenu.XMinus;
						}
						else
						{
							enCurDirFinger	= (vCurDelta2.y > 0) ? enDirMenu.YPlus : enDirMenu.YMinus;
						}
					}
					else
					{
						enCurDirFinger	= (vCurDelta2.y > 0) ? enDirMenu.YPlus : enDirMenu.YMinus;
						if( (enAxis2D == enAxis2DMenu.XY) || (enAxis2D == enAxis2DMenu.Y) )
						{
							enCurDirFinger	= (vCurDelta2.y > 0) ? enDirMenu.YPlus : enDirMenu.YMinus;
						}
						else
						{
							enCurDirFinger	= (vCurDelta2.x > 0) ? enDirMenu.XPlus : enDirMenu.XMinus;
						}
					}

					Vector3	vDragPos3D	= GetWorldPos(drG.Position);
					Vector3	vCurPos		= vDragPos3D - vParentFingerDist;

					if(vMoveCount.x == 0)
						{
						if(vCurPos.x > vParentPos3D.x)
							{
							vCurPos.x = vParentPos3D.x;
							}
						}
					else
						{
						// A negative count is read as its absolute value minus 10, e.g. -13 means
						// 3 cells; the block may not pass that cell's x.
						float fXMove		= (vMoveCount.x < 0) ? (Mathf.Abs(vMoveCount.x) -10) : vMoveCount.x;
						int	iXposMove		= aiCurPos[0] + (int) fXMove;
						float fX3dPos		= cs_manager.avGrid77[iXposMove, aiCurPos[1]].x;
						if( vCurPos.x > fX3dPos ) 
							{
							vCurPos.x = fX3dPos;
							}
						}

					if( vMoveCount.y == 0)
						{
						if(vCurPos.x < vParentPos3D.x)
							{
							vCurPos.x = vParentPos3D.x;
							}
						}
					else
						{
						float fYMove		= (vMoveCount.y < 0) ? (Mathf.Abs(vMoveCount.y) -10) : vMoveCount.y;
						// Same limit toward -X, so the target column is subtracted from the
						// current one.
						int	iXposMove		= aiCurPos[0] - (int) fYMove;
						float fX3dPos		= cs_manager.avGrid77[iXposMove, aiCurPos[1]].x;
						if( vCurPos.x < fX3dPos ) 
							{
							vCurPos.x = fX3dPos;
							}
						}

					if(vMoveCount.z == 0)
						{
						if(vCurPos.y > vParentPos3D.y)
							{
							vCurPos.y = vParentPos3D.y;
							}
						}
					else
						{
						// z and w limit the y position the same way, moving along the row index.
						float fZMove		= (vMoveCount.z < 0) ? (Mathf.Abs(vMoveCount.z) -10) : vMoveCount.z;
						int	iYposMove		= aiCurPos[1] + (int) fZMove;
						float fY3dPos		= cs_manager.avGrid77[aiCurPos[0], iYposMove].y;
						if( vCurPos.y > fY3dPos ) 
							{
							vCurPos.y = fY3dPos;
							}
						}

					if(vMoveCount.w == 0)
						{
						if(vCurPos.y < vParentPos3D.y)
							{
							vCurPos.y = vParentPos3D.y;
							}
						}
					else
						{
						float fWMove		= (vMoveCount.w < 0) ? (Mathf.Abs(vMoveCount.w) -10) : vMoveCount.w;
						int	iYposMove		= aiCurPos[1] - (int) fWMove;
						float fY3dPos		= cs_manager.avGrid77[aiCurPos[0], iYposMove].y;
						if( vCurPos.y < fY3dPos ) 
							{
							vCurPos.y = fY3dPos;
							}
						}

					// A 1x1 block is held to a single axis per frame, chosen by the finger
					// direction, so it cannot move diagonally.
					if(iCurID == cs_manager.ib1x1)
						{
						if(enCurDirFinger == enDirMenu.XPlus)
							vCurPos.y = vParentPos3D.y;
						else if(enCurDirFinger == enDirMenu.XMinus)
							vCurPos.y = vParentPos3D.y;
						else if(enCurDirFinger == enDirMenu.YPlus)
							vCurPos.x = vParentPos3D.x;
						else
						 	vCurPos.x = vParentPos3D.x;
						}

					goCurrent.transform.position	= vCurPos;
					// Drag offset from the starting cell, public for other components.
					vDragXY							= vCurPos - vParentPos3D;
				}
			}
		}
		else if( (drG.Phase == ContinuousGesturePhase.Ended) && (drFinger.Index == 0) )
		{
			// A drag that ends while still in Pick also drops the block.
			if( (enCurState == enStateMenu.Pick) || (enCurState == enStateMenu.Drag) )
			{
				GameManager.Instance().Effect_sound("sound/empty00_00_block_small");

				if( goCurrent != null )
				{
					Vector3 v3currentPos	= goCurrent.transform.position;

					// Same rounding as at pick, so the block lands in the cell nearest its dragged
					// position.
					int iXpos	= Mathf.RoundToInt( (v3currentPos.x - vGridMin.x + vGrid1Center.x) / vGrid1Sz.x);
					int iYpos	= Mathf.RoundToInt( (v3currentPos.y - vGridMin.y + vGrid1Center.y) / vGrid1Sz.y);
					aiCurPos[0]	= iXpos - 1;
					aiCurPos[1]	= iYpos - 1;

					// The tween runs 0.075 seconds, but attributes are recreated and the state
					// freed at once, without waiting for it.
					LeanTween.move(goCurrent, cs_manager.avGrid77[aiCurPos[0], aiCurPos[1]], 0.075f);
					csManager.fnCreateTileAttr(iCurID, aiCurPos[0], aiCurPos[1]);
					goCurrent	= null;

					enCurState	= enStateMenu.MoveInfiniteEnd;
					// When recording hints, the drop is stored on the axis of the last finger
					// direction, with the new column for X moves or the new row for Y moves.
					if(bHintRec)
					{
						if( (enCurDirFinger == enDirMenu.XPlus) || (enCurDirFinger == enDirMenu.XMinus) )
						{
							int hiIdx	= csHint.selectBlock(csCurPiece1.iXtile, csCurPiece1.iYtile);
							if(hiIdx == -1)
								hiIdx = 0;
							int move_id	= aiCurPos[0];
							csHint.setHintStep1(csCurPiece1.iXtile, csCurPiece1.iYtile, true, move_id);
						}
						if( (enCurDirFinger == enDirMenu.YPlus) || (enCurDirFinger == enDirMenu.YMinus) )
						{
							int hiIdx	= csHint.selectBlock(csCurPiece1.iXtile, csCurPiece1.iYtile);
							if(hiIdx == -1)
								hiIdx = 0;
							int move_id	= aiCurPos[1];
							csHint.setHintStep1(csCurPiece1.iXtile, csCurPiece1.iYtile, false, move_id);
						}
					}

					Vector2 tvXY	= csManager.convertV3toGrid(vParentPos3D);
					// A move is counted only if the final cell differs from the start cell;
					// dragging back to the origin adds nothing.
					if( (aiCurPos[0] != (int)tvXY.x) || (aiCurPos[1] != (int)tvXY.y) )
					{
						cs_manager.iMoveCount++;
						csMoveCount.refresh(cs_manager.iMoveCount, cs_manager.iSolveCount);
					}
					csManager.processIceCream();
				}
			}
		}
	}

	/// <summary>
	/// A release before any drag restores the attributes erased at pick and returns to idle; after
	/// a drop the state is already MoveInfiniteEnd.
	/// </summary>
	void OnFingerUp(FingerUpEvent fuE)
	{
		if(enCurState == enStateMenu.Pick)
		{
			csManager.fnCreateTileAttr(iCurID, aiCurPos[0], aiCurPos[1]);
			enCurState	= enStateMenu.StandStill;
		}
	}

	/// <summary>
	/// Projects a screen point onto the z = 0 plane: with the ray origin at z -10 and direction z
	/// 1, the distance is 10 and the point lies at z 0.
	/// </summary>
	public	static Vector3 GetWorldPos(Vector2 screenPos)
	{
		Ray ray			= Camera.main.ScreenPointToRay(screenPos);
		float z			= -ray.origin.z / ray.direction.z;

		return 			ray.GetPoint(z);
	}
	
	/// <summary>
	/// Only MoveLong moves on, to MoveLongEnd; every other state is left unchanged.
	/// </summary>
	void	moveComplete()
	{
		if(enCurState == enStateMenu.MoveLong)
		{
			enCurState = enStateMenu.MoveLongEnd;
		}
	}
}
