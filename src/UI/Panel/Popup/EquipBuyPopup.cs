/*
 * Confirms an equipment draw paid with gold or magic stones, chosen by
 * PopupManager.eEquipmentBuymethod. Initialization writes the price into the text, using the gold
 * cost from DataManager or the magic-stone cost from CommonHeader. BuyEquipGamble checks the
 * balance and deducts the cost, or opens an overlapping text popup when the balance is short. It
 * neither closes this popup nor does anything further after paying.
 */
using UnityEngine;
using DormeBex;
using DefineEnum;
using DefineStruct;


public class EquipBuyPopup : PopupBase
{
	public UILabel TextLabel;
	
	public UILabel OKLabel;
	public UILabel CancelLabel;

	protected override void InitializePopup ()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType (PopupAnimationType.Scale2);

		// The payment method is read here and read again in BuyEquipGamble, so both use whatever
		// value is set at each moment.
		switch(PopupManager.instance.eEquipmentBuymethod)
		{
		case EquipmentBuyPaymentType.Gold:
			TextLabel.text="엄청 비싼데 아이템 뽑을래 말래\n(골드 "+DataManager.instance.m_nBuyEquipCost+"원)";
			
			break;
		case EquipmentBuyPaymentType.MagicStone:
			TextLabel.text="엄청 비싼데 아이템 뽑을래 말래\n(마법석 "+CommonHeader.GetInstance().BuyEquipCostToMagicStone+"개)";
			break;
		}
		
		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		HDTextLanguage.TextManager.instance.SetFont(OKLabel);
		HDTextLanguage.TextManager.instance.SetFont(CancelLabel);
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

	public void BuyEquipGamble()
	{
		switch(PopupManager.instance.eEquipmentBuymethod)
		{
		case EquipmentBuyPaymentType.Gold:
			// The comparison is >=, so an exact balance pays: 500 gold against a cost of 500
			// passes and leaves 0.
			if(DataManager.instance.m_nGold>=DataManager.instance.m_nBuyEquipCost)
			{
				DataManager.instance.UseGold(DataManager.instance.m_nBuyEquipCost);
			}
			else
			{
				// On a shortfall nothing is deducted.
				PopupManager.instance.CreateTextPopup("돈없으면 꺼져",PopupAddType.Overlap);
				
			}
			
			break;
		case EquipmentBuyPaymentType.MagicStone:
			// Magic stones follow the same rule, with the cost taken from CommonHeader instead of
			// DataManager.
			if(DataManager.instance.m_nMagicStone>=CommonHeader.GetInstance().BuyEquipCostToMagicStone)
			{
				DataManager.instance.UseMagicStone(CommonHeader.GetInstance().BuyEquipCostToMagicStone);	
			}
			else
			{
				PopupManager.instance.CreateTextPopup("돈없으면 꺼져",PopupAddType.Overlap);
			}
			break;
		}
	}



}
