/*
 * Builds the equipment screen's scroll list on Awake. It adds a character panel loaded from
 * resources, then the equipment window, then one upgrade row per slot, each 98% of 720 times
 * Util.instance.FixedRatio wide. The entries are stacked top to bottom in list order, and the list
 * is registered with ListManager under two view types so upgrades can refresh every entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipCharacterScript : MonoBehaviour
{
	public UIPanel CellPanel;

	public GameObject EquipWindow;

	/// <summary>
	/// Holds the character panel, the window and the rows in display order; CellRePosition depends
	/// on this order.
	/// </summary>
	private List<GameObject> m_vCellObjectList;

	public GameObject CellObject;

	public EquipWindow EquipInfoObject;

	private void Awake()
	{
		m_vCellObjectList = new List<GameObject>();
		GameObject gameObject = Object.Instantiate(Resources.Load("Prefab/Cell/EquipCharacter")) as GameObject;
		gameObject.SetActive(true);
		gameObject.transform.parent = CellPanel.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = new Vector3(0f, Mathf.Abs(CellPanel.transform.localPosition.y), 0f);
		gameObject.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.98f);
		m_vCellObjectList.Add(gameObject);
		EquipWindow.SetActive(true);
		EquipWindow.transform.parent = CellPanel.transform;
		EquipWindow.transform.localScale = Vector3.one;
		EquipWindow.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.98f);
		m_vCellObjectList.Add(EquipWindow);
		AddCell(DefineEnum.EquipmentType.Weapon);
		AddCell(DefineEnum.EquipmentType.Armor);
		AddCell(DefineEnum.EquipmentType.Shield);
		AddCell(DefineEnum.EquipmentType.Helmet);
		CellPanel.GetComponent<UIScrollView>().ResetPosition();
		// After ResetPosition, places the character panel 51% of its height below the absolute
		// panel y. CellRePosition stacks every later entry from this position.
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, Mathf.Abs(CellPanel.transform.localPosition.y) - (float)gameObject.GetComponent<UIWidget>().height * 0.51f, 0f);
		CellRePosition();
		ListManager.GetInstance().addList(DefineEnum.ListViewType.EquipmentItemRefresh, m_vCellObjectList);
		ListManager.GetInstance().addList(DefineEnum.ListViewType.EquipmentAll, m_vCellObjectList);
	}

	private void AddCell(DefineEnum.EquipmentType eType)
	{
		GameObject gameObject = Object.Instantiate(CellObject);
		gameObject.GetComponent<EquipCellScript>().SetEquip(eType);
		gameObject.SetActive(true);
		gameObject.transform.parent = CellPanel.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		gameObject.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.98f);
		m_vCellObjectList.Add(gameObject);
	}

	/// <summary>
	/// Leaves the first entry in place. Each later entry's y is the previous y minus half the
	/// previous height, minus 52% of its own height, minus 1. For example, a previous entry at 0
	/// with height 200 and a 100-high entry gives 0 - 100 - 52 - 1 = -153.
	/// </summary>
	private void CellRePosition()
	{
		for (int i = 1; i < m_vCellObjectList.Count; i++)
		{
			m_vCellObjectList[i].transform.localPosition = new Vector3(0f, m_vCellObjectList[i - 1].transform.localPosition.y - (float)m_vCellObjectList[i - 1].GetComponent<UIWidget>().height * 0.5f - (float)m_vCellObjectList[i].GetComponent<UIWidget>().height * 0.52f - 1f, 0f);
		}
	}
}
