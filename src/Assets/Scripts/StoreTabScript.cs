/*
 * Builds the store scroll list by turning DataManager's store tables into StoreCellData rows for a
 * reusable grid. Rows are added in a fixed order: cash products, then one each of gold, equipment,
 * rune and ticket, then buffs, then packages. Package rows depend on progress: each sub-hero
 * package appears zero to two times, and a normal package is dropped once DataManager reports it
 * unbuyable. AddList appends to whatever the grid holds, then sizes the cells from the screen
 * ratio and updates every cell, while Clear empties the grid.
 */
using UnityEngine;
using DormeBex;
using HDTextLanguage;

public class StoreTabScript : MonoBehaviour {

	public UIPanel ScrollPanel;
	public UIReuseGrid ScrollGrid;
	/// <summary>
	/// The base width is 720 scaled by Util.FixedRatio and is computed on the first AddList call
	/// only.
	/// </summary>
	int width=0;
	bool Initflag;

	void Start ()
	{
	}

	public void Clear()
	{
		ScrollGrid.ClearItem(true);
	}

	public void AddList()
	{
		if (!Initflag) {
			width = (int)(720 * Util.instance.FixedRatio);
			Initflag = true;
		}

		for (int i = 0; i < DataManager.instance.vStoreCashInfo.Count; i++) {

			StoreCellData CellData = new StoreCellData();
			CellData.eType = DefineEnum.StoreType.Cash;
			CellData.CashInfo = DataManager.instance.vStoreCashInfo[i];
			ScrollGrid.GetComponent<UIReuseGrid>().AddItem(CellData);
		}
		
		// Gold row. Of these fields, the cell reads only nPrice, as the 10-stone cost.
		DefineStruct.StoreBuffInfo nGold = new DefineStruct.StoreBuffInfo();
		nGold.nIndex = 10;
		nGold.nType = DefineEnum.BuffBuyType.Ad;
		nGold.nPrice = 10;
		nGold.nTime = 100;
		StoreCellData GoldCellData = new StoreCellData();
		GoldCellData.eType = DefineEnum.StoreType.Gold;
		GoldCellData.BuffInfo = nGold;
		ScrollGrid.GetComponent<UIReuseGrid>().AddItem(GoldCellData);

		// Equipment row. The cell reads nPrice as its 30-stone cost.
		DefineStruct.StoreBuffInfo nEquipment = new DefineStruct.StoreBuffInfo();
		nEquipment.nIndex = 10;
		nEquipment.nType = DefineEnum.BuffBuyType.Ad;
		nEquipment.nPrice = 30;
		nEquipment.nTime = 100;
		StoreCellData nEquipmentCellData = new StoreCellData();
		nEquipmentCellData.eType = DefineEnum.StoreType.Equipment;
		nEquipmentCellData.BuffInfo = nEquipment;
		ScrollGrid.GetComponent<UIReuseGrid>().AddItem(nEquipmentCellData);


		// Rune and ticket rows get the same fields, but the cell takes their prices from
		// CommonHeader, not from nPrice.
		DefineStruct.StoreBuffInfo nRune = new DefineStruct.StoreBuffInfo();
		nRune.nIndex = 10;
		nRune.nType = DefineEnum.BuffBuyType.Ad;
		nRune.nPrice = 30;
		nRune.nTime = 100;
		StoreCellData nRuneOpenCellData = new StoreCellData();
		nRuneOpenCellData.eType = DefineEnum.StoreType.Rune;
		nRuneOpenCellData.BuffInfo = nRune;
		ScrollGrid.GetComponent<UIReuseGrid>().AddItem(nRuneOpenCellData);

		DefineStruct.StoreBuffInfo nTicket = new DefineStruct.StoreBuffInfo();
		nTicket.nIndex = 10;
		nTicket.nType = DefineEnum.BuffBuyType.Ad;
		nTicket.nPrice = 30;
		nTicket.nTime = 100;
		StoreCellData nTicketOpenCellData = new StoreCellData();
		nTicketOpenCellData.eType = DefineEnum.StoreType.Ticket;
		nTicketOpenCellData.BuffInfo = nTicket;
		ScrollGrid.GetComponent<UIReuseGrid>().AddItem(nTicketOpenCellData);

		for (int i = 0; i < DataManager.instance.vStoreBuffInfo.Count; i++) {
			
			StoreCellData CellData = new StoreCellData();
			CellData.eType = DefineEnum.StoreType.Buff;
			CellData.BuffInfo = DataManager.instance.vStoreBuffInfo[i];
			ScrollGrid.GetComponent<UIReuseGrid>().AddItem(CellData);
		}

		for (int i = 0; i < DataManager.instance.vStorePackageList.Count; i++) {

			if (DataManager.instance.vStorePackageList[i].eType == DefineEnum.StorePackageType.SubHeroPackage) {
				int evoCount = 0;
				// Package list index i corresponds to conqueror type i - 11, e.g. i = 12 gives
				// type 1. Evolution level 4 gives no rows, a level below 1 gives two rows, and any
				// other level gives one row.
				if (DataManager.instance.m_vConquerorDataList[(DefineEnum.ConquerorType)i - 11].nConquerorEvolutionLevel == 4) {
					evoCount = 0;
				} else if (DataManager.instance.m_vConquerorDataList[(DefineEnum.ConquerorType)i - 11].nConquerorEvolutionLevel < 1) {
					evoCount = 2;
				} else {
					evoCount = 1;
				}
				// No sub-hero rows are added until the highest revival wave reaches
				// WaveLockLimit[13].
				if(DataManager.instance.mHighRevivalWave < CommonHeader.GetInstance().WaveLockLimit[13]) {
					evoCount = 0;
				}
				//서브영웅일때
				for (int j = 0; j < evoCount; j++) {
					DefineStruct.StoreBuffInfo tmp = new DefineStruct.StoreBuffInfo ();
					tmp.nIndex = i;
					// The second row is marked with nPrice 5, which the cell treats as the Max
					// variant.
					if(j == 1)
					tmp.nPrice = 5;
					tmp.strBuffName = DataManager.instance.vStorePackageList[i].Name;
					tmp.strBuffText = DataManager.instance.vStorePackageList[i].Comment;
					tmp.packType = DefineEnum.StorePackageType.SubHeroPackage;
					tmp.packConquerorType = (DefineEnum.ConquerorType)i - 11;
					StoreCellData CellData = new StoreCellData ();
					CellData.eType = DefineEnum.StoreType.Package;
					CellData.BuffInfo = tmp;
					ScrollGrid.GetComponent<UIReuseGrid> ().AddItem (CellData);
				}

			} else if (DataManager.instance.vStorePackageList[i].eType == DefineEnum.StorePackageType.NormalPackage) {
				bool bImpossible = false;
				// Uses the same index mapping as StoreCellObject.BuyButtonClick: 1–4 check entry i
				// - 1, 0 checks entry 4, and 5–10 check entry i. Other indices stay buyable.
				if (i >= 1 && i <= 4) {
					bImpossible = DataManager.instance.NormalPackageBuyImPossible(i - 1);
				} else if (i == 0) {
					bImpossible = DataManager.instance.NormalPackageBuyImPossible(4);
				} else if (i >= 5 && i <= 10) {
					bImpossible = DataManager.instance.NormalPackageBuyImPossible(i);
				}
				if (!bImpossible) {
					DefineStruct.StoreBuffInfo tmp = new DefineStruct.StoreBuffInfo();
					tmp.nIndex = i;
					tmp.strBuffName = DataManager.instance.vStorePackageList[i].Name;
					tmp.strBuffText = DataManager.instance.vStorePackageList[i].Comment;
					StoreCellData CellData = new StoreCellData();
					CellData.eType = DefineEnum.StoreType.Package;
					CellData.BuffInfo = tmp;
					ScrollGrid.GetComponent<UIReuseGrid>().AddItem(CellData);
				}
			} else {
				// Any other package type is listed as a buff package without filtering.
				DefineStruct.StoreBuffInfo tmp = new DefineStruct.StoreBuffInfo();
				tmp.nIndex = i;
				tmp.strBuffName = DataManager.instance.vStorePackageList[i].Name;
				tmp.strBuffText = DataManager.instance.vStorePackageList[i].Comment;
				tmp.packType = DefineEnum.StorePackageType.BuffPackage;
				StoreCellData CellData = new StoreCellData();
				CellData.eType = DefineEnum.StoreType.Package;
				CellData.BuffInfo = tmp;
				ScrollGrid.GetComponent<UIReuseGrid>().AddItem(CellData);
			}
		}
		
		// Cells are 98% of the base width and 0.95 of a fifth of 1.2 widths tall, so a width of
		// 720 gives cells 705 wide by 164 tall.
		ScrollGrid.m_cellWidth = (int)(width * 0.98f);
		ScrollGrid.m_cellHeight = (int)(width * 1.2f / 5f * 0.95f);
		ScrollGrid.ResizeCellSize (ScrollGrid.m_cellWidth, ScrollGrid.m_cellHeight);
		ScrollGrid.UpdateAllCellData ();
	}

	void LateUpdate () 
	{
	}

	public void Refresh()
	{
		// Updates the existing cells without rebuilding the row list.
		ScrollGrid.UpdateAllCellData ();
	}
}
