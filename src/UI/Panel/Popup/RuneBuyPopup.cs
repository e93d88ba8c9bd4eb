/*
 * Runs a one-shot rune gamble. GambleMaterial picks a rune type and an amount and credits them to
 * DataManager at once. It then plays a slot-machine reel and a digit-by-digit counter only to show
 * the result. Control flows from GambleMaterial to EquipmentMaterialRoulette, which speeds the
 * reel up and then slows it to a stop offset by the chosen type. Next comes CounRoulette, which
 * starts one RandomSelectCount per digit and EndGetLabelSetting after the last. ListInitialize
 * fills PercentList, the easing curve that both reel phases read. ingFlag stays raised for the
 * whole animation, and GetMaterial will not close the popup while it is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class RuneBuyPopup : DormeBex.PopupBase
{
	public UISprite EquipBackgroundSprite;
	public UILabel GetLabel;
	public UILabel GetButtonLabel;

	public UISprite[] EquipmentMaterialSprites;
	public Transform[] EquipmentMaterialsTransform;
	public UILabel[] MaterialCountLabel;

	public UIPanel CellPanel;

	/// <summary>
	/// Chosen rune type index, 0 to 4. It is also the number of rows the reel's final stop is
	/// offset by, and the key for the one-letter code in the result text.
	/// </summary>
	int materialRandomSeed = 0;
	List<float> PercentList;

	/// <summary>
	/// Number of entries in PercentList; each reel phase advances one entry per rendered frame, so
	/// each phase lasts 40 frames.
	/// </summary>
	int frame = 40;
	float fheightRatio;
	float fFixHeight;

	GambleState state;

	int nResultCount;
	bool ingFlag = false;

	/// <summary>
	/// Seconds each digit flickers before it settles; also the stagger between one digit's start
	/// and the next.
	/// </summary>
	float compelteTimes = 0.25f;

	protected override void InitializePopup()
	{
        m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		PercentList = new List<float>();
		CellPanel.depth = GetComponent<UIPanel>().depth + 1;
		CellPanel.startingRenderQueue = GetComponent<UIPanel>().startingRenderQueue + 20;

		HDTextLanguage.TextManager.instance.SetFont(GetLabel);
		HDTextLanguage.TextManager.instance.SetFont(GetButtonLabel);
		GetButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Get");
		for(int i = 0;i<MaterialCountLabel.Length;i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(MaterialCountLabel[i]);
		}
		CellPanel.sortingOrder = 1;
	}
	protected override void StartPopup(){}
    protected override void EnablePopup(){}
    protected override void DisablePopup(){}
    protected override void UpdatePopup(){}
    protected override void LateUpdatePopup(){}
	public void GetMaterial()
	{
		if(!ingFlag)
			ClosePopup();
	}

	public void GambleMaterial()
	{
		materialRandomSeed = Random.Range(0,5);
		// Float overload of Random.Range, truncated by the cast: with a range of 10 to 20 the
		// amount is 10 to 19, and 20 only when the draw lands exactly on the upper bound.
		nResultCount = (int)Random.Range(CommonHeader.GetInstance().RuneGamblePercent.x,CommonHeader.GetInstance().RuneGamblePercent.y);

		// The reward is granted here, before any animation; the reel and counter only display the
		// result.
		DataManager.instance.AddRune((DefineEnum.RuneType)materialRandomSeed, nResultCount, true);

		for(int i = 0;i<EquipmentMaterialSprites.Length;i++)
		{
			EquipmentMaterialSprites[i].MakePixelPerfect();
			EquipmentMaterialSprites[i].width = (int)(EquipBackgroundSprite.width * 0.614f);
		}

		// fFixHeight works out to the sprite height itself: a height of 100 gives a ratio of about
		// 0.758 and a row height of 100. It is the spacing of one reel row.
		fheightRatio = EquipmentMaterialSprites[0].height / 132.0f;
		fFixHeight = 132 * fheightRatio;

		EquipmentMaterialsTransform[0].localPosition = new Vector3(0,0,0);
		for(int i = 1;i<EquipmentMaterialsTransform.Length;i++)
		{
			EquipmentMaterialsTransform[i].localPosition = 
				new Vector3(0,EquipmentMaterialsTransform[i-1].localPosition.y - fFixHeight,0);
		}
		state = GambleState.Start;
		ingFlag = true;
		StartCoroutine(EquipmentMaterialRoulette(5,materialRandomSeed));
	}
	
	void CounRoulette()
	{
		int nowViewCount = 6;
		int Square = 10;
		int preSquare = 1;
		
		float Delay = 0;
		// Skips leading zeros to find the digit count. For 345 the quotients by 100000, 10000 and
		// 1000 are zero, dropping nowViewCount from 6 to 3. At 100 the loop starts three digit
		// coroutines: label 0 gets 5 at delay 0, label 1 gets 4 at 0.25, label 2 gets 3 at 0.5.
		// The result text follows at 0.75.
		for(int i = 100000;i>0;i/=10)
		{
			if (nResultCount / i != 0)
			{
				for(int j = 0;j<nowViewCount;j++)
				{
					StartCoroutine(RandomSelectCount(j,(nResultCount%Square)/preSquare, Delay));
					Square *= 10;
					preSquare *= 10;
					Delay +=compelteTimes;
				}
				StartCoroutine(EndGetLabelSetting(Delay));
				break;
			}
			
			nowViewCount--;
		}
	}

	IEnumerator EndGetLabelSetting(float lateTime)
	{
		float nowTime = 0;
		while(nowTime <= lateTime)
		{
			nowTime += Time.deltaTime;
			yield return null;
		}
		string materialText = string.Empty;
		// Maps the rune type index to the letter passed as the first format argument; the amount
		// is the second.
		switch(materialRandomSeed)
		{
		case 0:
			materialText = "S";
			break;
		case 1:
			materialText = "C";
			break;
		case 2:
			materialText = "E";
			break;
		case 3:
			materialText = "A";
			break;
		case 4:
			materialText = "H";
			break;;
		}

		GetLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("RuneBuyPopup_Text"), materialText,nResultCount);
		// The only place ingFlag clears, which lets GetMaterial close the popup again.
		ingFlag = false;
	}


	/// <summary>
	/// Builds frame entries. Entry i is getAccelRate(|five|, 1) raised to the power 1.5·i, divided
	/// by |five|. Negating a negative five's value cancels the sign of the division. Entry 0 is
	/// Pow(0,0) = 1, that is 1/|five|, because v3PerPosition.y is still zero on the first pass.
	/// </summary>
	public void ListInitialize(float five)
	{
		PercentList.Clear();
		float y = 0;
		float x = 0;

		Vector3 v3NowPosition = Vector3.zero;
		Vector3 v3PerPosition = Vector3.zero;
		
		for(int i = 0;i<frame;i++)
		{
			x = (float)i/frame;
			
			if(x > 1f)
			{
				y = 60;
			}
			else
			{
				y = x * 60;
			}
			v3NowPosition.y = Mathf.Pow(v3PerPosition.y, y);
			
			v3PerPosition.y = Util.instance.getAccelRate(Mathf.Abs(five), 1);
			
			v3NowPosition.y = five>0?v3NowPosition.y:v3NowPosition.y * -1;
			
			float nowF = v3NowPosition.y / five;
			PercentList.Add(nowF);
		}
	}

	/// <summary>
	/// Waits Delay seconds. It then shows a random digit about every 0.03 s, and after
	/// compelteTimes more seconds writes the final digit and stops.
	/// </summary>
	IEnumerator RandomSelectCount(int index ,int count,float Delay)
	{
		float select = 0;
		float completeTime = 0;

		float DelayTime = 0;



		while(true)
		{
	
			while(DelayTime < Delay)
			{
				DelayTime += Time.deltaTime;
				yield return null;
			}

			select += Time.deltaTime;
			completeTime += Time.deltaTime;
			if (select >= 0.03f)
			{
				MaterialCountLabel[index].text = Random.Range(0,10).ToString();
				select = 0;
			}
			if(completeTime >= compelteTimes)
			{
				MaterialCountLabel[index].text = count.ToString();
				break;
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// ListCount is the number of rows in one reel cycle. PositionAcc has room for five rows, so
	/// EquipmentMaterialsTransform must hold at most five.
	/// </summary>
	IEnumerator EquipmentMaterialRoulette(int ListCount, int index)
	{
		// The Start phase spins 25 rows, which is five cycles of five rows, along the curve.
		float five = fFixHeight * ListCount * 5;
		ListInitialize(five);
		
		bool RouletteCompleteFlag = false;
		
		while(!RouletteCompleteFlag)
		{
	
			switch(state)
			{
			case GambleState.Start:
			{
				float[] PositionAcc = new float[5];
				int nowFrame = 0;
				
				while(true)
				{
					
					for(int i = 0;i<EquipmentMaterialsTransform.Length;i++)
					{
						EquipmentMaterialsTransform[i].localPosition
							= new Vector3(0,fFixHeight * i + PercentList[nowFrame] * five + PositionAcc[i],0);
						
						// A row that reaches one row height above the top is pushed down a full
						// cycle; the new offset takes effect in the next frame's assignment.
						if(EquipmentMaterialsTransform[i].localPosition.y >= fFixHeight)
						{
							PositionAcc[i] -= fFixHeight * ListCount;
						}
					}
					nowFrame++;
					if(nowFrame==frame)
					{
						for(int i = 0;i<EquipmentMaterialsTransform.Length;i++)
						{
							// The final Start frame uses a factor of exactly 1, so the spin ends
							// at the full distance.
							EquipmentMaterialsTransform[i].localPosition
								= new Vector3(0,fFixHeight * i + 1 * five + PositionAcc[i],0);
							
							if(EquipmentMaterialsTransform[i].localPosition.y >= fFixHeight)
							{
								PositionAcc[i] -= fFixHeight * ListCount;
							}
						}
						state = GambleState.End;
						break;
					}
					yield return null;
				}
			}
				break;
			case GambleState.End:
			{
				// Stops index rows short of a whole number of cycles. With index 2 and a row
				// height of 100, this phase travels 2300, which is 200 short of 2500, so the reel
				// rests shifted by two rows.
				five = fFixHeight * ListCount * 5 - index * fFixHeight;
				ListInitialize(five);
				float[] PositionAcc = new float[5];
				for(int i = 0; i<5;i++)
				{
					PositionAcc[i] = fFixHeight * ListCount * 5 - index * fFixHeight;
				}
				
				// Walks PercentList backwards, so this phase replays the Start curve in reverse.
				int nowFrame = frame - 1;
				while(true)
				{
					for(int i = 0;i<EquipmentMaterialsTransform.Length;i++)
					{
						EquipmentMaterialsTransform[i].localPosition
							= new Vector3(0,fFixHeight * i + PositionAcc[i] - PercentList[nowFrame] * five,0);
						
						if(EquipmentMaterialsTransform[i].localPosition.y >= fFixHeight)
						{
							PositionAcc[i] -= fFixHeight * ListCount;
						}
					}
					nowFrame--;
					if(nowFrame==-1)
					{
						RouletteCompleteFlag = true;
						CounRoulette();
						break;
					}
					yield return null;
				}
			}
				break;
			}
			
			yield return null;
		}
	}

	private enum GambleState
	{
		Start,
		Rotate,
		End,
	}
}
