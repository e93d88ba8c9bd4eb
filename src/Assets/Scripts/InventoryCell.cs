/*
 * Each cell groups several InventoryObject slots and hands each one a global slot index derived
 * from the cell's own index. Init assigns the indices and redraws, while Refresh and Empty pass
 * the call on to every slot.
 */
using UnityEngine;

public class InventoryCell : MonoBehaviour
{
    public InventoryObject[] ArtifactObjects;
    public Transform CellTrans;

    public int mCellIndex;

    public void EnableInit()
    {
        for (int i = 0; i < ArtifactObjects.Length; i++)
        {
            ArtifactObjects[i].gameObject.SetActive(true);
        }
    }

    public void Init(int CellIndex)
    {
        mCellIndex = CellIndex;

        for (int i = 0; i < ArtifactObjects.Length; i++)
        {
            // Four slots per cell: cell 2, slot 1 gives index 9. More than four objects would
            // overlap the next cell's indices.
            ArtifactObjects[i].InvtoryInit((mCellIndex * 4) + i);
        }
    }

    /// <summary>
    /// Stores the index only; the child slots keep their previous indices until Init runs.
    /// </summary>
    public void Setting(int CellIndex)
    {
        mCellIndex = CellIndex;
    }

    public void Refresh()
    {
        for (int i = 0; i < ArtifactObjects.Length; i++)
        {
            ArtifactObjects[i].Refresh();
        }
    }

    public void Empty()
    {
        for (int i = 0; i < ArtifactObjects.Length; i++)
        {
            ArtifactObjects[i].Empty();
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
