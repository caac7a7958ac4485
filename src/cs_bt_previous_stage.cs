/*
 * Goes back one stage: the label shows "current/total" every frame, and a finger down jumps to
 * level 0 of the previous stage when one exists.
 */
using UnityEngine;

public class cs_bt_previous_stage : MonoBehaviour {

	private GameObject goManager;
	
	private cs_manager csManager;
	
	private GameObject goText;
	
	private TextMesh t;
	
	private int iStCount;
	
	private int iStCur;
	
	
	void Start () {
		
		goManager = GameObject.Find ("em_manager");
		
		csManager = (cs_manager)goManager.GetComponent ("cs_manager");
		
		
		goText = csManager.getChildGameObject(gameObject, "New Text");
		
		t = goText.GetComponent(typeof(TextMesh)) as TextMesh;
		
	}
	
	void Update(){
		
		t.text = "" + (cs_manager.iCurStageid+1).ToString() + "/" + csManager.getStageSetCount().ToString();
	}
	
	
	
	void OnFingerDown (FingerDownEvent fdE)
	{
		
		goManager = GameObject.Find ("em_manager");
		
		csManager = (cs_manager)goManager.GetComponent ("cs_manager");
		
		iStCount = csManager.getStageSetCount ();
		
		iStCur = cs_manager.iCurStageid; 
		
		int iNextStage = iStCur - 1;
		// From stage id 0 the target is -1 and the press is ignored; from id 3 it loads stage 2
		// and the label shows "3/N".
		if (0 <= iNextStage && iNextStage < iStCount) {
			
			csManager.GotoStageLevel (iNextStage, 0);
			
			
			t.text = "" + (iNextStage+1).ToString() + "/" + iStCount.ToString();
		}
		
	}
}
