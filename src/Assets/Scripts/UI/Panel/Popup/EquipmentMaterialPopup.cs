/*
 * Runs a gem-funded equipment-material draw: GambleMaterial picks one of four material types and a
 * quantity scaled by the highest revival wave, credits it through DataManager, then starts the
 * EquipmentMaterialRoulette coroutine. The roulette spins the material sprites through two eased
 * phases built by ListInitialize. When it stops, CounRoulette starts one RandomSelectCount
 * coroutine per digit of the quantity, staggered by compelteTimes. EndGetLabelSetting waits for
 * the last digit, writes the result text and clears ingFlag, which GetMaterial checks before
 * allowing the popup to close.
 */
using UnityEngine;
using DormeBex;
using DefineEnum;
using DefineStruct;
using System.Collections;
using System.Collections.Generic;

public class EquipmentMaterialPopup : PopupBase
{
	/// <summary>
	/// Phases read by EquipmentMaterialRoulette; Start spins the strip and switches itself to End,
	/// which eases the strip the other way and finishes the roulette.
	/// </summary>
	private enum GambleState
	{
		Start,
		Rotate,
		End
	};
	public UISprite EquipBackgroundSprite;
	
	public UILabel GetLabel;
	public UILabel GetButtonLabel;

	public UISprite[] EquipmentMaterialSprites;

	public Transform[] EquipmentMaterialsTransform;
	public UILabel[] MaterialCountLabel;

	public UIPanel CellPanel;
	
	/// <summary>
	/// Drawn material type, 0 to 3; it selects the log detail, the dropped item, the stop offset of
	/// the roulette and the result text.
	/// </summary>
	private int materialRandomSeed;

	/// <summary>
	/// Number of eased steps per roulette phase and of entries in PercentList; one step is played
	/// per rendered frame.
	/// </summary>
	private int frame = 40;

	List<float> PercentList;

	float fheightRatio;
	/// <summary>
	/// Row pitch of the roulette strip; it equals the first material sprite's height after
	/// MakePixelPerfect, because the ratio is multiplied back by the same 132.
	/// </summary>
	float fFixHeight;
	GambleState state;

	/// <summary>
	/// Quantity awarded, capped at 999999 so it never needs more than the six digits CounRoulette
	/// can count.
	/// </summary>
	int nResultCount;

	/// <summary>
	/// Seconds each digit flickers, and also the stagger between successive digits.
	/// </summary>
	float compelteTimes = 0.25f;

	/// <summary>
	/// True from GambleMaterial until EndGetLabelSetting shows the result.
	/// </summary>
	bool ingFlag;
	protected override void InitializePopup()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType(PopupAnimationType.Scale2);

		PercentList = new List<float>();

		// Draws the scrolling cells one panel depth and 20 render-queue slots above this popup's
		// own panel, so they appear over its background.
		CellPanel.depth = GetComponent<UIPanel>().depth + 1;
		CellPanel.startingRenderQueue = GetComponent<UIPanel>().startingRenderQueue + 20;

		HDTextLanguage.TextManager.instance.SetFont(GetLabel);
		HDTextLanguage.TextManager.instance.SetFont(GetButtonLabel);
		
		GetButtonLabel.text=HDTextLanguage.TextManager.instance.GetText("Common_Get");
		
		for(int i=0;i<MaterialCountLabel.Length;i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(MaterialCountLabel[i]);
		}

		CellPanel.sortingOrder=1;
	}
	protected override void StartPopup()
	{

	}
	protected override void EnablePopup()
	{

	}
	protected override void DisablePopup()
	{

	}
	protected override void UpdatePopup()
	{

	}
	protected override void LateUpdatePopup()
	{

	}
	public void GetMaterial()
	{
	
		if(!ingFlag)
			ClosePopup();
	}

	public void GambleMaterial()
	{
		// Integer Random.Range excludes the upper bound, so this yields 0 to 3, one per case in
		// the switch below.
		materialRandomSeed = Random.Range(0,4);

		switch(materialRandomSeed)
		{
		case 0:
			HDLogger.Instance.Event(LogEventCategory.GEM, LogEventItem.PURCHASE_EQUIMENT_MATERIAL, LogEventDetail.EQUIPMENT_MATERIAL_WEAPON, 0);
			break;
		case 1:
			HDLogger.Instance.Event(LogEventCategory.GEM, LogEventItem.PURCHASE_EQUIMENT_MATERIAL, LogEventDetail.EQUIPMENT_MATERIAL_ARMOR, 0);
			break;
		case 2:
			HDLogger.Instance.Event(LogEventCategory.GEM, LogEventItem.PURCHASE_EQUIMENT_MATERIAL, LogEventDetail.EQUIPMENT_MATERIAL_SHIELD, 0);
			break;
		case 3:
			HDLogger.Instance.Event(LogEventCategory.GEM, LogEventItem.PURCHASE_EQUIMENT_MATERIAL, LogEventDetail.EQUIPMENT_MATERIAL_HELM, 0);
			break;
		}

		EquipmentData EquipmentMaterialData = DataManager.instance.GetEquipToIndex(materialRandomSeed);

		int WaveDown;

		// One step per started hundred of the highest revival wave: wave 250 gives 3, and wave 0
		// gives 0, which collapses the quantity range to zero.
		WaveDown = Mathf.CeilToInt((float)DataManager.instance.mHighRevivalWave / 100.0f);

		// The integer upper bound is exclusive; with WaveDown 3 and value bounds 10 and 20 the
		// count falls in 30..59.
		nResultCount =Random.Range(WaveDown * (int)CommonHeader.EquipmentMaterialValue.x, WaveDown * (int)CommonHeader.EquipmentMaterialValue.y);

		if(nResultCount>=999999)
			nResultCount=999999;


		// The reward is credited here, before any animation runs; the roulette and digit labels
		// only display it.
		DataManager.instance.AddDropItem(materialRandomSeed, nResultCount);

		for(int i=0;i<EquipmentMaterialSprites.Length;++i)
		{
			EquipmentMaterialSprites[i].MakePixelPerfect();
			EquipmentMaterialSprites[i].width=(int)(EquipBackgroundSprite.width*0.614f);
		}
		fheightRatio = EquipmentMaterialSprites[0].height/132.0f;
		fFixHeight = 132.0f * fheightRatio;	
		// Stacks the strip downward, one row apart, starting at the origin.
		EquipmentMaterialsTransform[0].localPosition = new Vector3(0,0,0);

		for(int i=1; i<EquipmentMaterialsTransform.Length; i++)
		{
			EquipmentMaterialsTransform[i].localPosition = new Vector3(0, EquipmentMaterialsTransform[i-1].localPosition.y-fFixHeight,0);
		}

		state = GambleState.Start;
		ingFlag = true;
		// Passes 4 as the strip length in rows; the roulette's position buffers also hold four
		// entries, so at most four material transforms fit.
		StartCoroutine(EquipmentMaterialRoulette(4,materialRandomSeed));
	}


	/// <summary>
	/// Counts the decimal digits of nResultCount by stepping i down from 100000 and dropping
	/// nBaseCount while the quotient is zero; i==1 forces one digit for a count of 0. For 345 the
	/// loop stops at i=100 with three digits, starts coroutines for 5, 4 and 3 at delays 0, 0.25
	/// and 0.5, so label index 0 holds the ones digit, then schedules the result text at 0.75.
	/// </summary>
	void CounRoulette()
	{
		int nBaseCount = 6;
		int n10total=10;
		int n1total=1;
		float delay=0.0f;
		for(int i=100000;i>0;i/=10)
		{
			if(nResultCount/i != 0 || i==1)
			{
				for(int j=0;j<nBaseCount;j++)
				{
					StartCoroutine(RandomSelectCount(j,nResultCount%n10total/n1total,delay));
					n10total *= 10;
					n1total*=10;
					delay+=compelteTimes;

				}


				StartCoroutine(EndGetLabelSetting(delay));
				
				break;
			}
			
			nBaseCount--;
		}
	}

	/// <summary>
	/// Waits lateTime seconds of frame time, then fills GetLabel with the localized material name
	/// and count and releases ingFlag.
	/// </summary>
	IEnumerator EndGetLabelSetting(float lateTime)
	{
		float nowTime=0.0f;
		while(nowTime<=lateTime)
		{
			nowTime+=Time.deltaTime;
			yield return null;

		}

		string materialText=string.Empty;


		switch(materialRandomSeed)
		{
		case 0:
			materialText=HDTextLanguage.TextManager.instance.GetText("MaterialText_Weapon");
			break;
		case 1:
			materialText=HDTextLanguage.TextManager.instance.GetText("MaterialText_Armor");
			break;
		case 2:
			materialText=HDTextLanguage.TextManager.instance.GetText("MaterialText_Shield");
			break;
		case 3:
			materialText=HDTextLanguage.TextManager.instance.GetText("MaterialText_Helmet");
			break;
		}		

		GetLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("EquipmentMaterialGetComment"),materialText, nResultCount);

		ingFlag=false;
	}





	/// <summary>
	/// Fills PercentList with one eased value per frame, each divided by five so the roulette can
	/// multiply back by its travel distance. The exponent rises linearly from 0 toward 60 across
	/// the frames. Each power is taken of the rate stored on the previous pass, so the first entry
	/// starts from a base of zero. The sign flip cancels the sign of five.
	/// </summary>
	public void ListInitialize(float five)
	{
		PercentList.Clear();
		float fvalue = 0;
		
		float percent=0.0f;
		
		Vector3 x = Vector3.zero;
		Vector3 y = Vector3.zero;
		for(int f=0;f<frame; f++)
		{
			percent = (float)f/(float)frame;
			
			if(percent>1)
			{
				fvalue=60;
			}
			else
			{
				fvalue=percent*60;
			}
			
			x.y = Mathf.Pow (y.y, fvalue);
			y.y = Util.instance.getAccelRate(Mathf.Abs( five), 1);
			x.y = five> 0 ? x.y : x.y *-1;		
			float fPosition= x.y/five;
			PercentList.Add(fPosition);
		}
	}
	
	/// <summary>
	/// Waits Delay seconds, then shows a random digit every 0.03 seconds until compelteTimes
	/// seconds have passed, and settles on count; index must be below MaterialCountLabel.Length.
	/// </summary>
	IEnumerator RandomSelectCount(int index,int count,float Delay)
	{
		float select=0.0f;
		float completeTime=0.0f;
		float DelayTime=0.0f;
		while(true)
		{
			
			while(DelayTime < Delay)
			{
				DelayTime +=Time.deltaTime;
				yield return null;
			}
			select+=Time.deltaTime;
			completeTime+=Time.deltaTime;
			if(select >= 0.03f)
			{
				MaterialCountLabel[index].text=Random.Range(0,10).ToString();
				select=0.0f;
			}
			
			if(completeTime >= compelteTimes)
			{
				MaterialCountLabel[index].text=count.ToString();
				yield break;
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Moves the strip in two phases of frame steps each; travel distance five is ListCount*5 rows,
	/// for example 2000 units for rows 100 high and ListCount 4.
	/// </summary>
	IEnumerator EquipmentMaterialRoulette(int ListCount, int index)
	{
		float five=fFixHeight*ListCount*5;

		ListInitialize(five);
		bool RouletteCompleteFlag = false;
		


		while(!RouletteCompleteFlag)
		{
			switch(state)
			{
			case GambleState.Start:
				int nowFrame = 0;
				
				float[] PositionAcc = new float[4];
				while(true)
				{
				for(int i=0; i<EquipmentMaterialsTransform.Length;i++)
						{
							// Each row sits at its own offset plus the eased travel; once a row
							// reaches a full row above the origin, it is pulled down ListCount
							// rows so the strip wraps.
							EquipmentMaterialsTransform[i].localPosition = new Vector3(0,fFixHeight*i+PercentList[nowFrame] * five+PositionAcc[i],0);
							
							
							if(EquipmentMaterialsTransform[i].localPosition.y>=fFixHeight)
							{
								PositionAcc[i] -=(fFixHeight*ListCount);
							}
						}
					nowFrame++;
					if(nowFrame == frame)
					{
						for(int i=0; i<EquipmentMaterialsTransform.Length;i++)
						{
							// Snaps to the full travel, factor 1, after the last eased frame.
							EquipmentMaterialsTransform[i].localPosition = new Vector3(0,fFixHeight*i+1*five+PositionAcc[i],0);
							
							if(EquipmentMaterialsTransform[i].localPosition.y>=fFixHeight)
							{
								PositionAcc[i] -=(fFixHeight*ListCount);
							}
						}
						
						state = GambleState.End;
						break;
					}
					yield return null;
				}					
				break;
			case GambleState.End:
				// End travel is shortened by index rows, so the stopping point depends on the
				// drawn material; with 100-unit rows and index 2 it is 1800.
				five=fFixHeight*ListCount*5 - (index * fFixHeight);
				
				ListInitialize(five);
				
				float[] PositionAcc2 = new float[4];
				
				
				for(int i=0; i<4; i++)
				{
					PositionAcc2[i]=fFixHeight*ListCount*5 - index * fFixHeight;
					
				}
				
				// Plays PercentList backwards, from the last frame to the first.
				int NowFrame=frame-1;
				
				while(true)
				{
					for(int i=0; i<EquipmentMaterialsTransform.Length; i++)
					{
						EquipmentMaterialsTransform[i].localPosition = new Vector3(0, fFixHeight*i + PositionAcc2[i] -PercentList[NowFrame] * five, 0);
						
						if(EquipmentMaterialsTransform[i].localPosition.y>=fFixHeight)
						{
							PositionAcc2[i] -=(fFixHeight*ListCount);
						}	
						
						
					}
					
					NowFrame--;
					if(NowFrame==-1)
					{
						
						
						RouletteCompleteFlag=true;
						
						// Digit animation starts only after the strip has stopped.
						CounRoulette();
						
						break;
					}
					yield return null;
				}
				
				break;				
			}
			yield return null;
		}
	}
}
