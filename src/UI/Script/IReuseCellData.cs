// The data of one row of a UIReuseGrid: the grid keeps the data, its few cells show the rows in view.
public interface IReuseCellData
{
	int Index { get; set; }
}
