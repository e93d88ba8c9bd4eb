using UnityEngine;
using System.Collections.Generic;
using DefineEnum;

// Keeps the cell lists of the open tabs under a ListViewType and refreshes them when the game's values change.
public class ListManager
{
	private static ListManager _instance = null;

	public static ListManager GetInstance()
	{
		if (_instance == null)
			_instance = new ListManager();
		return _instance;
	}

	private Dictionary<ListViewType, List<GameObject>> m_vCellLists = new Dictionary<ListViewType, List<GameObject>>();
	private Dictionary<ListViewType, List<AchievementCellObject>> m_vAchievementLists = new Dictionary<ListViewType, List<AchievementCellObject>>();

	public void addList(ListViewType type, List<GameObject> list)
	{
		m_vCellLists[type] = list;
	}

	public void addList(ListViewType type, List<AchievementCellObject> list)
	{
		m_vAchievementLists[type] = list;
	}

	public void deleteList(ListViewType type)
	{
		m_vCellLists.Remove(type);
		m_vAchievementLists.Remove(type);
	}

	public void ClearList()
	{
		m_vCellLists.Clear();
		m_vAchievementLists.Clear();
	}

	// What a cell's UpdateData(refreshType) does for each list view: 0 the cheap check (gold, all equipment,
	// conqueror information), 1 the full refresh of the cell's data (stats, unlocks, item counts).
	private static int RefreshType(ListViewType type)
	{
		switch (type)
		{
		case ListViewType.CharacterStatTab:
		case ListViewType.SkillUnlockCheck:
		case ListViewType.EquipmentItemRefresh:
		case ListViewType.FairyAttackerTab:
		case ListViewType.FairyHealerTab:
		case ListViewType.CombatFairyTab:
		case ListViewType.SurvivalFairyTab:
			return 1;
		case ListViewType.ConquerorRefresh:
			return (int)ViewRefreshType.ConquerorRefresh;
		default:
			return 0;
		}
	}

	public void UpgradeAllCell(ListViewType type)
	{
		// DataManager.FairyChange names the fairy popup's lists (CombatFairyTab, SurvivalFairyTab) by the fairy types.
		if (type == ListViewType.FairyAttackerTab) type = ListViewType.CombatFairyTab;
		if (type == ListViewType.FairyHealerTab) type = ListViewType.SurvivalFairyTab;
		List<GameObject> list;
		if (!m_vCellLists.TryGetValue(type, out list) || list == null)
			return;
		int refreshType = RefreshType(type);
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] == null)
				continue;
			CellBase cell = list[i].GetComponent<CellBase>();
			if (cell != null)
				cell.UpdateData(refreshType);
			else if (list[i].GetComponent<FairyCellObject>() != null)
				list[i].GetComponent<FairyCellObject>().CellUpdate();   // a fairy cell: its buttons by its fairy's state
		}
	}

	// AchievementSolo refreshes the cells of that achievement, AchievementRefresh every cell (in their next LateUpdate).
	public void UpgradeAllCellAchievement(ListViewType type, AchievementConditionType conditionType)
	{
		List<AchievementCellObject> list;
		if (!m_vAchievementLists.TryGetValue(type, out list) || list == null)
			return;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] == null)
				continue;
			if (type == ListViewType.AchievementSolo && list[i].AchieveType != conditionType)
				continue;
			list[i].m_bRefreshFlag = true;
		}
	}
}
