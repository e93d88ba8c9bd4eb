using UnityEngine;
using System.Collections.Generic;

// A recycling vertical list on NGUI: it keeps every row's data but only as many cells (instances of m_cellPrefab,
// a UIReuseScrollViewCell) as the panel's clip region shows, and hands each cell the data of the row now in view.
public class UIReuseGrid : MonoBehaviour
{
	public GameObject m_cellPrefab;
	public int m_cellWidth = 700;
	public int m_cellHeight = 170;

	private List<IReuseCellData> m_listData = new List<IReuseCellData>();
	private List<UIReuseScrollViewCell> m_listCell = new List<UIReuseScrollViewCell>();
	private int m_nFirstIndex = -1;
	private float m_fLastScroll;

	public int MaxCellData
	{
		get { return m_listData.Count; }
	}

	public IReuseCellData GetCellData(int index)
	{
		if (index < 0 || index >= m_listData.Count)
			return null;
		return m_listData[index];
	}

	public void AddItem(IReuseCellData data)
	{
		data.Index = m_listData.Count;
		m_listData.Add(data);
	}

	// Puts the row at the top of the list (the newest first).
	public void InsertItem(IReuseCellData data, bool bUpdate)
	{
		m_listData.Insert(0, data);
		ReIndex();
		if (bUpdate)
			UpdateAllCellData();
	}

	public void ClearItem(bool bResetPosition)
	{
		m_listData.Clear();
		for (int i = 0; i < m_listCell.Count; i++)
		{
			if (m_listCell[i] != null)
				m_listCell[i].gameObject.SetActive(false);
		}
		m_nFirstIndex = -1;
		if (bResetPosition)
		{
			UIScrollView view = GetComponentInParent<UIScrollView>();
			if (view != null)
				view.ResetPosition();
		}
	}

	public void ResizeCellSize(int width, int height)
	{
		m_cellWidth = width;
		m_cellHeight = height;
		for (int i = 0; i < m_listCell.Count; i++)
			Resize(m_listCell[i]);
		m_nFirstIndex = -1;
	}

	// Shows the rows in view again with their current data.
	public void UpdateAllCellData()
	{
		int first = FirstVisibleIndex();
		int count = Mathf.Min(VisibleCount(), Mathf.Max(0, m_listData.Count - first));
		while (m_listCell.Count < count)
		{
			UIReuseScrollViewCell cell = CreateCell();
			if (cell == null)
				break;
			m_listCell.Add(cell);
		}
		for (int i = 0; i < m_listCell.Count; i++)
		{
			UIReuseScrollViewCell cell = m_listCell[i];
			if (cell == null)
				continue;
			if (i < count)
			{
				int row = first + i;
				cell.gameObject.SetActive(true);
				cell.name = m_cellPrefab.name + "(Clone): " + row;   // as the tutorial finds a row ("StoryCellObject(Clone): 0")
				Vector3 pos = cell.transform.localPosition;
				cell.transform.localPosition = new Vector3(0f, -row * m_cellHeight, pos.z);
				cell.UpdateData(m_listData[row]);
			}
			else
			{
				cell.gameObject.SetActive(false);
			}
		}
		m_nFirstIndex = first;
		m_fLastScroll = ScrollOffset();
	}

	private void LateUpdate()
	{
		if (m_listData.Count == 0)
			return;
		if (ScrollOffset() != m_fLastScroll && FirstVisibleIndex() != m_nFirstIndex)
			UpdateAllCellData();
	}

	private void ReIndex()
	{
		for (int i = 0; i < m_listData.Count; i++)
			m_listData[i].Index = i;
	}

	private UIReuseScrollViewCell CreateCell()
	{
		if (m_cellPrefab == null)
		{
			Debug.Log("UIReuseGrid : no cell prefab on " + name);
			return null;
		}
		GameObject go = Instantiate(m_cellPrefab) as GameObject;
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		UIReuseScrollViewCell cell = go.GetComponent<UIReuseScrollViewCell>();
		if (cell == null)
		{
			Debug.Log("UIReuseGrid : the cell prefab has no UIReuseScrollViewCell");
			Destroy(go);
			return null;
		}
		Resize(cell);
		return cell;
	}

	private void Resize(UIReuseScrollViewCell cell)
	{
		if (cell == null)
			return;
		UIWidget widget = cell.GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.width = m_cellWidth;
			widget.height = m_cellHeight;
		}
	}

	// How far the list is scrolled down, in UI pixels (NGUI moves the panel's clip offset down as it scrolls).
	private float ScrollOffset()
	{
		UIPanel panel = GetComponentInParent<UIPanel>();
		return panel == null ? 0f : Mathf.Max(0f, -panel.clipOffset.y);
	}

	private int FirstVisibleIndex()
	{
		if (m_cellHeight <= 0)
			return 0;
		int first = (int)(ScrollOffset() / m_cellHeight);
		return Mathf.Clamp(first, 0, Mathf.Max(0, m_listData.Count - 1));
	}

	// Cells that the clip region shows at once, plus one for the row coming in (every row if nothing clips).
	private int VisibleCount()
	{
		UIPanel panel = GetComponentInParent<UIPanel>();
		float clipHeight = panel == null ? 0f : panel.baseClipRegion.w;
		if (clipHeight <= 0f || m_cellHeight <= 0)
			return m_listData.Count;
		return Mathf.CeilToInt(clipHeight / m_cellHeight) + 1;
	}
}
