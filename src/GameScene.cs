/*
 * Handles the in-game buttons: back chooses the selection scene by the unlimited-mode flag, reload
 * clears the hint and restarts, and the hint button shows a charge message when no hints are saved
 * or shows a hint otherwise. refresh and saveHint1Up keep the on-screen counter equal to the saved
 * count.
 */
using UnityEngine;

public class GameScene : MonoBehaviour {

	public cs_manager csManager;

	public cs_hint csHint;

	public cs_info csInfo;

	public tk2dTextMesh tktxHintCount; 


	void backClick(GameObject g)
	{
		if(cs_manager.bModeUnlimited) {

			Application.LoadLevel("sc_selectstage");

		}else{

			Application.LoadLevel("sc_selectlevel");

			
		}

	}

	void reloadClick(GameObject g)
	{
		csHint.skipHint();

		csManager.beginRetryUser();

	}

	void hintClick(GameObject g)
	{
		int iHintCount = csHint.getHintSavedCount();

		if(iHintCount <= 0)
		{
			csInfo.sendMsg("oven_local_infotxt_chargehint");
		}
		else{
			csHint.refreshHint();
		}
	}

	public void refresh()
	{
		int iHintCount = csHint.getHintSavedCount();

		tktxHintCount.text = "" + iHintCount;
	}

	public void saveHint1Up()
	{
		int iHintCount = csHint.getHintSavedCount();

		// Adds one hint, e.g. a saved 3 becomes 4, written back and displayed.
		iHintCount++;
		
		csHint.saveHintSavedCount(iHintCount);

		tktxHintCount.text = "" + iHintCount;
	}
}
