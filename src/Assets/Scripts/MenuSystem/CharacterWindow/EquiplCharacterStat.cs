/*
 * Shows the hero's stats on the character screen as pairs of labels: a base value, then an
 * equipment, rune or fairy bonus worked out from it. Start caches the localized format strings and
 * must do so before CellUpdate, which fills every label from DataManager. UpdateData with type 0
 * recomputes them when data changes. The story-completion bonus percentage is shown as well.
 */
using UnityEngine;
using DormeBex;
using HDTextLanguage;

public class EquiplCharacterStat : CellBase
{
    public UILabel[] StatLabelList;
    private DataManager DM;
    public UILabel StoryCompleteAccPercentLabel;
    public UILabel NameLabel;
    public UILabel StoryCompleteRewardTextLabel;
    public UILabel AttackTextLabel;
    public UILabel DefTextLabel;


    private string att;
    private string swordatt;
    private string cri;
    private string hp;
    private string def;
    private string heal;
    private string equipmentString;
    private string criString;
    private string accString;
    /// <summary>
    /// Formats the story bonus with thousands separators and no decimals, so 12345.6 shows as
    /// "12,346%".
    /// </summary>
    private string StoryCompleteString = "{0:#,##0}%";

    /// <summary>
    /// The format strings must be loaded before CellUpdate runs, because each label is built with
    /// string.Format on them.
    /// </summary>
    void Start()
    {
        DM = DataManager.instance;
        att = TextManager.instance.GetText("CharacterInfo_AttackAbility");
        swordatt = TextManager.instance.GetText("CharacterInfo_BlessAbility");
        cri = TextManager.instance.GetText("CharacterInfo_CriticalAbility");
        hp = TextManager.instance.GetText("CharacterInfo_HpAbility");
        def = TextManager.instance.GetText("CharacterInfo_DefAbility");
        heal = TextManager.instance.GetText("CharacterInfo_RecoveryAbility");
        equipmentString = TextManager.instance.GetText("CharacterInfo_Equip");
        criString = TextManager.instance.GetText("CharacterInfo_CriticalEquip");
        accString = TextManager.instance.GetText("CharacterInfo_Acc");
        CellUpdate();

        NameLabel.text = TextManager.instance.GetText("CharacterInfo_Name");
        StoryCompleteRewardTextLabel.text = TextManager.instance.GetText("CharacterInfo_MapRewardMent");
        AttackTextLabel.text = TextManager.instance.GetText("CharacterInfo_AttackText");
        DefTextLabel.text = TextManager.instance.GetText("CharacterInfo_DefText");

        TextManager.instance.SetFont(StoryCompleteAccPercentLabel);
        TextManager.instance.SetFont(NameLabel);
        TextManager.instance.SetFont(StoryCompleteRewardTextLabel);
        TextManager.instance.SetFont(AttackTextLabel);
        TextManager.instance.SetFont(DefTextLabel);
        for (int i = 0; i < StatLabelList.Length; i++)
        {
            TextManager.instance.SetFont(StatLabelList[i]);
        }
    }

    public override void UpdateData(int refreshType)
    {
        switch (refreshType)
        {
            case 0:
               
                // Type 0 recomputes every label; type 1 and all other values leave them unchanged.
                CellUpdate();
                break;

            case 1:
              
                break;



        }
    }

    public void CellUpdate()
    {

        // UpdateData can reach here before Start has cached the manager, so it is fetched on
        // demand.
        if (DM == null)
        {
            DM = DataManager.instance;
        }
        StatLabelList[0].text = string.Format(att, DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Att));
        // The equipment bonus is the base stat times the slot's ability, truncated to a whole
        // number: attack 1000 with ability 0.25 shows 250.
        StatLabelList[1].text = string.Format(equipmentString, (long)(DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Att) *
            DM.GetEquipAbility((int)DefineEnum.EquipmentType.Weapon)));
        //돌격의검
        float attack = DM.GetHeroStatToLevel(DefineEnum.HeroStatType.SwordAtt);
        // The rune value is used as a percentage and rounded up: attack 333 with rune 10 gives
        // 33.3, shown as 34.
        float dragonSword = Mathf.CeilToInt(attack * DM.GetRuneAbillityValue(DefineEnum.RuneType.Attack, 0) * 0.01f);
        StatLabelList[2].text = string.Format(swordatt, attack);
        // The accessory line adds the fairy multiplier's share of the base stat to the rune bonus.
        StatLabelList[3].text = string.Format(accString, attack * DM.GetFairyAbility(DefineEnum.FairyType.Attaker,
         DefineEnum.FairyAbilityType.AddHeal10Percent) + dragonSword);



        StatLabelList[4].text = string.Format(cri, DM.GetHeroStatToLevel());
        // The shield ability is shown as it stands, not multiplied by a base stat like the other
        // equipment lines.
        StatLabelList[5].text = string.Format(criString, DM.GetEquipAbility((int)DefineEnum.EquipmentType.Shield));

        StatLabelList[6].text = string.Format(hp, DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Hp));
        StatLabelList[7].text = string.Format(equipmentString, (long)(DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) *
             DM.GetEquipAbility((int)DefineEnum.EquipmentType.Armor)));


        StatLabelList[8].text = string.Format(def, DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Def));
        StatLabelList[9].text = string.Format(equipmentString, (long)(DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Def) *
           DM.GetEquipAbility((int)DefineEnum.EquipmentType.Helmet)));



        float heal = DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Heal);
        float dragonShield = Mathf.CeilToInt(heal * DM.GetRuneAbillityValue(DefineEnum.RuneType.Heal, 0) * 0.01f);

        // The local heal hides the field of the same name, so this.heal is needed to reach the
        // cached format string.
        StatLabelList[10].text = string.Format(this.heal, heal);
        StatLabelList[11].text = string.Format(accString, heal * DM.GetFairyAbility(DefineEnum.FairyType.Healer,
         DefineEnum.FairyAbilityType.AddHeal10Percent) + dragonShield);
        // Reads the bonus through DataManager.instance directly, not the cached DM.
        StoryCompleteAccPercentLabel.text = string.Format(StoryCompleteString, DataManager.instance.StoryGoldBonus());
    }

}
