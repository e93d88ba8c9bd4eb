/*
 * Plays a story as a sequence of steps from DataManager. Each step names an image prefab and a
 * vertical target, and StoryPanel's clip region slides toward that target. PlayStory waits, loads
 * the first prefab, then advances one step at a time. When the image changes it shows NextButton;
 * if the new step's nPositionY is 0, it waits for NextStory to clear NextButtonFlag before
 * swapping prefabs. After the last step the button turns into an OK button, and CompleteFlag lets
 * NextStory close the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryPopup : DormeBex.PopupBase
{
	public UILabel NextLabel;
	public GameObject NextButton;


	public int pageNumber;

	public UIPanel StoryPanel;

	bool NextButtonFlag = false;
	bool CompleteFlag = false;

	List<DefineStruct.StoryStepData> StoryData;
	GameObject StoryObject;
	
	string strNowSpriteName = string.Empty;

	protected override void InitializePopup()
	{
        m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		pageNumber = 0;
		NextLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Next");
		HDTextLanguage.TextManager.instance.SetFont(NextLabel);
	}
	protected override void StartPopup(){}
    protected override void EnablePopup(){}
    protected override void DisablePopup(){}
    protected override void UpdatePopup(){}
    protected override void LateUpdatePopup(){}
	

	public void StorySetting(int index)
	{
		StoryPanel.depth = GetComponent<UIPanel>().depth + 1;
		StoryPanel.startingRenderQueue = GetComponent<UIPanel>().startingRenderQueue + 20;

		StoryData = DataManager.instance.GetStorySetpData(index);
		// The clip region is 720 by 1280, centered at y 1280.
		StoryPanel.baseClipRegion = new Vector4(0,1280,720,1280);

		StartCoroutine(PlayStory());
	}
	
	IEnumerator PlayStory()
	{
		float changeTime = 0;
		int nowCount = 0;
		
		float StartY=StoryPanel.baseClipRegion.y;

		while(true)
		{
			// Adds fixedDeltaTime once per rendered frame, so this wait and the 2-unit step timer
			// below count frames rather than seconds. With a 0.02 fixed step, this first wait
			// lasts about 50 frames.
			changeTime += Time.fixedDeltaTime;
			if(changeTime > 1)
			{
				break;
			}

			yield return null;
		}

		changeTime = 0;

		StoryPanel.baseClipRegion = new Vector4(0,1280,720,1280);
		// The KR country code loads from the KR subfolder; otherwise the same prefab name is
		// loaded from Prefab/Story. StoryData needs at least one step here.
		if( DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR )
		{
			StoryObject = Instantiate(Resources.Load("Prefab/Story/KR/" + StoryData[nowCount].strImageName),new Vector3(0,0,0),transform.rotation)as GameObject;
			StoryObject.transform.parent = StoryPanel.transform;
			StoryObject.transform.localScale = new Vector3(1,1,1);
			strNowSpriteName = StoryData[nowCount].strImageName;
			StartY = 1280;
		}
		else
		{
			StoryObject = Instantiate(Resources.Load("Prefab/Story/" + StoryData[nowCount].strImageName),new Vector3(0,0,0),transform.rotation)as GameObject;
			StoryObject.transform.parent = StoryPanel.transform;
			StoryObject.transform.localScale = new Vector3(1,1,1);
			strNowSpriteName = StoryData[nowCount].strImageName;
			StartY = 1280;
		}
		while(true)
		{
			changeTime += Time.fixedDeltaTime;
			if(changeTime > 2)
			{
				nowCount++;
				if(nowCount >= StoryData.Count)
				{
					NextButton.SetActive(true);
					break;
				}
				// A target of 0 arms the wait below; with any other target, a changed image is
				// swapped without waiting for a tap.
				if(StoryData[nowCount].nPositionY == 0)
					NextButtonFlag = true;
				
				if(!strNowSpriteName.Equals(StoryData[nowCount].strImageName))
				{
					NextButton.SetActive(true);
					while(NextButtonFlag)
					{
						yield return null;
					}

					if(DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
					{
						Destroy(StoryObject);
						StoryObject = Instantiate(Resources.Load("Prefab/Story/KR/" + StoryData[nowCount].strImageName),new Vector3(0,0,0),transform.rotation)as GameObject;
						StoryObject.transform.parent = StoryPanel.transform;
						StoryObject.transform.localScale = new Vector3(1,1,1);
						strNowSpriteName = StoryData[nowCount].strImageName;
					}
					else
					{
						Destroy(StoryObject);
						StoryObject = Instantiate(Resources.Load("Prefab/Story/" + StoryData[nowCount].strImageName),new Vector3(0,0,0),transform.rotation)as GameObject;
						StoryObject.transform.parent = StoryPanel.transform;
						strNowSpriteName = StoryData[nowCount].strImageName;
						
						StoryObject.transform.localScale = new Vector3(1,1,1);
					}
					
					StartY = 1280;
					
					StoryPanel.baseClipRegion = new Vector4(0,StartY,720,1280);
				}
				else
				{
					NextButton.SetActive(false);
					// Same image: the next slide starts from wherever the clip region currently
					// is.
					StartY = StoryPanel.baseClipRegion.y;
				}
				changeTime = 0;
			}
			else
			{
				// Slides over the first 0.3 units of each step, then holds. Going from a StartY of
				// 1280 toward a target of 640, a percent of 0.5 gives 960.
				float percent = changeTime/0.3f;
				percent = percent >= 1? 1:percent;
				StoryPanel.baseClipRegion = new Vector4(0,(StartY - ((StartY - StoryData[nowCount].nPositionY))*percent),720,1280);
			}

			yield return null;
		}

		NextLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");
		CompleteFlag = true;
	}

	public void NextStory()
	{
		// Releases the wait in PlayStory; the popup closes only once the last step has played, and
		// closing also unpauses the game.
		NextButtonFlag = false;
		if(CompleteFlag)
		{
			Destroy(StoryObject);
			ClosePopup();

			DataManager.instance.GamePause(false);
		}
	}
}
