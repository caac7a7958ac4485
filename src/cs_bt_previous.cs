/*
 * Previous-level button: a tap plays a sound, clears the hint and goes to the prior level of the
 * current stage. checkPrev reports whether the current level is not the first, and setOnOff shows
 * or hides the sprite; the tap itself checks neither visibility nor lock state.
 */
using UnityEngine;

public class cs_bt_previous : MonoBehaviour {

	public GameObject goManager;
	
	private cs_manager csManager;
		
	public GameObject goHint;
	
	private cs_hint csHint;
	
	private int iLvCount;
	private int iLvCur;
	private int iStCur;

	public tk2dSprite tkButton;
	
	
	public GameObject goBtSprite;


		
	void Start () {
		
		csManager = (cs_manager)goManager.GetComponent ("cs_manager");

		csHint = (cs_hint)goHint.GetComponent(typeof(cs_hint));

	}
	
	


	
	void OnTap(TapGesture gesture)
	{
		GameManager.Instance().Effect_sound("sound/empty01_00");

		runFunction();
	
	}

	void runFunction(){

		iLvCount = csManager.getLevelsCount();
			
		iLvCur = cs_manager.iCurLevelid;
			
		iStCur = cs_manager.iCurStageid;
			
		int iPrevLevel = iLvCur-1;
			
		// At level 0 the index is -1, so nothing happens.
		if(0 <= iPrevLevel && iPrevLevel < iLvCount){

			csHint.skipHint();

			csManager.GotoStageLevel(iStCur,iPrevLevel);

		}

	}

	public bool checkPrev()
	{

		if(cs_manager.iCurLevelid == 0)
		{
			return false;
		}else
		{
			return true;

		}

	}

	public void setOnOff(bool bOnoff)
	{
		if(bOnoff==true)
		{
			goBtSprite.SetActive(true);


		}else
		{

			goBtSprite.SetActive(false);
		}
	}
}
