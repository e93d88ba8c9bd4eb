/*
 * Shows a toast for a special mission reward. RewardSetting picks the icon from the reward type
 * and fills both labels. StartPopup sizes the icon. UpdatePopup drifts the toast upward, fades it
 * after one second and destroys its GameObject. Label and icon alpha are derived from the
 * background sprite's alpha, so fading the background fades the whole toast.
 */
using UnityEngine;

public class MissionRewardPopup : DormeBex.PopupBase {
	
	public UILabel TextLabel;
	public UILabel TitleLabel;

	public UIWidget RewardSpriteRectObject;
	public UISprite RewardSprite;

	/// <summary>
	/// Accumulated time since the toast began updating; drives both the one-second hold and the 0.3
	/// fade.
	/// </summary>
	float DeleteTime;
	
	protected override void InitializePopup ()
	{
		m_MeObject					= this.gameObject;
		m_TweenPosition				= GetComponentInChildren<TweenPosition>();
		m_TweenRotation				= GetComponentInChildren<TweenRotation>();
		m_TweenScale				= GetComponentInChildren<TweenScale>();
		m_TweenAlpha				= GetComponentInChildren<TweenAlpha>();
		m_Panel						= GetComponent<UIPanel>();
		BackgroundObject			= this.transform.FindChild("BackgroundPanel").gameObject;		
		
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Toast);
	
		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		HDTextLanguage.TextManager.instance.SetFont(TitleLabel);

	}
	/// <summary>
	/// A reward type not listed in the switch leaves the sprite name unchanged. The text label
	/// shows the reward value, a space, then localized text; for example, value 500 gives "500 "
	/// followed by that text.
	/// </summary>
	public void RewardSetting(DefineStruct.SpecialMissionInfo vSMI) {
		switch(vSMI.eMissionRewardType) {
		case DefineEnum.SpecialMissionRewardType.Gold:
			RewardSprite.spriteName = "ui_12";
			break;
		case DefineEnum.SpecialMissionRewardType.MagicStone:
			RewardSprite.spriteName = "ui_14";
			break;
		case DefineEnum.SpecialMissionRewardType.EquipWeaponMaterial:
			RewardSprite.spriteName = "equipment_ui_11";
			break;
		case DefineEnum.SpecialMissionRewardType.EquipArmorMaterial:
			RewardSprite.spriteName = "equipment_ui_12";
			break;
		case DefineEnum.SpecialMissionRewardType.EquipHelmetMaterial:
			RewardSprite.spriteName = "equipment_ui_14";
			break;
		case DefineEnum.SpecialMissionRewardType.EquipShieldMaterial:
			RewardSprite.spriteName = "equipment_ui_13";
			break;
		case DefineEnum.SpecialMissionRewardType.BuffAutoSwordAttack:
			RewardSprite.spriteName = "ui_store_4";
			break;
		case DefineEnum.SpecialMissionRewardType.BuffAutoSkill:
			RewardSprite.spriteName = "ui_store_3";
			// This case resizes the icon immediately; StartPopup resizes it again for every reward
			// type.
			EquipNextSpriteSetting();
			break;
		case DefineEnum.SpecialMissionRewardType.BuffAutoHeal:
			RewardSprite.spriteName = "ui_store_5";
			break;
		case DefineEnum.SpecialMissionRewardType.BuffGameSpeed2X:
			RewardSprite.spriteName = "ui_store_6";
			break;
		case DefineEnum.SpecialMissionRewardType.BuffGold2X:
			RewardSprite.spriteName = "ui_store_7";
			break;
		case DefineEnum.SpecialMissionRewardType.RuneA:
			RewardSprite.spriteName = "ui_runic_3";
			break;
		case DefineEnum.SpecialMissionRewardType.RuneC:
			RewardSprite.spriteName = "ui_runic_5";
			break;
		case DefineEnum.SpecialMissionRewardType.RuneE:
			RewardSprite.spriteName = "ui_runic_2";
			break;
		case DefineEnum.SpecialMissionRewardType.RuneH:
			RewardSprite.spriteName = "ui_runic_4";
			break;
		case DefineEnum.SpecialMissionRewardType.RuneS:
			RewardSprite.spriteName = "ui_runic_1";
			break;
		}
		TextLabel.text = vSMI.nMissionRewardValue.ToString() + " " + HDTextLanguage.TextManager.instance.GetText("MissionRewardGetText");
		TitleLabel.text = HDTextLanguage.TextManager.instance.GetText("SpecialMissionTitle") + " "+HDTextLanguage.TextManager.instance.GetText("SpecialMissionRewardTitle");
	}
	
	protected override void StartPopup ()
	{
		EquipNextSpriteSetting();
	}
	
	protected override void EnablePopup ()
	{
	}	
	
	protected override void DisablePopup ()
	{
	}	
	
	protected override	void	UpdatePopup()
	{
		// Each call adds the fixed time step, and the 1.0 and 0.3 thresholds below are compared
		// against this running sum.
		DeleteTime += Time.fixedDeltaTime;
		// Rises 40 units per second of accumulated time.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 40.0f * Time.fixedDeltaTime, transform.localPosition.z);
		// Dividing by 0.733, the background's starting alpha, maps it onto 0..1 for the content:
		// 0.733 gives 1 and 0.3665 gives 0.5.
		TextLabel.alpha = BackgroudnSprite.alpha  / 0.733f;
		RewardSprite.alpha = BackgroudnSprite.alpha  / 0.733f;
		TitleLabel.alpha = TextLabel.alpha;

		if(DeleteTime >= 1.0f) {
			// After one second the background fades over 0.3 seconds. At DeleteTime 1.15,
			// AlphaPercent is 0.5 and the background alpha is 0.3665.
			float AlphaPercent = (DeleteTime - 1.0f) / 0.3f;
			BackgroudnSprite.alpha = 0.733f - 0.733f * AlphaPercent;
			// When the fade completes, every element is zeroed and the GameObject is destroyed
			// directly, without going through ClosePopup.
			if(AlphaPercent >= 1) {
				BackgroudnSprite.alpha = 0.0f;
				TextLabel.alpha = 0.0f;
				TitleLabel.alpha = TextLabel.alpha;
				RewardSprite.alpha = 0.0f;
				Destroy(this.gameObject);
			}
		}
	}
	
	protected override void LateUpdatePopup ()
	{
		
	}
	/// <summary>
	/// Resets the sprite to its native size, then scales it uniformly so its width is 60% of the
	/// rect widget. A 100-wide rect and a 50×40 sprite give a scale of 1.2, so 60×48. The int casts
	/// truncate.
	/// </summary>
	void EquipNextSpriteSetting() {
		RewardSprite.MakePixelPerfect ();
		float tScale = RewardSpriteRectObject.width * 0.6f / RewardSprite.width;
		RewardSprite.width = (int)(RewardSprite.width * tScale);
		RewardSprite.height = (int)(RewardSprite.height * tScale);
	}
}
