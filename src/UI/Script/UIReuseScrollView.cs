using UnityEngine;

// The scroll view of a UIReuseGrid: when it goes back to the top, the grid shows the first rows again.
public class UIReuseScrollView : UIScrollView
{
	public new void ResetPosition()
	{
		base.ResetPosition();
		UIReuseGrid grid = GetComponentInChildren<UIReuseGrid>();
		if (grid != null)
			grid.UpdateAllCellData();
	}
}
