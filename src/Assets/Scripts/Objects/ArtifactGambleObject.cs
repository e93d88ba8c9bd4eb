/*
 * Shows one artifact won from a gamble, shown as a closed box until the player touches it. Setting
 * loads the artifact's sprite, grade sprite and name from DataManager for a given type and grade.
 * Setting must run before opening, because the reveal reads the level and grade it stored.
 * ClickTouchButton opens the box once OpenCelomonyEndFlag has been set from outside, plays the
 * open effect and tells the package popup. About 0.3 s later, Update swaps the box for the
 * revealed artifact.
 */
using DefineStruct;
using HDTextLanguage;
using UnityEngine;

public class ArtifactGambleObject : MonoBehaviour
{
	public UILabel NameLabel;

	public UILabel TouchLabel;

	public UISprite mMainSprite;

	public UISprite mGradeSprite;

	public GameObject TouchButtonObject;

	public GameObject BoxObject;

	public RectEffectScript[] SSRectEffect;

	public ParticleSystem OpenEffect;

	private ArtifactDataChild mADC;

	private ArtifactGradeInfo mAGI;

	private DataManager DM;

	public ArtifactGamblePackagePopup AGPP;

	private float OpenTime;

	private bool OpenFlag;

	private bool OpenCompleteFlag;

	public GameObject LevelUpObject;

	public UILabel LevelUpLabel;

	public bool OpenCelomonyEndFlag;

	private void Awake()
	{
		DM = DataManager.instance;
		TextManager.instance.SetFont(NameLabel);
		TextManager.instance.SetFont(TouchLabel);
		TextManager.instance.SetFont(LevelUpLabel);
		TouchLabel.text = TextManager.instance.GetText("TouchMeText");
		LevelUpLabel.text = TextManager.instance.GetText("Common_LevelUp");
	}

	private void Start()
	{
		OpenCompleteFlag = false;
	}

	private void Update()
	{
		// Runs on the first frame more than 0.3 s of real time after the click;
		// realtimeSinceStartup ignores timeScale. Clearing OpenFlag at the end makes the reveal
		// happen once.
		if (OpenFlag && Time.realtimeSinceStartup - OpenTime > 0.3f)
		{
			NameLabel.gameObject.SetActive(true);
			mMainSprite.gameObject.SetActive(true);
			// The level-up badge appears only when this artifact's level is above 1.
			if (mADC.mLevel > 1)
			{
				LevelUpObject.SetActive(true);
			}
			// An SS grade starts the two rect effects from opposite corners; any other grade hides
			// both.
			if (mADC.mGrade == DefineEnum.ArtifactGradeType.SS)
			{
				SSRectEffect[0].PosSetting(RectEffectScript.RectEffectStartPos.TopLeft);
				SSRectEffect[1].PosSetting(RectEffectScript.RectEffectStartPos.BottomRight);
			}
			else
			{
				SSRectEffect[0].gameObject.SetActive(false);
				SSRectEffect[1].gameObject.SetActive(false);
			}
			BoxObject.SetActive(false);
			TouchButtonObject.SetActive(false);
			TouchLabel.gameObject.SetActive(false);
			OpenFlag = false;
		}
	}

	public void Setting(DefineEnum.ArtifactType aType, DefineEnum.ArtifactGradeType gType)
	{
		mADC = DM.mArtifactDataList[aType].vData[gType];
		mAGI = DM.mArtifactInfoList[aType];
		mMainSprite.spriteName = mAGI.strArtifactSpriteName;
		mGradeSprite.spriteName = DM.GetArtifactGradeSpriteName(gType);
		NameLabel.text = TextManager.instance.GetText(mAGI.strArtifactName);
	}

	public void ClickTouchButton()
	{
		// OpenCompleteFlag is reset only in Start, so each object can be opened once.
		if (OpenCelomonyEndFlag && !OpenCompleteFlag)
		{
			OpenTime = Time.realtimeSinceStartup;
			OpenEffect.gameObject.SetActive(true);
			// Calling Stop before Play restarts the particle from its beginning even if it is
			// still playing.
			OpenEffect.Stop();
			OpenEffect.Play();
			OpenFlag = true;
			OpenCompleteFlag = true;
			AGPP.CompleteOpen();
		}
	}

	public void EffectOff()
	{
		SSRectEffect[0].gameObject.SetActive(false);
		SSRectEffect[1].gameObject.SetActive(false);
	}
}
