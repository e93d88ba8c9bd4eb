/*
 * Drives one row of the story list: a reusable scroll cell that shows a story's title, text, gold
 * bonus, starting wave, portrait and kill-count progress, and opens the story popup. The grid
 * passes it a StoryCellData through UpdateData. Refresh repeats the same fill for the data already
 * held. Both choose one of three states: already complete, target reached and marked complete
 * here, or in progress. Afterwards, LateUpdate resizes the portrait once and checks the story's
 * current count every frame, redrawing the progress row and completing the story when the target
 * is reached. Awake caches the completion text and sets the label fonts, so the labels are ready
 * before data arrives.
 */
using UnityEngine;
using HDTextLanguage;

public class StoryCellObject : UIReuseScrollViewCell
{
    /// <summary>
    /// Set by UpdateData and null until the grid first binds data; GoWave checks for that before
    /// using it.
    /// </summary>
    private StoryCellData m_nCellData;

    public UILabel NameLabel;       // 스토리 이름 라벨
    public UILabel TextLabel;       // 스토리 텍스트 라벨
    public UIButton MoveButton;     // 스토리 바로가기 버튼
    public UILabel MoveButtonLabel;
    public UISprite StorySprite;    // 스토리 캐릭터 이미지
    public UISprite StoryBackgroundSprite;
    public UILabel ConditionCountLabel; // 스토리 완료 조건 라벨
    public UILabel ConditionPerLabel;
    public UILabel RewardCommentLabel;
    public UILabel ExplainLabel;    // 스토리 스테이지 조건 라벨
    public UISprite ConditionBar;   // 스토리 완료 게이지 바
    public UILabel ProgressLabel;
    public UILabel MagicStoneLabel;
    public UIButton StorySpirteButton;
    public GameObject CompleteSprite;
    /// <summary>
    /// Localized story text, looked up from the story's text key by UpdateData and Refresh. It is
    /// shown only while the story is in progress.
    /// </summary>
    private string TextStr;
    /// <summary>
    /// Last seen value of nWantedNowCount. LateUpdate compares against it so the progress row is
    /// redrawn only when the count changes. The completed states overwrite it with nWantedMaxCount.
    /// </summary>
    private int MonsterKillCount;

    /// <summary>
    /// Shared scratch builder for sprite names and label strings. Each use starts with Remove(0,
    /// Length) so earlier content never leaks into the next string.
    /// </summary>
    private System.Text.StringBuilder sb;
    /// <summary>
    /// False until LateUpdate has done its one-time portrait fit.
    /// </summary>
    private bool Initflag;
    /// <summary>
    /// Completion message cached in Awake; UpdateData and Refresh fetch it again if it is still
    /// null or empty.
    /// </summary>
    private string CompleteText;
    /// <summary>
    /// Fetches the fixed localized strings once and applies the current language's font to each
    /// text label.
    /// </summary>
    private void Awake()
    {
        if (sb == null)
        {
            sb = new System.Text.StringBuilder();
        }

        CompleteText = TextManager.instance.GetText("StoryCompleteMent");
        MoveButtonLabel.text = TextManager.instance.GetText("StoryCell_MoveButtonText");
        TextManager.instance.SetFont(NameLabel);
        TextManager.instance.SetFont(TextLabel);
        TextManager.instance.SetFont(MoveButtonLabel);
        TextManager.instance.SetFont(ConditionCountLabel);
        TextManager.instance.SetFont(ConditionPerLabel);
        TextManager.instance.SetFont(RewardCommentLabel);
        TextManager.instance.SetFont(ExplainLabel);
        TextManager.instance.SetFont(ProgressLabel);
        TextManager.instance.SetFont(MagicStoneLabel);
        MagicStoneLabel.text = TextManager.instance.GetText("QuestSpeedCompleteText");
    }
    
    /// <summary>
    /// First finishes the portrait fit, then redraws progress, but only while the story is
    /// incomplete and its live count differs from the cached one.
    /// </summary>
    private void LateUpdate()
    {
        // One-time repeat of the portrait naming and sizing done in UpdateData. It reads
        // m_nCellData, so the cell is expected to be bound before the first LateUpdate.
        if (Initflag == false)
        {
            sb.Remove(0, sb.Length);
            sb.Append("ui_npc_");
            sb.Append(m_nCellData.m_StoryInfo.nPortrait);
            StorySprite.spriteName = sb.ToString();
            StorySpirteButton.normalSprite = StorySprite.spriteName;
            StorySprite.MakePixelPerfect();
            // Scales the pixel-perfect sprite to the background width plus 3% of its own native
            // width. For example, background 200 and sprite 100 give a factor of 2.03, so the
            // width becomes 203. The height uses the same factor, keeping the aspect ratio.
            float storyscale = ((float)StoryBackgroundSprite.width / StorySprite.width) + 0.03f;
            StorySprite.width = (int)(StorySprite.width * storyscale);
            StorySprite.height = (int)(StorySprite.height * storyscale);
            Initflag = true;
        }
        // A changed count is the only trigger for a redraw, and a completed story is never redrawn
        // here.
        if (m_nCellData != null && m_nCellData.m_StoryInfo.bCompleteFlag == false && MonsterKillCount != m_nCellData.m_StoryInfo.nWantedNowCount)
        {
            MonsterKillCount = m_nCellData.m_StoryInfo.nWantedNowCount;

            // Reaching the target asks DataManager to complete the story by its nIndex. The
            // branches below then read bCompleteFlag again to pick the display.
            if (m_nCellData.m_StoryInfo.bCompleteFlag == false && m_nCellData.m_StoryInfo.nWantedMaxCount <= MonsterKillCount)
            {
                DataManager.instance.CompeleteStory(m_nCellData.m_StoryInfo.nIndex);
            }

            if (m_nCellData.m_StoryInfo.bCompleteFlag)
            {
                MonsterKillCount = m_nCellData.m_StoryInfo.nWantedMaxCount;
                ConditionCountLabel.text = TextManager.instance.GetText("StoryCompleteMent2");
                ConditionCountLabel.color = new Color(255.0f / 255.0f, 207.0f / 255.0f, 71.0f / 255.0f);
                ConditionBar.fillAmount = 1;
                CompleteSprite.SetActive(true);
                // Updates the story tab's new-content indicator from DataManager.isStoryPossible
                // after this story finishes.
                DataManager.instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.STORY, DataManager.instance.isStoryPossible());
                TextLabel.text = CompleteText;
            }
            else if (MonsterKillCount >= m_nCellData.m_StoryInfo.nWantedMaxCount)
            {
                // Reached when the count meets the target but the flag is still false after the
                // call above. The cell then sets the flag itself and shows the same completed
                // look.
                MonsterKillCount = m_nCellData.m_StoryInfo.nWantedMaxCount;
                ConditionCountLabel.text = TextManager.instance.GetText("StoryCompleteMent2");
                ConditionCountLabel.color = new Color(255.0f / 255.0f, 207.0f / 255.0f, 71.0f / 255.0f);
                m_nCellData.m_StoryInfo.bCompleteFlag = true;
                ConditionBar.fillAmount = 1;
                CompleteSprite.SetActive(true);
                DataManager.instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.STORY, DataManager.instance.isStoryPossible());
                TextLabel.text = CompleteText;
            }
            else
            {
                // In progress, the fill is kills divided by target: 3 of 10 gives 0.3 and the
                // label reads 3/10. The story text label is left unchanged in this path.
                ConditionBar.fillAmount = (float)MonsterKillCount / (float)m_nCellData.m_StoryInfo.nWantedMaxCount;
                sb.Remove(0, sb.Length);
                sb.Append(MonsterKillCount);
                sb.Append("/");
                sb.Append(m_nCellData.m_StoryInfo.nWantedMaxCount);
                ConditionCountLabel.text = sb.ToString();
                ConditionCountLabel.color = new Color(236.0f / 255.0f, 222.0f / 255.0f, 0.7387f);
                CompleteSprite.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Binds the cell to new data from the reuse grid. Input that is not a StoryCellData is
    /// ignored, and the previous binding stays.
    /// </summary>
    public override void UpdateData(IReuseCellData CellData)
    {
        StoryCellData Data = CellData as StoryCellData;

        if (Data == null)
        {
            return;
        }

        m_nCellData = Data;

        TextStr = TextManager.instance.GetText(m_nCellData.m_StoryInfo.strText);


        // Created here too, so the builder exists even if UpdateData runs before Awake.
        if (sb == null)
        {
            sb = new System.Text.StringBuilder();
        }

        sb.Remove(0, sb.Length);
        // Bonus text is the localized prefix, then nBonusGold, then a percent sign, e.g. prefix +
        // 15 + %.
        sb.Append(HDTextLanguage.TextManager.instance.GetText("StoryGoldBonusMent"));
        sb.Append(m_nCellData.m_StoryInfo.nBonusGold);
        sb.Append("%");
        RewardCommentLabel.text = sb.ToString();

        NameLabel.text = TextManager.instance.GetText(m_nCellData.m_StoryInfo.strTitleText);
        // The story's starting wave is index × StoryGap + 1; index 2 with a gap of 10 gives wave
        // 21. GoWave sends the player to the same wave.
        ExplainLabel.text = (m_nCellData.m_nStoryIndex * CommonHeader.GetInstance().StoryGap + 1) + TextManager.instance.GetText("StoryWaveMoveMent");
        ProgressLabel.text = m_nCellData.m_StoryInfo.strProgression;
        // Seeds the cache so LateUpdate does not redraw until the count actually changes.
        MonsterKillCount = m_nCellData.m_StoryInfo.nWantedNowCount;
        sb.Remove(0, sb.Length);
        sb.Append("ui_npc_");
        sb.Append(m_nCellData.m_StoryInfo.nPortrait);
        StorySprite.spriteName = sb.ToString();
        StorySpirteButton.normalSprite = StorySprite.spriteName;
        StorySprite.MakePixelPerfect();
        float storyscale = ((float)StoryBackgroundSprite.width / StorySprite.width) + 0.03f;
        StorySprite.width = (int)(StorySprite.width * storyscale);
        StorySprite.height = (int)(StorySprite.height * storyscale);
        
        
        // Same three-way state choice as LateUpdate, with two differences. The in-progress branch
        // also sets the story text, and the completed branches leave the tab indicator alone.
        if (m_nCellData.m_StoryInfo.bCompleteFlag == false && m_nCellData.m_StoryInfo.nWantedMaxCount <= MonsterKillCount)
        {
            DataManager.instance.CompeleteStory(m_nCellData.m_StoryInfo.nIndex);
        }
        
        if (m_nCellData.m_StoryInfo.bCompleteFlag)
        {
            MonsterKillCount = m_nCellData.m_StoryInfo.nWantedMaxCount;
            ConditionCountLabel.text = TextManager.instance.GetText("StoryCompleteMent2"); 
            ConditionCountLabel.color = new Color(255.0f / 255.0f, 207.0f / 255.0f, 71.0f / 255.0f);
            ConditionBar.fillAmount = 1;
            CompleteSprite.SetActive(true);

            // Falls back to a fresh lookup when the Awake cache is empty.
            if (string.IsNullOrEmpty(CompleteText))
            {
                CompleteText = TextManager.instance.GetText("StoryCompleteMent");
                TextLabel.text = CompleteText;
            }
            else
            {
                TextLabel.text = CompleteText;
            }
        }
        else if (MonsterKillCount >= m_nCellData.m_StoryInfo.nWantedMaxCount)
        {
            MonsterKillCount = m_nCellData.m_StoryInfo.nWantedMaxCount;
            ConditionCountLabel.text = TextManager.instance.GetText("StoryCompleteMent2");
            ConditionCountLabel.color = new Color(255.0f / 255.0f, 207.0f / 255.0f, 71.0f / 255.0f);
            m_nCellData.m_StoryInfo.bCompleteFlag = true;
            ConditionBar.fillAmount = 1;
            CompleteSprite.SetActive(true);

            if (string.IsNullOrEmpty(CompleteText))
            {
                CompleteText = TextManager.instance.GetText("StoryCompleteMent");
                TextLabel.text = CompleteText;
            }
            else
            {
                TextLabel.text = CompleteText;
            }
        }
        else
        {
            ConditionBar.fillAmount = (float)MonsterKillCount / (float)m_nCellData.m_StoryInfo.nWantedMaxCount;
            sb.Remove(0, sb.Length);
            sb.Append(MonsterKillCount);
            sb.Append("/");
            sb.Append(m_nCellData.m_StoryInfo.nWantedMaxCount);
            ConditionCountLabel.text = sb.ToString();
            ConditionCountLabel.color = new Color(236.0f / 255.0f, 222.0f / 255.0f, 0.7387f);
            CompleteSprite.SetActive(false);
            // Korean text is shown as it is. Other languages wrap it in an inline colour tag,
            // closed by [-], that sets the text colour.
            if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
            {
                TextLabel.text = TextStr;
            }
            else
            {
                sb.Remove(0, sb.Length);
                sb.Append("[000000]");
                sb.Append(TextStr);
                sb.Append("[-]");
                TextLabel.text = sb.ToString();
            }
        }
    }
    /// <summary>
    /// Sends the player to this story's starting wave using the same index × StoryGap + 1 formula
    /// as the wave label. Does nothing before data is bound.
    /// </summary>
    public void GoWave()
    {
        if (m_nCellData != null)
        {
            DataManager.instance.GoGameWave(((m_nCellData.m_nStoryIndex * CommonHeader.GetInstance().StoryGap) + 1));
        }
    }

    /// <summary>
    /// For an incomplete story, opens the story completion popup as an overlapping layer and gives
    /// it the story info and this cell. Completed stories do nothing.
    /// </summary>
    public void ShowStory()
    {
        if (m_nCellData.m_StoryInfo.bCompleteFlag == false)
        {
            GameObject popupDelegate = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.StoryCompletePopup, DefineEnum.PopupAddType.Overlap);
            StoryCompletePopup mapPopup = popupDelegate.GetComponent<StoryCompletePopup>();
            mapPopup.StorySetting(m_nCellData.m_StoryInfo, this);
        }
        
    }

    /// <summary>
    /// Same popup flow as ShowStory, reached from the speed-complete control.
    /// </summary>
    public void ClickSpeedComplete()
    {
        if (m_nCellData.m_StoryInfo.bCompleteFlag == false)
        {
            GameObject popupDelegate = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.StoryCompletePopup, DefineEnum.PopupAddType.Overlap);
            StoryCompletePopup mapPopup = popupDelegate.GetComponent<StoryCompletePopup>();
            mapPopup.StorySetting(m_nCellData.m_StoryInfo, this);
        }
    }

    /// <summary>
    /// Runs the full UpdateData fill again for the data already bound, picking up changes to the
    /// story info. It needs m_nCellData to be set.
    /// </summary>
    public void Refresh()
    {
        TextStr = TextManager.instance.GetText(m_nCellData.m_StoryInfo.strText);


        if (sb == null)
        {
            sb = new System.Text.StringBuilder();
        }

        sb.Remove(0, sb.Length);
        sb.Append(HDTextLanguage.TextManager.instance.GetText("StoryGoldBonusMent"));
        sb.Append(m_nCellData.m_StoryInfo.nBonusGold);
        sb.Append("%");
        RewardCommentLabel.text = sb.ToString();

        NameLabel.text = TextManager.instance.GetText(m_nCellData.m_StoryInfo.strTitleText);
        ExplainLabel.text = (m_nCellData.m_nStoryIndex * CommonHeader.GetInstance().StoryGap + 1) + TextManager.instance.GetText("StoryWaveMoveMent");
        ProgressLabel.text = m_nCellData.m_StoryInfo.strProgression;
        MonsterKillCount = m_nCellData.m_StoryInfo.nWantedNowCount;
        sb.Remove(0, sb.Length);
        sb.Append("ui_npc_");
        sb.Append(m_nCellData.m_StoryInfo.nPortrait);
        StorySprite.spriteName = sb.ToString();
        StorySpirteButton.normalSprite = StorySprite.spriteName;
        StorySprite.MakePixelPerfect();
        float storyscale = ((float)StoryBackgroundSprite.width / StorySprite.width) + 0.03f;
        StorySprite.width = (int)(StorySprite.width * storyscale);
        StorySprite.height = (int)(StorySprite.height * storyscale);


        if (m_nCellData.m_StoryInfo.bCompleteFlag == false && m_nCellData.m_StoryInfo.nWantedMaxCount <= MonsterKillCount)
        {
            DataManager.instance.CompeleteStory(m_nCellData.m_StoryInfo.nIndex);
        }

        if (m_nCellData.m_StoryInfo.bCompleteFlag)
        {
            MonsterKillCount = m_nCellData.m_StoryInfo.nWantedMaxCount;
            ConditionCountLabel.text = TextManager.instance.GetText("StoryCompleteMent2");
            ConditionCountLabel.color = new Color(255.0f / 255.0f, 207.0f / 255.0f, 71.0f / 255.0f);
            ConditionBar.fillAmount = 1;
            CompleteSprite.SetActive(true);

            if (string.IsNullOrEmpty(CompleteText))
            {
                CompleteText = TextManager.instance.GetText("StoryCompleteMent");
                TextLabel.text = CompleteText;
            }
            else
            {
                TextLabel.text = CompleteText;
            }
        }
        else if (MonsterKillCount >= m_nCellData.m_StoryInfo.nWantedMaxCount)
        {
            MonsterKillCount = m_nCellData.m_StoryInfo.nWantedMaxCount;
            ConditionCountLabel.text = TextManager.instance.GetText("StoryCompleteMent2");
            ConditionCountLabel.color = new Color(255.0f / 255.0f, 207.0f / 255.0f, 71.0f / 255.0f);
            m_nCellData.m_StoryInfo.bCompleteFlag = true;
            ConditionBar.fillAmount = 1;
            CompleteSprite.SetActive(true);

            if (string.IsNullOrEmpty(CompleteText))
            {
                CompleteText = TextManager.instance.GetText("StoryCompleteMent");
                TextLabel.text = CompleteText;
            }
            else
            {
                TextLabel.text = CompleteText;
            }
        }
        else
        {
            ConditionBar.fillAmount = (float)MonsterKillCount / (float)m_nCellData.m_StoryInfo.nWantedMaxCount;
            sb.Remove(0, sb.Length);
            sb.Append(MonsterKillCount);
            sb.Append("/");
            sb.Append(m_nCellData.m_StoryInfo.nWantedMaxCount);
            ConditionCountLabel.text = sb.ToString();
            ConditionCountLabel.color = new Color(236.0f / 255.0f, 222.0f / 255.0f, 0.7387f);
            CompleteSprite.SetActive(false);
            if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
            {
                TextLabel.text = TextStr;
            }
            else
            {
                sb.Remove(0, sb.Length);
                sb.Append("[000000]");
                sb.Append(TextStr);
                sb.Append("[-]");
                TextLabel.text = sb.ToString();
            }
        }
    }
}
