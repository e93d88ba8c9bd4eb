/*
 * Popup that collects an email address and a message and passes them to DataManager.sendVOC.
 * InitializePopup sets the localized button texts and fonts, and CouponOkClick sends the text and
 * closes the popup.
 */
using UnityEngine;

public class VocPopup : DormeBex.PopupBase 
{
	public UILabel EmailLabel;
	public UILabel MessageLabel;

	public UILabel CouponTitleLabel;
	public UILabel CancelLabel;
	public UILabel OkLabel;

	protected override void InitializePopup()
	{
		m_MeObject = this.gameObject;
		
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		OkLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_Coupon_CompleteButtontText");
		HDTextLanguage.TextManager.instance.SetFont(OkLabel);
		CancelLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_Coupon_Cancel");
		HDTextLanguage.TextManager.instance.SetFont(CancelLabel);


		HDTextLanguage.TextManager.instance.SetFont(CouponTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(EmailLabel);
		HDTextLanguage.TextManager.instance.SetFont(MessageLabel);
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

	/// <summary>
	/// While the message label still reads exactly "Message", nothing is sent and the popup stays
	/// open.
	/// </summary>
	public void CouponOkClick()
	{
		if (MessageLabel.text.Equals("Message"))
		{
			return;
		}

		DataManager.instance.sendVOC(EmailLabel.text, MessageLabel.text);
		ClosePopup();
	}
}
