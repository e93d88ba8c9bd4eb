/*
 * Shows a coupon-entry popup. Initialization fills its four labels with localized text and fonts.
 * The OK click sends the coupon label's current text to the network manager as a coupon request
 * and turns on the busy indicator. The other lifecycle overrides do nothing.
 */
using UnityEngine;
using DormeBex;
using DefineEnum;
using DefineStruct;


public class CouponPopup : PopupBase
{

	public UILabel CouponLabel;

	public UILabel CouponTitleLabel;

	public UILabel CancelLabel;
	public UILabel OkLabel;

	protected override void InitializePopup ()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType (PopupAnimationType.Scale2);

		OkLabel.text=HDTextLanguage.TextManager.instance.GetText("Popup_Coupon_CompleteButtontText");
		HDTextLanguage.TextManager.instance.SetFont (OkLabel);

		CancelLabel.text=HDTextLanguage.TextManager.instance.GetText("Popup_Coupon_Cancel");
		HDTextLanguage.TextManager.instance.SetFont (CancelLabel);

		CouponLabel.text=HDTextLanguage.TextManager.instance.GetText("Popup_Coupon_NumberText");
		HDTextLanguage.TextManager.instance.SetFont (CouponLabel);

		CouponTitleLabel.text=HDTextLanguage.TextManager.instance.GetText("Common_Coupon");
		HDTextLanguage.TextManager.instance.SetFont (CouponTitleLabel);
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

	public void CouponOkClick()
	{
		

		// The code is upper-cased before sending, so "ab12" and "AB12" produce the same request
		// text.
		string stringCoupon = CouponLabel.text.ToUpper();

		Web_Coupon web_coupon = new Web_Coupon(null);
		web_coupon.couponText=stringCoupon;

		// The indicator is switched on after the request is handed off, and nothing in this class
		// switches it back off.
		HDNetwork.NetworkManager.instance.Web_Request(web_coupon, false);

		Indicator.instance.SetIndicator(true);
	}


}
