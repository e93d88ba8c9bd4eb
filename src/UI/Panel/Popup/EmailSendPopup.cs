/*
 * A minimal popup that uses the Scale2 appear animation and closes itself when the send-mail
 * button is clicked.
 */
using UnityEngine;
using DormeBex;
using DefineEnum;
using DefineStruct;


public class EmailSendPopup : PopupBase
{

	public UILabel TextLabel;

	protected override void InitializePopup ()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType (PopupAnimationType.Scale2);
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

	public void SendMailClick()
	{
		ClosePopup();
	}


}
