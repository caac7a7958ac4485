/*
 * Holds one preview object per piece shape (1x2, 1x3, 2x1 and 3x1) and shows the one that matches
 * a piece at its hint target. showByBlock hides every shape and activates the one for the piece's
 * axis and length. setPositionByActive then moves whichever is active, so the two are called in
 * that order.
 */
using UnityEngine;

public class cs_hint_ghost : MonoBehaviour {
	public GameObject go1x2;
	public GameObject go1x3;
	public GameObject go2x1;
	public GameObject go3x1;
	// Use this for initialization

	void Start () {
		go1x2.SetActive(false);
		go1x3.SetActive(false);
		go2x1.SetActive(false);
		go3x1.SetActive(false);
	}
	
	public void hideGhost(){
		if(go1x2.activeSelf){
			go1x2.SetActive(false);
		}
		if(go1x3.activeSelf){
			go1x3.SetActive(false);
		}
		if(go2x1.activeSelf){
			go2x1.SetActive(false);
		}
		if(go3x1.activeSelf){
			go3x1.SetActive(false);
		}
	}
	public void showGhost(int iXsize,int iYsize){
		GameObject go = findBySize(iXsize,iYsize);
		go.SetActive(true);
	}
	/// <summary>
	/// Shapes are checked in a fixed order and the first active one moves; when none is active,
	/// go3x1 is moved. z stays at this object's depth.
	/// </summary>
	public void setPositionByActive(Vector3 vPos){
		Vector3 v = new Vector3(vPos.x,vPos.y,this.gameObject.transform.position.z);
		if(this.go1x2.activeSelf){
			go1x2.transform.position = v;
		}else
		if(this.go1x3.activeSelf){
			go1x3.transform.position = v;
		}else
		if(this.go2x1.activeSelf){
			go2x1.transform.position = v;
		}else{
			go3x1.transform.position = v;
		}	
	}

	/// <summary>
	/// A width of 1 selects a vertical shape and a height of 1 selects a horizontal one; any length
	/// other than 2 maps to the 3-cell shape, and other sizes return null.
	/// </summary>
	public GameObject findBySize(int iXsize,int iYsize){
		if(iXsize == 1){
			if(iYsize == 2){
				return go1x2;
			}else{
				return go1x3;
			}
		}else if(iYsize == 1){
			if(iXsize == 2){
				return go2x1;
			}else{
				return go3x1;
			}
		}

		return null;
	}

	public void showByBlock(GameObject goBlock){
		// Hiding first leaves at most one ghost active, which setPositionByActive relies on.
		hideGhost();

		cs_piece1 piece = goBlock.GetComponent<cs_piece1>();

		// Horizontal pieces use the wide shapes (2x1 or 3x1); any piece length other than 2 gets
		// the 3-cell shape.
		if(piece.bAxisX){
			if(piece.iPiceceCount == 2){
				showGhost(2,1);
			}else{			
				showGhost(3,1);
			}
		}else{
			if(piece.iPiceceCount == 2){
				showGhost(1,2);
			}else{
				showGhost(1,3);
			}
		}
	}
}
