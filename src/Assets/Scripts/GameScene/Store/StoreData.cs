/*
 * Holds one store row's data for a reusable list cell: its list position plus the store type and
 * its cash or buff info.
 */
using UnityEngine;

public class StoreCellData : IReuseCellData
{	
	// For Reuse Data

	public int m_Index;
	public DefineEnum.StoreType eType;
	public DefineStruct.StoreCashInfo CashInfo;
	public DefineStruct.StoreBuffInfo BuffInfo;	
	
	#region IReuseCellData implementation
	
	public int Index { get { return m_Index; } set {m_Index = value; } }
	
	#endregion
}
