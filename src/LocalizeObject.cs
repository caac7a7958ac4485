/*
 * Swaps its object's text and sprite for the device language once at Start, with Korean, Japanese
 * and a default English branch. Text is replaced only when the matching string is non-empty, so a
 * blank field keeps the text authored in the scene.
 */
using UnityEngine;

public class LocalizeObject : MonoBehaviour {

	public string engtext; // eng text
	public string kortext; // kor text
	public string jptext; // japan text

	public string engImage;
	public string korImage;
	public string jpImage;
	public bool ImageAuto = true;

	void Start () {

		tk2dTextMesh MyText;

		MyText = this.transform.GetComponent<tk2dTextMesh>();
		
		if(MyText!=null)
		{
			if(Application.systemLanguage==SystemLanguage.Korean) // korea
			{

				if(!string.IsNullOrEmpty(kortext))
					MyText.text=kortext;
			}
			else if(Application.systemLanguage==SystemLanguage.Japanese) // japan
			{

				
				if(!string.IsNullOrEmpty(jptext))
					MyText.text=jptext;
			}

			else // default : eng
			{

				
				if(!string.IsNullOrEmpty(engtext))
					MyText.text=engtext;
			}


		}





		//Image

		tk2dSprite MyImage;

		MyImage = this.transform.GetComponent<tk2dSprite>();

		if(MyImage!=null)
		{
			if(Application.systemLanguage==SystemLanguage.Korean) // korea
			{

				// With ImageAuto, looks for a sprite named after the current one plus "_kr", e.g.
				// "title" becomes "title_kr", and switches only when the returned id is above 0.
				if(ImageAuto)
				{
					korImage = MyImage.GetCurrentSpriteDef().name + "_kr";

					if(MyImage.GetSpriteIdByName(korImage) > 0 )
					{

						MyImage.SetSprite(korImage);
					}
				}
				else
				{
					// Without ImageAuto, the name set in the inspector is used as given.
					if(korImage!=null)

						MyImage.SetSprite(korImage);
				}
			}
			else if(Application.systemLanguage==SystemLanguage.Japanese) // japan
			{

				if(ImageAuto)
				{
					jpImage = MyImage.GetCurrentSpriteDef().name + "_jp";
					
					if(MyImage.GetSpriteIdByName(jpImage) > 0 )
					{
						
						MyImage.SetSprite(jpImage);
					}
				}
				else
				{
					if(jpImage!=null)
						
						MyImage.SetSprite(jpImage);
				}
			}
			else // default : eng
			{
				// English keeps the current sprite unless ImageAuto is off and engImage is set.
				if(ImageAuto == false && engImage !=null)

					MyImage.SetSprite(engImage);
			}


		}




	}
	


}
