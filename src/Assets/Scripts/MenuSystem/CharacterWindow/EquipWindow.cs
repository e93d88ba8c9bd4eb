/*
 * Fills a character-screen equipment panel with four slots, one each for weapon, armor, shield and
 * helmet (indices 0 to 3), and keeps their grade effects in step with panel scrolling and popups.
 * Awake records a scroll threshold, draws every slot and sets localized titles and fonts;
 * UpdateData with type 0 redraws the slots. EquipLabelRefresh picks each slot's background and
 * particle colour from the item's grade, then sizes its icon and builds its stat label. Update
 * reads the EffectFlag values that EquipLabelRefresh sets and uses them to decide which effects
 * may show.
 */
using UnityEngine;
using HDTextLanguage;
using System.Text;


public class EquipWindow : CellBase
{


    public UILabel[] EquipLabel;
    public UISprite[] EquipSprite;
    public UISprite[] EquipWindowSprite;
    public ParticleSystem[] ParentParticles;
    public ParticleSystem[] SparklesParticles;
    public UISprite RectBasic;
    public UILabel[] EquipTitleLabel;
    public UILabel TitleTextLabel;
    public GameObject[] EquipEffect;
    public Transform PanelTrans;
    public UIWidget WindowSize;
    /// <summary>
    /// Pixel height of the EquipCharacter sprite, read once in Awake and used only to work out
    /// defaultY.
    /// </summary>
    private int height;
    /// <summary>
    /// Panel Y position above which the grade effects are hidden, so they don't stay drawn while
    /// the panel is scrolled away.
    /// </summary>
    private float defaultY;
    /// <summary>
    /// Per-slot record of whether the item's grade has an effect; Update turns only flagged effects
    /// back on, so grade 0 items stay plain.
    /// </summary>
    private bool[] EffectFlag = new bool[4];

    private void Awake()
    {
        // The object is looked up by its instantiated clone name, so an EquipCharacter clone must
        // already exist when this Awake runs.
        height = GameObject.Find("EquipCharacter(Clone)").GetComponent<UISprite>().height;
        // For example, panel Y 0, height 200, window 500 and RectBasic 300 give 0 + 200 + (500 -
        // 300) * 0.65 = 330.
        defaultY = PanelTrans.localPosition.y + height+(WindowSize.height - RectBasic.height) * 0.65f;

        for (int i = 0; i <= 3; i++)
        {
            EquipLabelRefresh(i);
        }

        // Title indices follow the slot order used elsewhere in this class: 0 weapon, 1 armor, 2
        // shield, 3 helmet.
        EquipTitleLabel[0].text = TextManager.instance.GetText("MaterialText_Weapon");
        EquipTitleLabel[1].text = TextManager.instance.GetText("MaterialText_Armor");
        EquipTitleLabel[2].text = TextManager.instance.GetText("MaterialText_Shield");
        EquipTitleLabel[3].text = TextManager.instance.GetText("MaterialText_Helmet");
        TitleTextLabel.text = TextManager.instance.GetText("EquipmentTitleText");

        for (int i = 0; i < EquipLabel.Length; i++)
        {
            TextManager.instance.SetFont(EquipLabel[i]);
        }
        for (int i = 0; i < EquipTitleLabel.Length; i++)
        {
            TextManager.instance.SetFont(EquipTitleLabel[i]);
        }
        TextManager.instance.SetFont(TitleTextLabel);

    }

    void Update()
    {

        // While any popup is open, every effect is turned off and the scroll check is skipped, so
        // particles never draw over a popup.
        if (DormeBex.PopupManager.instance.PopupOpenCount() != 0)
        {

            for (int i = 0; i < EquipEffect.Length; i++)
            {
                EquipEffect[i].SetActive(false);
            }
            return;
        }
        // Past the threshold all effects are hidden, whatever their flags say.
        if (PanelTrans.localPosition.y > defaultY)
        {
            for (int i = 0; i < EquipEffect.Length; i++)
            {
                EquipEffect[i].SetActive(false);
            }
        }
        else
        {
            // Effects whose flag is false are not switched off here; EquipLabelRefresh already
            // turned them off when it set the flag.
            for (int i = 0; i < EquipEffect.Length; i++)
            {
                if(EffectFlag[i])
                EquipEffect[i].SetActive(true);
            }
        }
    }

    public override void UpdateData(int refreshType)
    {
        // Only type 0 redraws all four slots; every other value does nothing.
        switch (refreshType)
        {
            case 0:
                for (int i = 0; i <= 3; i++)
                {
                    EquipLabelRefresh(i);
                }
                break;

            default:
                break;
        }

    }

    private void EquipNextSpriteSetting(int ItemTypeCount)
    {
        // Resetting to the native size first means repeated refreshes scale from the same base
        // instead of shrinking or growing each time.
        EquipSprite[ItemTypeCount].MakePixelPerfect();
        // The icon is scaled to 60% of RectBasic's width with its aspect kept: RectBasic 200 wide
        // and a 60x90 icon give rate 2, so 120x180; the int casts truncate.
        float rate = (RectBasic.width* 0.6f) / EquipSprite[ItemTypeCount].width;
        EquipSprite[ItemTypeCount].width = (int)(EquipSprite[ItemTypeCount].width * rate);
        EquipSprite[ItemTypeCount].height = (int)(EquipSprite[ItemTypeCount].height * rate);

    }

    private void EquipLabelRefresh(int ItemTypeCount)
    {
        DefineStruct.EquipmentData data = DataManager.instance.GetEquipToIndex(ItemTypeCount);


        StringBuilder sb = new StringBuilder();

        // There is no default case, so a grade outside 0 to 5 leaves the slot's previous
        // background, effect and flag in place.
        switch (data.nGrade)
        {

            case 0://일반등급
                EquipWindowSprite[ItemTypeCount].spriteName = "equipment_ui_1";
                EquipEffect[ItemTypeCount].SetActive(false);
                EffectFlag[ItemTypeCount] = false;
                break;
            case 1://마법등급
                EquipWindowSprite[ItemTypeCount].spriteName = "ui_EquipmentBack1";
                EquipEffect[ItemTypeCount].SetActive(true);
                ParentParticles[ItemTypeCount].startColor = Color.green;
                SparklesParticles[ItemTypeCount].startColor = ParentParticles[ItemTypeCount].startColor;
                EffectFlag[ItemTypeCount] = true;
                break;
            case 2://희귀등급
                EquipWindowSprite[ItemTypeCount].spriteName = "ui_EquipmentBack2";
                EquipEffect[ItemTypeCount].SetActive(true);
                ParentParticles[ItemTypeCount].startColor = Color.blue;
                SparklesParticles[ItemTypeCount].startColor = ParentParticles[ItemTypeCount].startColor;
                EffectFlag[ItemTypeCount] = true;
                break;
            case 3://전설등급
                EquipWindowSprite[ItemTypeCount].spriteName = "ui_EquipmentBack3";
                EquipEffect[ItemTypeCount].SetActive(true);
                ParentParticles[ItemTypeCount].startColor = new Color(1f / 255f * 125,0,1);
                SparklesParticles[ItemTypeCount].startColor = ParentParticles[ItemTypeCount].startColor;
                EffectFlag[ItemTypeCount] = true;
                break;
            case 4://월드보스등급
                EquipWindowSprite[ItemTypeCount].spriteName = "ui_EquipmentBack4";
                EquipEffect[ItemTypeCount].SetActive(true);
                ParentParticles[ItemTypeCount].startColor = Color.red;
                SparklesParticles[ItemTypeCount].startColor = ParentParticles[ItemTypeCount].startColor;
                EffectFlag[ItemTypeCount] = true;

                break;

            case 5:
                //노브레이커 장비
                EquipWindowSprite[ItemTypeCount].spriteName = "2";
                EquipEffect[ItemTypeCount].SetActive(true);
                ParentParticles[ItemTypeCount].startColor = Color.yellow;
                SparklesParticles[ItemTypeCount].startColor = ParentParticles[ItemTypeCount].startColor;
                EffectFlag[ItemTypeCount] = true;

                break;

        }


        switch ((DefineEnum.EquipmentType)ItemTypeCount)
        {
            case DefineEnum.EquipmentType.Weapon:
                sb.Append(TextManager.instance.GetText("Common_CharacterStat_Att"));
                // The sprite is reassigned only when the name differs, so a slot whose item is
                // unchanged keeps its current sprite.
                if (EquipSprite[ItemTypeCount].spriteName.Equals(data.nImageIndex) == false)
                {
                    EquipSprite[ItemTypeCount].spriteName = data.nImageIndex;
                }
                EquipNextSpriteSetting(ItemTypeCount);
                // Weapon and shield icons are turned 45 degrees; armor and helmet stay upright.
                EquipSprite[ItemTypeCount].transform.eulerAngles = new Vector3(0, 0, 45);
                sb.Append(data.nAbilityValue);
                break;

            case DefineEnum.EquipmentType.Armor:
                sb.Append(TextManager.instance.GetText("Common_CharacterStat_Hp"));
                if (EquipSprite[ItemTypeCount].spriteName.Equals(data.nImageIndex) == false)
                {
                    EquipSprite[ItemTypeCount].spriteName = data.nImageIndex;
                }
                EquipNextSpriteSetting(ItemTypeCount);
                // Armor shrinks further after the common sizing, so 120x180 becomes 72x108.
                EquipSprite[ItemTypeCount].width = (int)(EquipSprite[ItemTypeCount].width * 0.6f);
                EquipSprite[ItemTypeCount].height = (int)(EquipSprite[ItemTypeCount].height * 0.6f);
                sb.Append(data.nAbilityValue);
                break;

            case DefineEnum.EquipmentType.Shield:
                sb.Append(TextManager.instance.GetText("Common_CharacterStat_Critical"));
                if (EquipSprite[ItemTypeCount].spriteName.Equals(data.nImageIndex) == false)
                {
                    EquipSprite[ItemTypeCount].spriteName = data.nImageIndex;
                }
                EquipNextSpriteSetting(ItemTypeCount);
                EquipSprite[ItemTypeCount].transform.eulerAngles = new Vector3(0, 0, 45);
                // The shield value is scaled down by 1000 before display, so 1500 shows as 1.5.
                sb.Append(data.nAbilityValue * 0.001f);
                break;

            case DefineEnum.EquipmentType.Helmet:
                sb.Append(TextManager.instance.GetText("Common_CharacterStat_Def"));
                if (EquipSprite[ItemTypeCount].spriteName.Equals(data.nImageIndex) == false)
                {
                    EquipSprite[ItemTypeCount].spriteName = data.nImageIndex;
                }
                EquipNextSpriteSetting(ItemTypeCount);
                // Helmet icons shrink less than armor: 120x180 becomes 96x144.
                EquipSprite[ItemTypeCount].width = (int)(EquipSprite[ItemTypeCount].width * 0.8f);
                EquipSprite[ItemTypeCount].height = (int)(EquipSprite[ItemTypeCount].height * 0.8f);
                sb.Append(data.nAbilityValue);
                break;

        }
        // Every slot's text ends in a percent sign, whichever stat it shows.
        sb.Append("%");
        EquipLabel[ItemTypeCount].text = sb.ToString();
    }
}
