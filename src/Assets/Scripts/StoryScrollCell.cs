/*
 * Holds one story list entry's data and exposes m_Index through the IReuseCellData Index property.
 */
using UnityEngine;
using HDTextLanguage;

public class StoryCellData : IReuseCellData
{
	public int m_Index;
	public int m_nStoryIndex;
	public DefineStruct.StoryInfo m_StoryInfo;
	public bool LastCellFlag;

	public int Index
	{
		get { return m_Index; }
		set { m_Index = value; }
	}
}
