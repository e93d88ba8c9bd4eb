/*
 * Fills the story tab's reusable scroll grid with one cell per story the player has reached.
 * AddList adds only stories not yet in the grid, sizes the cells from the screen ratio, sets
 * LastCellFlag on the first cell and asks the grid to redraw. Clear empties the grid.
 */
using UnityEngine;
using HDTextLanguage;
public class StoryTabScript : MonoBehaviour
{
    public UIPanel ScrollPanel;
    public UIReuseGrid ScrollGrid;
    
    private int width;
    private bool Initflag;
    private int OpenWorld;

    // Use this for initialization
    void Start()
    {
    }

    void LateUpdate()
    {
    }
    
    public void Clear()
    {
        ScrollGrid.ClearItem(true);
    }

    public void AddList()
    {
        if (Initflag == false)
        {
            // Base cell width, computed once from a reference width of 720 and the fixed screen
            // ratio.
            width = (int)(720 * Util.instance.FixedRatio);
            Initflag = true;
        }

        // Stories reached = (last wave − 1) / StoryGap + 1, using integer division; wave 25 with
        // gap 10 gives 3. New cells are added only when this exceeds the number of cells already
        // held.
        if ((DataManager.instance.m_nLastPlayWave - 1) / CommonHeader.GetInstance().StoryGap + 1 > ScrollGrid.GetComponent<UIReuseGrid>().MaxCellData)
        {
            int nCount = ScrollGrid.MaxCellData;
            OpenWorld = 0;
            for (int i = nCount; i < DataManager.instance.m_vStoryData.Count; i++)
            {
                if (ScrollGrid.MaxCellData > i)
                {
                    StoryCellData checkData = ScrollGrid.GetComponent<UIReuseGrid>().GetCellData(i) as StoryCellData;
                    checkData.LastCellFlag = false;
                }

                // A story unlocks once the last played wave is past nIndex × StoryGap; index 2
                // with gap 10 needs wave 21 or later.
                if (DataManager.instance.m_vStoryData[i].nIndex * CommonHeader.GetInstance().StoryGap < DataManager.instance.m_nLastPlayWave)
                {
                    StoryCellData CellData = new StoryCellData();
                    CellData.m_nStoryIndex = DataManager.instance.m_vStoryData[i].nIndex;

                    CellData.m_StoryInfo = DataManager.instance.m_vStoryData[i];

                    ScrollGrid.InsertItem(CellData, false);
                    OpenWorld++;
                }
            }
            ScrollGrid.m_cellWidth = (int)(width * 0.98f);
            // With a width of 720, cells are 705 wide and 864 / 5 × 1.105 ≈ 190 high.
            ScrollGrid.m_cellHeight = (int)((width*1.2f / 5.0f) * 1.105f);
            ScrollGrid.ResizeCellSize(ScrollGrid.m_cellWidth, ScrollGrid.m_cellHeight);

            for (int i = 0; i < DataManager.instance.m_vStoryData.Count; i++)
            {
                if (ScrollGrid.MaxCellData > i)
                {
                    StoryCellData CellData = ScrollGrid.GetComponent<UIReuseGrid>().GetCellData(i) as StoryCellData;


                    if (i == 0)
                    {
                        CellData.LastCellFlag = true;
                    }
                    else
                    {
                        CellData.LastCellFlag = false;
                    }
                    
                }
            }

            ScrollGrid.UpdateAllCellData();
        }
    }

}
