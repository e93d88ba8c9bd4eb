/*
 * Base for list cells; subclasses override UpdateData to refresh their contents.
 */
using UnityEngine;

public class CellBase : MonoBehaviour 
{
	public virtual void UpdateData(int refreshType) {}
}
