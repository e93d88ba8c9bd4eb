/*
 * One row of the boss stage list. StageSetting fills it from DataManager data for a 1-based stage
 * number, picks the portrait and star sprites, scales the portrait to fit BasicRect and shows
 * either the locked or the open layout. ClickEnterBossStage spends the stage's ticket cost and
 * starts the boss run when enough tickets are held, and otherwise shows a toast.
 */
using UnityEngine;

public class BossStageCellObject : CellBase 
{
	public UILabel		CellTitle;

	public UILabel		ScoreTitle;
	public UILabel		PrevTitle;

	public UILabel		TicketCountLabel;

	public int			mStageIndex;
	
	public long			mScore;
	public int			mStep;

	public int			mTicketCount;

	public GameObject	LockParent;
	public GameObject	OpenParent;

	public UIWidget		BasicRect;

	public UISprite		MonsterSprite;

	public GameObject	QuestionMark;
	public UILabel		LockLabel;

	public UILabel		JoinLabel;

	public UISprite[]	StarObjects;

	private  string	numberFormat	= "{0:#,##0}";
	private	string	titleFormat		= "제 {0}보스";

	void Start()
	{
		HDTextLanguage.TextManager.instance.SetFont(CellTitle);
		HDTextLanguage.TextManager.instance.SetFont(ScoreTitle);
		HDTextLanguage.TextManager.instance.SetFont(PrevTitle);
		HDTextLanguage.TextManager.instance.SetFont(JoinLabel);
		HDTextLanguage.TextManager.instance.SetFont(TicketCountLabel);
		HDTextLanguage.TextManager.instance.SetFont(LockLabel);


		JoinLabel.text		= HDTextLanguage.TextManager.instance.GetText("BossStageCell_EnterText");
		ScoreTitle.text		= HDTextLanguage.TextManager.instance.GetText("BossStageCell_BestScoreText");
	}

	public void StageSetting(int Stage, bool Lockflag)
	{
		mStageIndex 	= Stage;

		mScore			= DataManager.instance.vWorldBossStageData	[mStageIndex - 1].nBestScore;
		// This is the stored best step plus one, and the star tiers below test it. A stored step
		// of 4 gives an mStep of 5.
		mStep			= DataManager.instance.vWorldBossStageData	[mStageIndex - 1].nBestStep + 1;

		mTicketCount	= DataManager.instance.vWorldBossMonsterInfo[mStageIndex - 1].nNeedTicketValue;

		CellTitle.text	= string.Format(HDTextLanguage.TextManager.instance.GetText("BossStageCell_TitleText"), mStageIndex);

		PrevTitle.text		= string.Format(numberFormat, mScore);
	
		// The ticket cost is shown negated, so a cost of 3 reads -3.
		TicketCountLabel.text	= (-mTicketCount).ToString();


		// Portraits cycle every ten stages: stage 7 uses bossSprite7, stage 13 uses bossSprite3,
		// and stages 10 and 20 use bossSprite10.
		if(mStageIndex % 10 == 0)
		{
			MonsterSprite.spriteName	= "bossSprite10";
		}
		else
		{
			MonsterSprite.spriteName	= "bossSprite" + mStageIndex % 10;
		}

		// The star tiers by mStep are: below 5, 5 to 9, 10 to 19, and 20 or more. The middle two
		// tiers set only the first one or two entries of StarObjects and leave the rest as they
		// were.
		if(mStep < 5)
		{
			for(int i = 0; i < 3; i++)
			{
				StarObjects[i].spriteName	= "ui_boss_26";
			}
		}
		else if(mStep >= 5 && mStep < 10)
		{
			for(int i = 0; i < 1; i++)
			{
				StarObjects[i].spriteName	= "ui_boss_27";
			}
		}
		else if(mStep >= 10 && mStep < 20)
		{
			for(int i = 0; i < 2; i++)
			{
				StarObjects[i].spriteName	= "ui_boss_27";
			}
		}
		else
		{
			for(int i = 0; i < 3; i++)
			{
				StarObjects[i].spriteName	= "ui_boss_28";
			}
		}

		
		EquipSpriteSetting();

		if(Lockflag == true)
		{
			OpenParent.SetActive(false);
			LockParent.SetActive(true);

			MonsterSprite.color		= new Color(0f, 0f, 0f);
			QuestionMark.SetActive(true);
			// The lock text receives (stage - 1) × 100, for example 400 for stage 5.
			LockLabel.text			= string.Format(HDTextLanguage.TextManager.instance.GetText("BossStageCell_LockText"), (mStageIndex - 1) * 100);
		}
		else
		{
			OpenParent.SetActive(true);
			LockParent.SetActive(false);

			MonsterSprite.color			= new Color(1f, 1f, 1f);
			QuestionMark.SetActive(false);
		}
	}

	private void EquipSpriteSetting()
	{
		MonsterSprite.MakePixelPerfect();
		
		float	ratio	= 1f;

		// The portrait is first scaled to the box width, less 0.05 of the ratio, then shrunk to
		// fit if it became as tall as the box. For a 100×100 sprite in a 200×200 box, the ratio is
		// 2 - 0.05 = 1.95, which gives 195×195 with no second step.
		if(MonsterSprite.width <= MonsterSprite.height)
		{
			ratio	= BasicRect.width / (float)MonsterSprite.width - 0.05f;
		}
		else
		{
			ratio	= BasicRect.height / (float)MonsterSprite.height - 0.05f;
		}
		
		MonsterSprite.width		= (int)(MonsterSprite.width * ratio);
		MonsterSprite.height	= (int)(MonsterSprite.height * ratio);
		
		if(MonsterSprite.height >= BasicRect.height)
		{
			ratio					= BasicRect.height / (float)MonsterSprite.height;
			
			MonsterSprite.width		= (int)(MonsterSprite.width * ratio);
			MonsterSprite.height	= (int)(MonsterSprite.height * ratio);
		}
	}

	void Update()
	{
	}

	public void ClickEnterBossStage()
	{
		// Tickets are spent and BossStageIndex is set before GoBossWave(0), so the boss run and
		// the result popup later read this stage.
		if(mTicketCount <= DataManager.instance.BossTicket)
		{
			DataManager.instance.UseTicket(mTicketCount);

			DataManager.instance.BossStageIndex	= mStageIndex;

			DataManager.instance.GoBossWave(0);

			DormeBex.PopupManager.instance.CloseAllPopup();
		}
		else
		{
			DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("BossLessTicketText"));
		}
	}

}
