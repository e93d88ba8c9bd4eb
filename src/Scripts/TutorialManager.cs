/*
 * Runs the in-game tutorial. TutorialStart clones speech balloons from the m_tObject prefab and
 * parents each one to a UI element. It offsets each balloon from sprite sizes, gives it localized
 * text and adds it to TutorialObjectList under a numeric m_nIndex. Other steps start coroutines
 * that slide UI panels, or that frame one button each frame with the four ForceCollider objects
 * and the HandPointing marker. TutorialEnd removes a step's balloons by index range and sets
 * progress flags in DataManager. For Part6 it also moves CharacterUpgradeType through the wave
 * level-up steps, calling TutorialStart again or falling through to NextStage when gold is short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using LitJson;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Live balloons from all running steps. TutorialEnd finds a step's balloons only by m_nIndex
	/// range (Part1 0–3, Part2 20–22, Part3 30–31, Part4 40–43), so a new balloon must take an
	/// index inside its step's range.
	/// </summary>
	public List<TutorialObject> TutorialObjectList;

	/// <summary>
	/// Prefab cloned for every balloon; each clone gets its arrow flags, parent, position, label
	/// and index set before it is added to the list.
	/// </summary>
	public TutorialObject m_tObject;
	
	public Transform Wave;
	public Transform AutoNext;

	public Transform LeftTouch;
	public Transform RightTouch;
	public Transform SkillUseTab;
	public Transform StoryTab;
	public Transform CharacterTab;
	public Transform EquipTab;
	public Transform GameTouch;
	public Transform LeftHealButton;
	public Transform RightAttackButton;

	/// <summary>
	/// Four frame pieces placed by ForceRectSetting in the order top-left, top-right, bottom-right,
	/// bottom-left, so the array needs at least four entries.
	/// </summary>
	public GameObject[] ForceCollider;
	/// <summary>
	/// Turned on by each tracking coroutine and turned off only by TutorialEnd for Part5, NextStage
	/// and Part6.
	/// </summary>
	public GameObject ForcePanel;

	public Transform Weapon;
	public Transform HandPointing;
	public Transform CharacterTabParent;
	public Transform CharacterTabPanel;
	public UIPanel CharacterTabUIPanel;

	/// <summary>
	/// Baseline local y of CharacterTabPanel; MoveCharacterCell moves CharacterTab to this value
	/// plus its argument, not relative to where the tab is now.
	/// </summary>
	float ChaaracterY;
	bool CharacterYInitFlag = false;
	/// <summary>
	/// Current step of the wave level-up chain. Only the Wave1LevelUp start and the Part6 end set
	/// it, and Part6liveMove reads it to choose between character and pet cell components.
	/// </summary>
	public DefineEnum.TutorialType CharacterUpgradeType;

	static TutorialManager _instance = null;

	/// <summary>
	/// Lazily resolved singleton: the first scene instance found is cached, and a fresh one is
	/// created only when none exists.
	/// </summary>
	public static TutorialManager instance
	{
		get{
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
				if (_instance == null)
				{
					// The fallback container survives scene loads; its new component has none of
					// the inspector fields assigned.
					GameObject container = new GameObject("TutorialManager");
					DontDestroyOnLoad(container);
					_instance = container.AddComponent(typeof(TutorialManager)) as TutorialManager;
				}
			}
			return _instance;
		}
	}
	// Use this for initialization
	void Awake()
	{
		// First baseline read; Update may replace it once.
		ChaaracterY = CharacterTabPanel.localPosition.y;
	}

	void Update()
	{
		// Takes the baseline again, once, on the first frame the clipping panel's object is
		// active, and keeps that value for the rest of the component's life.
		if(CharacterTabUIPanel.gameObject.activeSelf && !CharacterYInitFlag)
		{
			ChaaracterY = CharacterTabPanel.localPosition.y;
			CharacterYInitFlag = true;
		}
	}

	public void TutorialStart(DefineEnum.TutorialType type)
	{
		// Every tutorial step is skipped once the revival count is above zero.
		if(DataManager.instance.mRevivalCount > 0)
			return;

		switch(type)
		{

		case DefineEnum.TutorialType.Part1:
		{
			// Part1 starts with balloon index 0; StoryCell adds indexes 2 and 3 once the first
			// story cell exists, and TutorialEnd(Part1) clears 0–3 together.
			TutorialObject tObject = Instantiate(m_tObject, Vector3.zero, Quaternion.identity) as TutorialObject;
			tObject.arrowActive [(int)DefineEnum.TutorialArrow.RightDown] = true;
			tObject.transform.parent = Wave;
			
			Util.instance.setScale(tObject.gameObject,new Vector3(1.0f,1.0f,1.0f));
			// The scale is read back after setScale, so all offsets below follow whatever scale
			// that call left on the balloon.
			float parentScale = tObject.transform.localScale.x;
			// Puts the arrow tip under the Wave sprite. Example: balloon 200×100, arrow 40 wide
			// and 30 high, scale 1, Wave height 400 gives X = -100 + 15 = -85 and Y = -50 - 20 -
			// 40 = -110.
			float X = -tObject.GetComponent<UISprite>().width*parentScale*0.5f+tObject.Arrow[(int)DefineEnum.TutorialArrow.RightDown].GetComponent<UISprite>().height*parentScale*0.5f;
			float Y = -tObject.GetComponent<UISprite>().height*parentScale*0.5f-Wave.gameObject.GetComponent<UISprite>().height*0.05f-tObject.Arrow[(int)DefineEnum.TutorialArrow.RightDown].GetComponent<UISprite>().width *parentScale;
			tObject.transform.localPosition = new Vector3(X,Y,0.0f);
			
			tObject.LabelSetting(HDTextLanguage.TextManager.instance.GetText("Tutorial_Part1"));
			tObject.ArrowActiveSetting();
			tObject.m_nIndex = 0;
			TutorialObjectList.Add(tObject);

			StartCoroutine(StoryCell());
		}
			break;

		case DefineEnum.TutorialType.Part2_1:
		{
			// Part2_1 places indexes 20 and 21 over the left and right touch areas;
			// LeftRightButton removes both after five seconds.
			TutorialObject tObject = Instantiate(m_tObject, Vector3.zero, Quaternion.identity) as TutorialObject;
			tObject.arrowActive [(int)DefineEnum.TutorialArrow.LeftUp] = true;
			tObject.transform.parent = LeftTouch;
			
			Util.instance.setScale(tObject.gameObject,new Vector3(1.0f,1.0f,1.0f));
			float parentScale = tObject.transform.localScale.x;
			float X = tObject.GetComponent<UISprite>().width*parentScale*0.3f;
			float Y = tObject.GetComponent<UISprite>().height*parentScale*0.5f+tObject.Arrow[(int)DefineEnum.TutorialArrow.RightDown].GetComponent<UISprite>().width*parentScale;
			tObject.transform.localPosition = new Vector3(X,Y,0.0f);
			
			tObject.LabelSetting(HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_1"));
			tObject.ArrowActiveSetting();
			tObject.m_nIndex = 20;
			TutorialObjectList.Add(tObject);

			TutorialObject tObject2 = Instantiate(m_tObject, Vector3.zero, Quaternion.identity) as TutorialObject;
			tObject2.arrowActive [(int)DefineEnum.TutorialArrow.RightUp] = true;
			tObject2.transform.parent = RightTouch;
			
			Util.instance.setScale(tObject2.gameObject,new Vector3(1.0f,1.0f,1.0f));
			float parentScale2 = tObject2.transform.localScale.x;
			float X2 = tObject2.GetComponent<UISprite>().width*parentScale2*0.3f;
			float Y2 = tObject2.GetComponent<UISprite>().height*parentScale2*0.5f+tObject2.Arrow[(int)DefineEnum.TutorialArrow.RightDown].GetComponent<UISprite>().width*parentScale2;
			tObject2.transform.localPosition = new Vector3(X2,Y2,0.0f);
			
			tObject2.LabelSetting(HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_2"));
			tObject2.ArrowActiveSetting();
			tObject2.m_nIndex = 21;
			TutorialObjectList.Add(tObject2);
			
			// Ends this step on a timer, not on player input.
			StartCoroutine(LeftRightButton(type));

		}

			break;

		case DefineEnum.TutorialType.Part2_3:
		{
			TutorialObject tObject = Instantiate(m_tObject, Vector3.zero, Quaternion.identity) as TutorialObject;
			tObject.arrowActive [(int)DefineEnum.TutorialArrow.LeftUp] = true;
			tObject.transform.parent = LeftHealButton;
			
			Util.instance.setScale(tObject.gameObject,new Vector3(1.0f,1.0f,1.0f));
			float parentScale = tObject.transform.localScale.x;
			float X = tObject.GetComponent<UISprite>().width*parentScale*0.3f;
			float Y = tObject.GetComponent<UISprite>().height*parentScale*0.5f+tObject.Arrow[(int)DefineEnum.TutorialArrow.RightDown].GetComponent<UISprite>().width*parentScale;
			tObject.transform.localPosition = new Vector3(X,Y,0.0f);
			
			tObject.LabelSetting(HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_3_1"));
			tObject.ArrowActiveSetting();
			tObject.m_nIndex = 20;
			TutorialObjectList.Add(tObject);
			
			TutorialObject tObject2 = Instantiate(m_tObject, Vector3.zero, Quaternion.identity) as TutorialObject;
			tObject2.arrowActive [(int)DefineEnum.TutorialArrow.LeftUp] = true;
			tObject2.transform.parent = RightAttackButton;

			Util.instance.setScale(tObject2.gameObject,new Vector3(1.0f,1.0f,1.0f));
			float parentScale2 = tObject2.transform.localScale.x;
			float X2 = tObject2.GetComponent<UISprite>().width*parentScale2*0.3f;
			float Y2 = tObject2.GetComponent<UISprite>().height*parentScale2*0.5f+tObject2.Arrow[(int)DefineEnum.TutorialArrow.RightDown].GetComponent<UISprite>().width*parentScale2;
			tObject2.transform.localPosition = new Vector3(X2,Y2,0.0f);
			
			tObject2.LabelSetting(HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_3_2"));
			tObject2.ArrowActiveSetting();
			tObject2.m_nIndex = 21;
			TutorialObjectList.Add(tObject2);

			// Opens the hidden tab bar first, so the heal and attack buttons the balloons point at
			// are on screen.
			if(DataManager.instance.m_bHideFlag == false)
			{
				DataManager.instance.GM.ClickHideTab();
			}
			
			StartCoroutine(LeftRightButton(type));		
		}
		break;

		case DefineEnum.TutorialType.Part2_2:
		{
			// Skipped while the tab bar is hidden. No timer starts here, so balloon 22 stays until
			// TutorialEnd(Part2_2) is called.
			if(DataManager.instance.m_bHideFlag)
				return;

			TutorialObject tObject = Instantiate(m_tObject, Vector3.zero, Quaternion.identity) as TutorialObject;
			tObject.arrowActive [(int)DefineEnum.TutorialArrow.RightUp] = true;
			tObject.transform.parent = SkillUseTab;
			
			Util.instance.setScale(tObject.gameObject,new Vector3(1.0f,1.0f,1.0f));
			float parentScale = tObject.transform.localScale.x;
			float X = -tObject.GetComponent<UISprite>().width*parentScale*0.5f+tObject.Arrow[(int)DefineEnum.TutorialArrow.RightUp].GetComponent<UISprite>().height*parentScale*0.5f;
			float Y = tObject.GetComponent<UISprite>().height*parentScale*0.5f-Wave.gameObject.GetComponent<UISprite>().height*0.4f+tObject.Arrow[(int)DefineEnum.TutorialArrow.RightUp].GetComponent<UISprite>().width*parentScale;
			tObject.transform.localPosition = new Vector3(X,Y,0.0f);
			
			tObject.LabelSetting(HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_2"));
			tObject.ArrowActiveSetting();
			tObject.m_nIndex = 22;
			TutorialObjectList.Add(tObject);
		}
		break;

		case DefineEnum.TutorialType.Part3:
		{
			// Needs an active object with this clone name; GameObject.Find returns null otherwise,
			// and the GetComponent call below would then throw.
			GameObject bgcell = GameObject.Find("CharacterCellObjectUp(Clone)");

			TutorialObject tObject = Instantiate(m_tObject, Vector3.zero, Quaternion.identity) as TutorialObject;
			tObject.arrowActive [(int)DefineEnum.TutorialArrow.RightDown] = true;
			GameObject buttonObject = bgcell.GetComponent<CharacerCellUpObject>().AutoUpgrade;
			tObject.transform.parent = buttonObject.transform;
			
			Util.instance.setScale(tObject.gameObject,new Vector3(1.0f,1.0f,1.0f));
			float parentScale = tObject.transform.localScale.x;
			float X = -tObject.GetComponent<UISprite>().width*parentScale*0.5f+tObject.Arrow[(int)DefineEnum.TutorialArrow.RightUp].GetComponent<UISprite>().height*parentScale*0.5f;
			float Y = tObject.GetComponent<UISprite>().height*parentScale*0.5f-buttonObject.gameObject.GetComponent<UISprite>().height
					- tObject.Arrow[(int)DefineEnum.TutorialArrow.RightDown].GetComponent<UISprite>().width*parentScale;
			tObject.transform.localPosition = new Vector3(X,Y,0.0f);
			
			tObject.LabelSetting(HDTextLanguage.TextManager.instance.GetText("Tutorial_Part3"));
			tObject.m_nIndex = 30;
			tObject.ArrowActiveSetting();
			TutorialObjectList.Add(tObject);

			// Ends the step straight away. With rightNow false, TutorialEnd marks Part3 done,
			// calls Bomb on the balloon just made and removes it from the list.
			TutorialEnd(type);
		}
		break;
		
		case DefineEnum.TutorialType.Part4:
		{
			// Slides EquipTab up by one EquipCharacter height over half a second while the four
			// balloons (indexes 40–43) are placed.
			StartCoroutine(MoveCell(GameObject.Find("EquipCharacter(Clone)").GetComponent<UISprite>().height));

			TutorialObject tObject = Instantiate(m_tObject,Vector3.zero, Quaternion.identity) as TutorialObject;
			tObject.arrowActive [(int)DefineEnum.TutorialArrow.Left] = true;
			tObject.transform.parent = Weapon;

			Util.instance.setScale(tObject.gameObject,new Vector3(1.0f,1.0f,1.0f));
			float parentScale = tObject.transform.localScale.x;
			float X = tObject.GetComponent<UISprite>().width*parentScale*0.7f + tObject.Arrow[(int)DefineEnum.TutorialArrow.Left].GetComponent<UISprite>().height*parentScale*0.5f;
			float Y = 0.0f;
			tObject.transform.localPosition = new Vector3(X,Y,0.0f);
			
			tObject.LabelSetting(HDTextLanguage.TextManager.instance.GetText("Tutorial_Part4_1"));
			tObject.m_nIndex = 40;
			tObject.ArrowActiveSetting();
			TutorialObjectList.Add(tObject);

			// The material, make and magic stone balloons all hang off the first active
			// EquipCellObject clone found.
			GameObject content = GameObject.Find("EquipCellObject(Clone)");

			TutorialObject tObject1 = Instantiate(m_tObject,Vector3.zero, Quaternion.identity) as TutorialObject;
			tObject1.arrowActive [(int)DefineEnum.TutorialArrow.RightUp] = true;
			GameObject mateBt = content.GetComponent<EquipCellScript>().MaterialBackground;
			tObject1.transform.parent = mateBt.transform;

			Util.instance.setScale(tObject1.gameObject,new Vector3(1.0f,1.0f,1.0f));
			float parentScale1 = tObject1.transform.localScale.x;
			float X1 = -tObject1.GetComponent<UISprite>().width*parentScale1*0.5f+tObject1.Arrow[(int)DefineEnum.TutorialArrow.RightUp].GetComponent<UISprite>().height*parentScale1*0.5f;
			float Y1 = tObject1.GetComponent<UISprite>().height*parentScale1*0.5f + tObject1.Arrow[(int)DefineEnum.TutorialArrow.RightUp].GetComponent<UISprite>().width*parentScale1;
			tObject1.transform.localPosition = new Vector3(X1,Y1,0.0f);
			
			tObject1.LabelSetting(HDTextLanguage.TextManager.instance.GetText("Tutorial_Part4_2"));
			tObject1.m_nIndex = 41;
			tObject1.ArrowActiveSetting();
			TutorialObjectList.Add(tObject1);

			TutorialObject tObject2 = Instantiate(m_tObject,Vector3.zero, Quaternion.identity) as TutorialObject;
			tObject2.arrowActive [(int)DefineEnum.TutorialArrow.RightUp] = true;
			GameObject MakeButton = content.GetComponent<EquipCellScript>().MakeButton.gameObject;
			tObject2.transform.parent = MakeButton.transform;

			Util.instance.setScale(tObject2.gameObject,new Vector3(1.0f,1.0f,1.0f));
			float parentScale2 = tObject2.transform.localScale.x;
			float X2 = -tObject2.GetComponent<UISprite>().width*parentScale2*0.5f+tObject2.Arrow[(int)DefineEnum.TutorialArrow.RightUp].GetComponent<UISprite>().height*parentScale2*0.5f;
			float Y2 = tObject2.GetComponent<UISprite>().height*parentScale2*0.5f + tObject2.Arrow[(int)DefineEnum.TutorialArrow.RightUp].GetComponent<UISprite>().width*parentScale2;
			tObject2.transform.localPosition = new Vector3(X2,Y2,0.0f);
			
			tObject2.LabelSetting(HDTextLanguage.TextManager.instance.GetText("Tutorial_Part4_3"));
			tObject2.m_nIndex = 42;
			tObject2.ArrowActiveSetting();
			TutorialObjectList.Add(tObject2);

			TutorialObject tObject3 = Instantiate(m_tObject,Vector3.zero, Quaternion.identity) as TutorialObject;
			tObject3.arrowActive [(int)DefineEnum.TutorialArrow.RightDown] = true;
			GameObject MagicStoneMakeButton = content.GetComponent<EquipCellScript>().MagicStoneMakeButton;
			tObject3.transform.parent = MagicStoneMakeButton.transform;
			
			Util.instance.setScale(tObject3.gameObject,new Vector3(1.0f,1.0f,1.0f));
			float parentScale3 = tObject3.transform.localScale.x;
			float X3 = -tObject3.GetComponent<UISprite>().width*parentScale3*0.5f+tObject3.Arrow[(int)DefineEnum.TutorialArrow.RightDown].GetComponent<UISprite>().height*parentScale3*0.5f;
			float Y3 = - tObject3.GetComponent<UISprite>().height*parentScale3*0.5f - tObject3.Arrow[(int)DefineEnum.TutorialArrow.RightDown].GetComponent<UISprite>().width*parentScale3;
			tObject3.transform.localPosition = new Vector3(X3,Y3,0.0f);
			
			tObject3.LabelSetting(HDTextLanguage.TextManager.instance.GetText("Tutorial_Part4_4"));
			tObject3.m_nIndex = 43;
			tObject3.ArrowActiveSetting();
			TutorialObjectList.Add(tObject3);

			// Ends immediately. On this non-rightNow path TutorialEnd calls Bomb on indexes 40–43
			// but leaves them in the list.
			TutorialEnd(type);
		}
		break;

		case DefineEnum.TutorialType.Part5:
		{
			// Plays the tab and hide-button tweens in reverse to show the tab bar before framing
			// its second button.
			if (DataManager.instance.m_bHideFlag)
			{
				DataManager.instance.GM.m_TabObject.PlayReverse();
				DataManager.instance.GM.m_HideButtonTween.PlayReverse();
			}
			StartCoroutine(Part5liveMove());
		}
		break;
			
		case DefineEnum.TutorialType.Part6:
		{
			GameObject content = GameObject.Find("CharacterCellObject(Clone)");

			StartCoroutine(Part6liveMove(content));
		}
		break;

		case DefineEnum.TutorialType.Wave1LevelUp:
		{
			// Starts the level-up chain. Only this case sets CharacterUpgradeType; the Wave2–Wave6
			// cases rely on TutorialEnd(Part6) having advanced it.
			CharacterUpgradeType = DefineEnum.TutorialType.Wave1LevelUp;
			if(DataManager.instance.m_bHideFlag)
			{
				DataManager.instance.GM.ClickCharacterStatButton();
			}
			// Absolute move: CharacterTab ends at ChaaracterY plus one CharacterCellObjectUp
			// height.
			StartCoroutine(MoveCharacterCell(GameObject.Find("CharacterCellObjectUp(Clone)").GetComponent<UISprite>().height));

			// WaveN uses CharacterCellObjects[N-1], so that list needs six entries by
			// Wave6LevelUp.
			GameObject content = DataManager.instance.CharacterCellObjects[0];
			StartCoroutine(Part6liveMove(content));
		}
		break;

		case DefineEnum.TutorialType.Wave2LevelUp:
		{
			if(DataManager.instance.m_bHideFlag)
			{
				DataManager.instance.GM.ClickCharacterStatButton();
			}
			// Relative scroll of 1.07 cell heights; a cell 100 high moves the tab 107 units up.
			StartCoroutine(MoveCharacterMoreCell(GameObject.Find("CharacterCellObject(Clone)").GetComponent<UISprite>().height*1.07f));

			GameObject content = DataManager.instance.CharacterCellObjects[1];
			StartCoroutine(Part6liveMove(content));
		}
		break;

		case DefineEnum.TutorialType.Wave3LevelUp:
		{
			if(DataManager.instance.m_bHideFlag)
			{
				DataManager.instance.GM.ClickCharacterStatButton();
			}
			StartCoroutine(MoveCharacterMoreCell(GameObject.Find("CharacterCellObject(Clone)").GetComponent<UISprite>().height*1.07f));

			GameObject content = DataManager.instance.CharacterCellObjects[2];
			StartCoroutine(Part6liveMove(content));
		}
		break;

		case DefineEnum.TutorialType.Wave4LevelUp:
		{
			if(DataManager.instance.m_bHideFlag)
			{
				DataManager.instance.GM.ClickCharacterStatButton();
			}
			StartCoroutine(MoveCharacterMoreCell(GameObject.Find("CharacterCellObject(Clone)").GetComponent<UISprite>().height*1.07f));
			
			GameObject content = DataManager.instance.CharacterCellObjects[3];
			StartCoroutine(Part6liveMove(content));
		}
		break;

		case DefineEnum.TutorialType.Wave5LevelUp:
		{
			// Unlike Wave2–4, the scroll starts before the stat button is clicked.
			StartCoroutine(MoveCharacterMoreCell(GameObject.Find("CharacterCellObject(Clone)").GetComponent<UISprite>().height*1.07f));

			if(DataManager.instance.m_bHideFlag)
			{
				DataManager.instance.GM.ClickCharacterStatButton();
			}

			GameObject content = DataManager.instance.CharacterCellObjects[4];
			StartCoroutine(Part6liveMove(content));
		}
		break;

		case DefineEnum.TutorialType.Wave6LevelUp:
		{
			// Scrolls by a pet cell height, since Part6liveMove treats Wave5 and later cells as
			// PetCellObject.
			StartCoroutine(MoveCharacterMoreCell(GameObject.Find("PetCellObject(Clone)").GetComponent<UISprite>().height*1.07f));

			if(DataManager.instance.m_bHideFlag)
			{
				DataManager.instance.GM.ClickCharacterStatButton();
			}
			
			GameObject content = DataManager.instance.CharacterCellObjects[5];
			StartCoroutine(Part6liveMove(content));
		}
		break;

		case DefineEnum.TutorialType.NextStage:
		{
			// Nothing happens if no StartButton object is active.
			GameObject content = GameObject.Find("StartButton");
			if(content != null)
			{
				StartCoroutine(NextStageMove(content));
			}
		}
		break;
		}
	}

	/// <summary>
	/// For half a second, recomputes the second tab button's position each frame so the frame and
	/// hand follow it while the tab tweens run.
	/// </summary>
	IEnumerator Part5liveMove()
	{
		float time = 0.0f;
		ForcePanel.SetActive(true);
		while(time < 0.5f)
		{
			// Counts frames in fixed-step units, not real time: with fixedDeltaTime 0.02 the loop
			// runs 25 frames, however long each frame takes.
			time += Time.fixedDeltaTime;

			// Adds up local positions down the hierarchy. This matches the button's position in
			// the shared root space only when those ancestors are unscaled and unrotated.
			Vector3 resultVec = DataManager.instance.GM.TabChildBackground.localPosition + DataManager.instance.GM.TabChildBackground2.localPosition +
								DataManager.instance.GM.TabButtonObjects[1].transform.localPosition;

			UISprite buttonSprite = DataManager.instance.GM.TabButtonObjects[1].GetComponent<UISprite>();
			ForceRectSetting(resultVec,new Vector2(buttonSprite.width,buttonSprite.height));
			HandPointing.localPosition = resultVec;
			yield return null;
		}
	}

	IEnumerator Part6liveMove(GameObject cellObject)
	{
		float time = 0.0f;
		ForcePanel.SetActive(true);
		// The step is read once, so a change to CharacterUpgradeType while the loop runs does not
		// switch the component type.
		DefineEnum.TutorialType type = CharacterUpgradeType;
		while(time < 0.5f)
		{
			time += Time.fixedDeltaTime;
			
			UISprite	buttonSprite=null;
			Vector3 resultVec = Vector3.one;
			// Relies on the wave level-up values being in order in DefineEnum: Wave1–Wave4 cells
			// carry CharacterCellObject, Wave5 and later carry PetCellObject.
			if(type < DefineEnum.TutorialType.Wave5LevelUp)
			{
				buttonSprite = cellObject.GetComponent<CharacterCellObject>().ButtonSprite;
				resultVec = DataManager.instance.GM.TabChildBackground.localPosition + DataManager.instance.GM.TabChildBackground2.localPosition +
								CharacterTabParent.localPosition + CharacterTabPanel.localPosition +
									cellObject.transform.localPosition + cellObject.GetComponent<CharacterCellObject>().UpgradeButton.transform.localPosition;
			}
			else
			{
				buttonSprite = cellObject.GetComponent<PetCellObject>().ButtonSprite;
				resultVec = DataManager.instance.GM.TabChildBackground.localPosition + DataManager.instance.GM.TabChildBackground2.localPosition +
								CharacterTabParent.localPosition + CharacterTabPanel.localPosition +
									cellObject.transform.localPosition + cellObject.GetComponent<PetCellObject>().UpgradeButton.transform.localPosition;			
			}

			ForceRectSetting(resultVec,new Vector2(buttonSprite.width,buttonSprite.height));
			HandPointing.localPosition = resultVec;
			yield return null;
		}
	}

	/// <summary>
	/// Frames StartButton for half a second with the same frame-counting loop as the other tracking
	/// coroutines.
	/// </summary>
	IEnumerator NextStageMove(GameObject cellObject)
	{
		float time = 0.0f;
		ForcePanel.SetActive(true);
		while(time < 0.5f)
		{
			time += Time.fixedDeltaTime;
			
			UISprite	buttonSprite=cellObject.GetComponent<UISprite>();
			Vector3 resultVec = Vector3.one;
			
			resultVec = cellObject.transform.localPosition;
			// Moves the frame centre left by half the button width. A button 120 wide at x = 300
			// is framed around x = 240.
			resultVec.x -= buttonSprite.width*0.5f;

			ForceRectSetting(resultVec,new Vector2(buttonSprite.width,buttonSprite.height));
			HandPointing.localPosition = resultVec;
			yield return null;
		}
	}

	/// <summary>
	/// Eases EquipTab's y from its current value to that value plus move over 0.5 s; x and z are
	/// forced to zero.
	/// </summary>
	IEnumerator MoveCell(float move)
	{
		float startTime = Time.realtimeSinceStartup;
		float percent = 0.0f;
		float Y = EquipTab.transform.localPosition.y;

		while(percent < 1.0f)
		{
			// Clamped so the final frame lands exactly on the target, and the loop exits after
			// writing it.
			percent = (float)Util.instance.GetTimePercent(startTime,0.5);
			if(percent >= 1.0f)
			{
				percent = 1.0f;
			}
			EquipTab.transform.localPosition = new Vector3 (0.0f,Y+move*percent);
			yield return null;
		}
	}
	
	IEnumerator MoveCharacterCell (float move)
	{
		float startTime = Time.realtimeSinceStartup;
		float percent = 0.0f;
		// Distance needed to reach ChaaracterY + move. For example, baseline -100, move 120 and
		// current y -50 give 20 - (-50) = 70.
		float Default = (ChaaracterY + move)-(CharacterTab.transform.localPosition.y);
		float Y = CharacterTab.transform.localPosition.y;
		Vector2 PanelCenter = CharacterTabUIPanel.clipOffset;

		while (percent < 1.0f)
		{
			percent = (float)Util.instance.GetTimePercent (startTime, 0.2f);
			if (percent >= 1.0f)
			{
				percent = 1.0f;
			}
			CharacterTab.transform.localPosition = new Vector3 (0.0f, Y + Default * percent);
			// Moves the clip offset opposite to the tab, so the clipped window stays in place on
			// screen while its content scrolls.
			CharacterTabUIPanel.clipOffset = new Vector2 (PanelCenter.x, PanelCenter.y - Default * percent);
			yield return null;
		}
	}
	/// <summary>
	/// Same 0.2 s scroll as MoveCharacterCell, but by move relative to the current y.
	/// </summary>
	IEnumerator MoveCharacterMoreCell (float move)
	{
		float startTime = Time.realtimeSinceStartup;
		float percent = 0.0f;
		float Default = (move);
		float Y = CharacterTab.transform.localPosition.y;
		Vector2 PanelCenter = CharacterTabUIPanel.clipOffset;

		while (percent < 1.0f)
		{
			percent = (float)Util.instance.GetTimePercent (startTime, 0.2f);
			if (percent >= 1.0f)
			{
				percent = 1.0f;
			}
			CharacterTab.transform.localPosition = new Vector3 (0.0f, Y + Default * percent);
			CharacterTabUIPanel.clipOffset = new Vector2 (PanelCenter.x, PanelCenter.y - Default * percent);
			yield return null;
		}
	}

	/// <summary>
	/// rightNow only matters for Part3 and Part4, choosing Delete over Bomb. Types with no case
	/// here do nothing.
	/// </summary>
	public void TutorialEnd(DefineEnum.TutorialType type, bool rightNow = false)
	{
		switch(type)
		{			
		case DefineEnum.TutorialType.Part1:
		{
			// Walks backwards so RemoveAt does not shift entries that have not been checked yet.
			for(int i = TutorialObjectList.Count-1 ; i >= 0 ; --i)
			{
				if(TutorialObjectList[i].m_nIndex >= 0 &&
				   TutorialObjectList[i].m_nIndex <= 3)
				{
					TutorialObjectList[i].Delete();
					TutorialObjectList.RemoveAt(i);
				}
			}				

			// Marks Part1 as seen in DataManager's progress array.
			DataManager.instance.m_bTutorialProgress[(int)DefineEnum.TutorialType.Part1] = true;
		}
			break;

		// Both touch tutorials share indexes 20–21; neither sets a progress flag.
		case DefineEnum.TutorialType.Part2_1:
		case DefineEnum.TutorialType.Part2_3:
		{
			for(int i = TutorialObjectList.Count-1 ; i >= 0 ; --i)
			{
				if(TutorialObjectList[i].m_nIndex >= 20 &&
				   TutorialObjectList[i].m_nIndex <= 21)
				{
					TutorialObjectList[i].Delete();
					TutorialObjectList.RemoveAt(i);
				}
			}
		}
			break;
			
		case DefineEnum.TutorialType.Part2_2:
		{
			for(int i = TutorialObjectList.Count-1 ; i >= 0 ; --i)
			{
				if(TutorialObjectList[i].m_nIndex == 22)
				{
					TutorialObjectList[i].Delete();
					TutorialObjectList.RemoveAt(i);
				}
			}
			DataManager.instance.m_bTutorialProgress[(int)DefineEnum.TutorialType.Part2_2] = true;
		}
		break;

		case DefineEnum.TutorialType.Part3:
		{
			DataManager.instance.m_bTutorialProgress[(int)DefineEnum.TutorialType.Part3] = true;
			for(int i = TutorialObjectList.Count-1 ; i >= 0 ; --i)
			{
				if(TutorialObjectList[i].m_nIndex >= 30 &&
				   TutorialObjectList[i].m_nIndex <= 31)
				{
					// Both branches drop the entry from the list; only the call made on the
					// balloon differs.
					if(rightNow)
					{
						TutorialObjectList[i].Delete();
					}
					else
					{
						TutorialObjectList[i].Bomb();
					}
					TutorialObjectList.RemoveAt(i);
				}
			}
		}
		break;

		case DefineEnum.TutorialType.Part4:
		{
			DataManager.instance.m_bTutorialProgress[(int)DefineEnum.TutorialType.Part4] = true;
			for(int i = TutorialObjectList.Count-1 ; i >= 0 ; --i)
			{
				if(TutorialObjectList[i].m_nIndex >= 40 &&
				   TutorialObjectList[i].m_nIndex <= 43)
				{
					// Only the rightNow path removes entries; after Bomb, indexes 40–43 stay in
					// TutorialObjectList.
					if(rightNow)
					{
						TutorialObjectList[i].Delete();
						TutorialObjectList.RemoveAt(i);
					}
					else
					{
						TutorialObjectList[i].Bomb();
					}
				}
			}
		}
		break;
		// The tracking frame is hidden; no progress flag is set.
		case DefineEnum.TutorialType.Part5:
		case DefineEnum.TutorialType.NextStage:
			ForcePanel.SetActive(false);
		break;
		case DefineEnum.TutorialType.Part6:
		{
			ForcePanel.SetActive(false);
			// Advances only from Wave1–Wave5. Wave6 goes to the next-stage prompt, and any other
			// value just hides the frame.
			if(CharacterUpgradeType >= DefineEnum.TutorialType.Wave1LevelUp
			   && CharacterUpgradeType < DefineEnum.TutorialType.Wave6LevelUp)
			{
				// Moves to the next enum value; the switch below assumes Wave2–Wave6 follow Wave1
				// in order.
				CharacterUpgradeType++;
				switch(CharacterUpgradeType)
				{
					case DefineEnum.TutorialType.Wave2LevelUp:
					{
						// If gold cannot pay the level-0 cost of the stat for this step, the chain
						// stops and points at the start button instead.
						if(DataManager.instance.GetHeroStatToUpgradeCostData
						   (DefineEnum.HeroStatType.Hp,0) > DataManager.instance.m_nGold)
						{
							TutorialStart(DefineEnum.TutorialType.NextStage);
							// Parks the chain on Wave6, so a later TutorialEnd(Part6) goes to the
							// next-stage branch again.
							CharacterUpgradeType = DefineEnum.TutorialType.Wave6LevelUp;
							return;
						}
					}
					break;
					case DefineEnum.TutorialType.Wave3LevelUp:
					{
						if(DataManager.instance.GetHeroStatToUpgradeCostData
						   (DefineEnum.HeroStatType.Def,0) > DataManager.instance.m_nGold)
						{
							TutorialStart(DefineEnum.TutorialType.NextStage);
							CharacterUpgradeType = DefineEnum.TutorialType.Wave6LevelUp;
							return;
						}
					}
					break;
					case DefineEnum.TutorialType.Wave4LevelUp:
					{
						if(DataManager.instance.GetHeroStatToUpgradeCostData
						   (DefineEnum.HeroStatType.CtPower,0) > DataManager.instance.m_nGold)
						{
							TutorialStart(DefineEnum.TutorialType.NextStage);
							CharacterUpgradeType = DefineEnum.TutorialType.Wave6LevelUp;
							return;
						}
					}
					break;
					case DefineEnum.TutorialType.Wave5LevelUp:
					{
						if(DataManager.instance.GetHeroStatToUpgradeCostData
						   (DefineEnum.HeroStatType.CtPower,0) > DataManager.instance.m_nGold)
						{
							TutorialStart(DefineEnum.TutorialType.NextStage);
							CharacterUpgradeType = DefineEnum.TutorialType.Wave6LevelUp;
							return;
						}
					}
					break;
					case DefineEnum.TutorialType.Wave6LevelUp:
					{
						if(DataManager.instance.GetHeroStatToUpgradeCostData
						   (DefineEnum.HeroStatType.CtPower,0) > DataManager.instance.m_nGold)
						{
							TutorialStart(DefineEnum.TutorialType.NextStage);
							CharacterUpgradeType = DefineEnum.TutorialType.Wave6LevelUp;
							return;
						}
					}
					break;
				}
				// Gold was enough, so the next wave step starts: it scrolls the character list and
				// frames the next cell's upgrade button.
				TutorialStart(CharacterUpgradeType);
			}
			else if(CharacterUpgradeType == DefineEnum.TutorialType.Wave6LevelUp)
			{
				// The last wave step is done; the start button is framed next.
				TutorialStart(DefineEnum.TutorialType.NextStage);
			}
		}
		break;
		}
	}

	/// <summary>
	/// Waits five seconds, then ends the given step through the singleton.
	/// </summary>
	IEnumerator LeftRightButton(DefineEnum.TutorialType type)
	{
		float time = 0.0f;
		while(time < 5.0f)
		{
			// Scaled time, so a time scale of zero holds the timer.
			time+= Time.deltaTime;
			yield return null;
		}
		instance.TutorialEnd(type);
	}

	/// <summary>
	/// Polls once per frame with no time limit until the first story cell exists, then adds Part1's
	/// balloons 2 and 3.
	/// </summary>
	IEnumerator StoryCell()
	{
		GameObject cellObject = null;
		while(cellObject == null)
		{
			// Needs this exact object name; the loop keeps waiting until it appears.
			cellObject = GameObject.Find("StoryCellObject(Clone): 0");
			yield return null;
		}
		{
			TutorialObject tObject = Instantiate(m_tObject, Vector3.zero, Quaternion.identity) as TutorialObject;
			tObject.arrowActive [(int)DefineEnum.TutorialArrow.RightDown] = true;
			GameObject buttonObject = cellObject.GetComponent<StoryCellObject>().MoveButton.gameObject;
			tObject.transform.parent = buttonObject.transform;

			Util.instance.setScale(tObject.gameObject,new Vector3(1.0f,1.0f,1.0f));
			float parentScale = tObject.transform.localScale.x;
			float X = -tObject.GetComponent<UISprite>().width*parentScale*0.5f+tObject.Arrow[(int)DefineEnum.TutorialArrow.RightDown].GetComponent<UISprite>().height*parentScale*0.5f;
			float Y = - tObject.GetComponent<UISprite>().height*parentScale*0.5f-buttonObject.gameObject.GetComponent<UISprite>().height*0.2f - tObject.Arrow[(int)DefineEnum.TutorialArrow.RightDown].GetComponent<UISprite>().width*parentScale;
			tObject.transform.localPosition = new Vector3(X,Y,0.0f);
			

			tObject.LabelSetting(HDTextLanguage.TextManager.instance.GetText("Tutorial_Part1_1"));
			// Index 2 sits inside Part1's 0–3 range, so TutorialEnd(Part1) removes this balloon
			// together with index 0.
			tObject.m_nIndex = 2;
			tObject.ArrowActiveSetting();
			TutorialObjectList.Add(tObject);
		}


		{
			TutorialObject tObject = Instantiate(m_tObject, Vector3.zero, Quaternion.identity) as TutorialObject;
			tObject.arrowActive [(int)DefineEnum.TutorialArrow.LeftDown] = true;
			GameObject buttonObject = cellObject.GetComponent<StoryCellObject>().ConditionBar.gameObject;
			tObject.transform.parent = buttonObject.transform;
			
			Util.instance.setScale(tObject.gameObject,new Vector3(1.0f,1.0f,1.0f));
			float parentScale = tObject.transform.localScale.x;

			// Here the label is set before the position is worked out from the balloon's sprite
			// size.
			tObject.LabelSetting(HDTextLanguage.TextManager.instance.GetText("Tutorial_Part1_2"));

			float X = tObject.GetComponent<UISprite>().width*parentScale*0.5f - tObject.Arrow[(int)DefineEnum.TutorialArrow.RightDown].GetComponent<UISprite>().height*parentScale*0.2f;
			float Y = -tObject.GetComponent<UISprite>().height*parentScale*0.5f-buttonObject.gameObject.GetComponent<UISprite>().height*0.05f-tObject.Arrow[(int)DefineEnum.TutorialArrow.RightDown].GetComponent<UISprite>().width*parentScale;
			tObject.transform.localPosition = new Vector3(X,Y,0.0f);

			tObject.m_nIndex = 3;
			tObject.ArrowActiveSetting();
			TutorialObjectList.Add(tObject);
		}
	}


	/// <summary>
	/// Places the four frame pieces on the corners of a rectangle centred at position. For centre
	/// (100,50) and size (80,40): [0] (60,70), [1] (140,70), [2] (140,30), [3] (60,30).
	/// </summary>
	public void ForceRectSetting(Vector2 position,Vector2 size)
	{
		Vector2 HalfSize = new Vector2 (size.x*0.5f, size.y*0.5f);
		ForceCollider[0].transform.localPosition = new Vector3(position.x - HalfSize.x,position.y + HalfSize.y,0.0f);
		ForceCollider[1].transform.localPosition = new Vector3(position.x + size.x- HalfSize.x,position.y + HalfSize.y,0.0f);
		ForceCollider[2].transform.localPosition = new Vector3(position.x + size.x- HalfSize.x,position.y - size.y + HalfSize.y,0.0f);
		ForceCollider[3].transform.localPosition = new Vector3(position.x - HalfSize.x,position.y - size.y + HalfSize.y,0.0f);
	}
}
