/*
 * Each frame, moves a highlight object onto either the currently picked or dragged piece or a hint
 * target. It shows the agSelection child whose index matches the piece id or the hint attribute.
 */
using UnityEngine;

public class cs_selection : MonoBehaviour {

	public GameObject[] agSelection = new GameObject[10];

	private int iSelectionID = 3;

	public bool bHintMode = false;
	private GameObject goHint;
	private int iHintIdx = 3;

	void Awake() {
		// 꺼야 하고.
		for (int i = 3; i < agSelection.Length; i++) {
			agSelection[i].SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (bHintMode) {
			if (goHint != null && goHint.activeInHierarchy) {
				this.gameObject.transform.position = goHint.transform.position;
			}
		} else {
			// Outside hint mode the highlight follows a picked or dragged piece, and iSelectionID
			// remembers which slot to hide afterwards.
			if (cs_fingergesture.goCurrent != null) {
				if (cs_fingergesture.enCurState == cs_fingergesture.enStateMenu.Pick || cs_fingergesture.enCurState == cs_fingergesture.enStateMenu.Drag) {
					this.gameObject.transform.position = cs_fingergesture.goCurrent.transform.position;
					agSelection [cs_fingergesture.csCurPiece1.iID].SetActive (true);
					iSelectionID = cs_fingergesture.csCurPiece1.iID;
				} else {
					agSelection[iSelectionID].SetActive(false);
				}
			} else {
				agSelection[iSelectionID].SetActive(false);
			}
		}
	}

	public void actionHintPos(GameObject goH) {
		goHint = goH;
		this.gameObject.transform.position = goHint.transform.position;
	}

	public void actionHintAttr(int iAt) {
		// While bHintMode is set, Update follows goHint and skips the piece-tracking branch.
		iHintIdx = iAt;
		bHintMode = true;

		agSelection [iHintIdx].SetActive (true);
	}

	public void actionHintEnd() {
		bHintMode = false;
		agSelection [iHintIdx].SetActive (false);
	}
}
