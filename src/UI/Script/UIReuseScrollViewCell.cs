using UnityEngine;

// A row object of a UIReuseGrid; the grid hands it the data of the row it shows now.
public class UIReuseScrollViewCell : MonoBehaviour
{
	public virtual void UpdateData(IReuseCellData CellData) {}
}
