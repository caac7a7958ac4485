/*
 * Holds per-piece data: an id, a piece count, tile coordinates and two axis flags.
 */
using UnityEngine;

public class cs_piece1 : MonoBehaviour {
	
	public int iID;

	public int iPiceceCount = 1;	//퍼즐 기본 조각
	public bool bDeath = false;

	public int iXtile = 0;
	public int iYtile = 0;

	public bool bAxisX = true;
	public bool bAxisY = true;
}
