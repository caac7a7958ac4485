/*
 * Builds a row of page-indicator sprites centred on a pivot and highlights the current page.
 * setIndicatorCount instantiates the sprites as children and fills liIndic; updateIndicator then
 * recolours them by index, so it needs the list built first.
 */
using UnityEngine;
using System.Collections.Generic;

public class cs_indicator : MonoBehaviour {
	public  GameObject goIndicatorPrefab;

	public Transform trIndicatorPivot;

	public float fBBox1 = 0.1f; //12.20.2016
	public float fRadius = 1.7f;

	public int iCount = 5;

	public List<GameObject> liIndic = new List<GameObject>();

	private Color cIndicator100 = new Color(1,1,1,1.0f);
	private Color cIndicator050 = new Color(1,1,1,0.350f);

	[HideInInspector]
	private int j;

	void Start () {
	
	}
	
	/// <summary>
	/// The sprite at iPage gets full alpha and all others 0.35; an out-of-range page dims every
	/// sprite.
	/// </summary>
	public void updateIndicator(int iPage){
		for(int i = 0; i < liIndic.Count; i++){			
			tk2dSprite sprite = liIndic[i].GetComponent<tk2dSprite>();

			if(i == iPage){
				sprite.color = this.cIndicator100;
			}else{
				sprite.color = this.cIndicator050;
			}
		}
	}

	public void setIndicatorCount(int iCnt){
		this.iCount = iCnt;
		this.liIndic.Clear();

		// 구한 frame 넓이에 중 페이지 만큼의 사각형 틀의 최대 거리 구하기 _20160320
		float fLimitDt= this.fRadius * 2.0f;
		// The row is fBBox1 per indicator, capped at the pivot's 2*fRadius: with the defaults, 5
		// indicators span 0.5 spaced 0.125 apart.
		float fDt     = fBBox1 * iCount;
		float fFinalDt = fDt < fLimitDt ? fDt : fLimitDt;
		float fDvDt    = fFinalDt / (iCount - 1);

		// 최고 왼쪽 시작 부분부터 생성	_20160320
		float fPosLeft     = trIndicatorPivot.position.x - fFinalDt * 0.5f;
		// Places all but the last from the left edge; the last is set exactly at the right edge.
		// With one indicator this loop does not run and it sits half the width right of the pivot.
		for(int i1 = 0; i1 < iCount - 1; i1++){
			Vector3 vec = new Vector3(fPosLeft + i1 * fDvDt,trIndicatorPivot.position.y,trIndicatorPivot.position.z);

			GameObject go = Instantiate(goIndicatorPrefab, vec, Quaternion.identity) as GameObject;
			
			go.transform.parent = this.gameObject.transform;

			this.liIndic.Add(go);
		}

		Vector3 vec1 = new Vector3(trIndicatorPivot.position.x + fFinalDt * 0.5f,trIndicatorPivot.position.y,trIndicatorPivot.position.z);
		GameObject go1 = Instantiate(goIndicatorPrefab, vec1, Quaternion.identity) as GameObject;

		go1.transform.parent = this.gameObject.transform;

		this.liIndic.Add(go1);
	}	
}
