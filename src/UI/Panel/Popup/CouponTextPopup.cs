/*
 * Shows the message that follows a coupon attempt. DataManager.mCouponPopupTodayRewardUseFlag is
 * read at initialization to pick the title and the sprite's visibility, and read again in
 * TextSetting to pick which of two labels shows the message. The OK button either reloads the
 * "Logo" scene or closes the popup, depending on ResetFlag.
 */
using UnityEngine;
using DormeBex;
using DefineEnum;
using DefineStruct;

using UnityEngine.SceneManagement;

public class CouponTextPopup : PopupBase
{
	public UILabel TextLabel;
	public UILabel TodayLabel;
	public UILabel TitleLabel;

	public UILabel CloseLabel;

	public GameObject TodaySprite;

	/// <summary>
	/// When true, OK loads the "Logo" scene instead of closing; it is false unless set from
	/// outside.
	/// </summary>
	public bool ResetFlag=false;


	protected override void InitializePopup ()
	{
		m_MeObject = gameObject;
		m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
		m_Panel = GetComponent<UIPanel>();
		// If no child named "BackgroundPanel" exists, FindChild returns null and reading
		// gameObject throws.
		BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;
		SetAppearAnimationType(PopupAnimationType.Scale2);

		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(TodayLabel);
		HDTextLanguage.TextManager.instance.SetFont(CloseLabel);

		// A set flag shows the today-reward title and sprite; otherwise the plain coupon title
		// appears and the sprite is hidden.
		if(DataManager.instance.mCouponPopupTodayRewardUseFlag)
		{
			TitleLabel.text=HDTextLanguage.TextManager.instance.GetText("TodayRewardCouponTitleText");
			TodaySprite.SetActive(true);
		}
		else
		{
			TitleLabel.text=HDTextLanguage.TextManager.instance.GetText("Common_Coupon");
			TodaySprite.SetActive(false);
		}

		CloseLabel.text=HDTextLanguage.TextManager.instance.GetText("Common_Okay");
	}

	public void TextSetting(string comment)
	{
		// Exactly one of the two message labels is left active, and the comment goes only to that
		// one.
		if(DataManager.instance.mCouponPopupTodayRewardUseFlag)
		{
			TextLabel.gameObject.SetActive(false);
			TodayLabel.gameObject.SetActive(true);

			TodayLabel.text = comment;
		}
		else
		{

			TextLabel.gameObject.SetActive(true);
			TodayLabel.gameObject.SetActive(false);

			TextLabel.text = comment;
		}
	}


	protected override void StartPopup ()
	{

	}

	protected override void EnablePopup ()
	{

	}

	protected override void DisablePopup ()
	{

	}

	protected override void UpdatePopup ()
	{

	}

	protected override void LateUpdatePopup ()
	{

	}

	public void OkButton()
	{
		if(ResetFlag)
		{
			// Loading a scene by name replaces the current one, so ClosePopup is not called on
			// this branch.
			SceneManager.LoadScene("Logo");

		}
		else
		{
			ClosePopup();
		}
	}

}
