using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Character stats, skills, equipment, played from the start through the
// host's scenes: the tab's handler as its button calls it, then taps on the cells' buttons (`Name#N`: the N-th cell).
public class HeroTests
{
    const string Stat = "CharacterTab/CellPanel/CharacterCellObject(Clone)";
    const string Skill = "SkillTab/ScrollPanel/SkillCellObject(Clone)";
    const string Equip = "EquipmentTab/CellPanel/EquipCellObject(Clone)";

    static DataManager DM { get { return DataManager.instance; } }
    static HeroObject Hero { get { return DM.HeroManager[0]; } }

    static List<string> Labels(string path) { return Program.LabelTexts(GameObject.Find(path)); }

    // A stat level bought for its gold (Hero_Upgrade), the cell and the hero in battle follow; HP likewise.
    [Fact]
    public void CharacterStatLevelsUpForGoldAndTheHeroFollows()
    {
        Play.ToMain();
        Assert.Equal("", Play.Do("call GameMain ClickCharacterStatButton"));
        long gold = DM.m_nGold, cost = DM.GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Att);
        long att = Hero.Stat.Att;
        Assert.Contains("CharacterCellObject(Clone)/UpgradeButtonLabel: " + string.Format(CommonHeader.GoldFormat, cost), Labels("CharacterTab/CellPanel"));

        Assert.Equal("", Play.Do("tap " + Stat + "/Upgrade"));
        Assert.Equal(2, DM.m_nHeroAttLevel);
        Assert.Equal(gold - cost, DM.m_nGold);
        Assert.True(Hero.Stat.Att > att);
        Assert.Contains("CharacterCellObject(Clone)/LevelLabel: LV. 2", Labels("CharacterTab/CellPanel"));

        long hpMax = Hero.Stat.HPMax;
        Assert.Equal("", Play.Do("tap " + Stat + "#1/Upgrade"));
        Assert.Equal(2, DM.m_nHeroHpLevel);
        Assert.True(Hero.Stat.HPMax > hpMax);
        Assert.Equal(1, DM.m_nHeroDefLevel);

        float sword = Hero.Stat.SwordEnergyAtt;   // blessing (the attacker fairy's sword): a cell of its own kind
        Assert.Equal("", Play.Do("tap CharacterTab/CellPanel/PetCellObject(Clone)/Upgrade"));
        Assert.Equal(2, DM.m_nHeroSwordLevel);
        Assert.True(Hero.Stat.SwordEnergyAtt > sword);
    }

    // Auto upgrade spends the gold on the cheapest stats until none is affordable; then a tap is refused for too little gold.
    [Fact]
    public void AutoUpgradeSpendsTheGoldAndTooLittleGoldIsRefused()
    {
        Play.ToMain();
        Play.Do("call GameMain ClickCharacterStatButton");
        int levels = DM.m_nHeroAttLevel + DM.m_nHeroHpLevel + DM.m_nHeroDefLevel + DM.m_nHeroCriticalLevel;
        Assert.Equal("", Play.Do("tap CharacterTab/CellPanel/CharacterCellObjectUp(Clone)/AutoUpgrade"));
        Assert.True(DM.m_nHeroAttLevel + DM.m_nHeroHpLevel + DM.m_nHeroDefLevel + DM.m_nHeroCriticalLevel > levels);
        Assert.False(DM.isUpgradePossible());

        long gold = DM.m_nGold;
        int def = DM.m_nHeroDefLevel;
        Assert.True(gold < DM.GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Def));
        Assert.Equal("", Play.Do("tap " + Stat + "#2/Upgrade"));
        Assert.Equal(def, DM.m_nHeroDefLevel);
        Assert.Equal(gold, DM.m_nGold);
    }

    // A skill upgraded for gold (Skill_Upgrade); a locked skill (Skill_Des) has no upgrade and its button does
    // nothing until its stat level is reached; the unlocked skill's button uses it and its cool time runs; auto skill toggles.
    [Fact]
    public void SkillsUpgradeAndTheirButtonsUseThem()
    {
        Play.ToMain();
        Assert.Equal("", Play.Do("call GameMain ClickSkillStatButton"));
        long gold = DM.m_nGold, cost = DM.m_vHeroSkillData[0].nSkillUpCost;
        Assert.Equal("", Play.Do("tap " + Skill + "/Upgrade"));
        Assert.Equal(1, DM.m_vHeroSkillData[0].nSkillLevel);
        Assert.Equal(gold - cost, DM.m_nGold);
        Assert.Contains("SkillCellObject(Clone)/LevelLabel: LV.2", Labels("SkillTab/ScrollPanel"));

        Assert.False(DM.m_vHeroSkillData[1].bSkillUnlockStateFlag);
        Assert.Contains("not found", Play.Do("tap " + Skill + "#1/Upgrade"));
        Play.Do("tap SkillButtonObject_1/SkillButtonSprite");
        Assert.Equal(DefineEnum.SkillUseDataSaveState.NotUse, DM.vSkillUsedInfo[1].eNowUsedState);

        Play.Do("tap SkillButtonObject_0/SkillButtonSprite");
        Assert.Equal(DefineEnum.SkillUseDataSaveState.Using, DM.vSkillUsedInfo[0].eNowUsedState);
        EngineHost.Run(2f);
        Assert.Contains(Labels("SkillButtonObject_0"), l => l.StartsWith("SkillCoolTimeLabel: " + HDTextLanguage.TextManager.instance.GetText("SkillButtonUseText1")));

        // Skill_Des: skill 1 unlocks at attack level 5; the cell gets its upgrade button, the skill button loses its lock.
        Play.Do("call GameMain ClickCharacterStatButton");
        while (DM.m_nHeroAttLevel < DM.m_vHeroSkillData[1].nUnlockCount) Assert.Equal("", Play.Do("tap " + Stat + "/Upgrade"));
        Assert.True(DM.m_vHeroSkillData[1].bSkillUnlockStateFlag);
        Assert.DoesNotContain(Labels("SkillButtonObject_1"), l => l.StartsWith("SkillButtonLockLabel"));
        EngineHost.Run(0.1f);   // the button shown a frame before it is tapped
        Assert.Equal("", Play.Do("tap " + Skill + "#1/Upgrade"));
        Assert.Equal(1, DM.m_vHeroSkillData[1].nSkillLevel);

        bool auto = DM.AutoSkillCheckFlag;
        Play.Do("call GameMain AutoSkillCheck");
        Assert.Equal(!auto, DM.AutoSkillCheckFlag);

        // Auto skill on and no monster in reach: the area skill's button is refused, and no skill use is counted.
        if (!DM.AutoSkillCheckFlag) Play.Do("call GameMain AutoSkillCheck");
        DM.m_vHeroSkillData[(int)DefineEnum.SkillType.AreaOfEffectAttack].bSkillUnlockStateFlag = true;
        var monsters = new List<MonsterObject>(DM.MonsterManager);
        DM.MonsterManager.Clear();
        long used = DM.GetAchievementNowCount(DefineEnum.AchievementConditionType.SkillUse);
        Play.Do("tap SkillButtonObject_6/SkillButtonSprite");
        DM.MonsterManager.AddRange(monsters);
        Assert.Equal(used, DM.GetAchievementNowCount(DefineEnum.AchievementConditionType.SkillUse));

        // The AI's skill upgrade buys the cheapest affordable skill each round: skill 0 then skill 1, never past the gold.
        DM.m_nGold = DM.m_vHeroSkillData[0].nSkillUpCost + DM.m_vHeroSkillData[1].nSkillUpCost;
        Assert.Equal("", Play.Do("call DataManager SkillAutoUpgrade"));
        Assert.Equal(new[] { 2, 2 }, new[] { DM.m_vHeroSkillData[0].nSkillLevel, DM.m_vHeroSkillData[1].nSkillLevel });
        Assert.Equal(0, DM.m_nGold);
    }

    // Forging needs the materials (refused without); an ad gives materials; forging raises the equipment and the
    // hero's stat by Equipment; magic stones forge too, refused (to the store) without them.
    [Fact]
    public void EquipmentForgesWithMaterialsAdsAndMagicStones()
    {
        Play.ToMain();
        Assert.Equal("", Play.Do("call GameMain ClickEquipmentButton"));
        var weapon = DefineEnum.EquipmentType.Weapon;
        var armor = DefineEnum.EquipmentType.Armor;
        var helmet = DefineEnum.EquipmentType.Helmet;
        Assert.Equal("", Play.Do("tap " + Equip + "/Make"));
        Assert.Equal(0, DM.m_vEquipStorage[weapon]);

        Assert.Equal(0, DM.m_nMagicStone);
        Play.Do("tap " + Equip + "#3/MagicStone");
        Assert.Equal(0, DM.m_vEquipStorage[helmet]);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<GotoStorePopup>());

        for (int i = 0; i < 2; i++)
        {
            Assert.Equal("", Play.Do("tap " + Equip + "#1/Ad"));
            Assert.Equal("", Play.Do("call EquipAdPopup AdPlayClick"));
            EngineHost.Run(1f);                                  // the ad has played: its reward, then the popup's close
            Play.Do("call EquipAdPopup ClosePopup");
        }
        int need = DM.GetEquipToIndex((int)armor).nMaterialNeedCount;
        Assert.Equal(2 * CommonHeader.GetInstance().EquipAdAfterAddItemCount, DM.GetDroptItemCount((int)armor));
        Assert.True(DM.GetDroptItemCount((int)armor) >= need);

        long hpMax = Hero.Stat.HPMax;
        Assert.Equal("", Play.Do("tap " + Equip + "#1/Make"));
        Assert.Equal(1, DM.m_vEquipStorage[armor]);
        Assert.Equal(2 * CommonHeader.GetInstance().EquipAdAfterAddItemCount - need, DM.GetDroptItemCount((int)armor));
        Assert.True(Hero.Stat.HPMax > hpMax);
        Assert.Contains(Labels("EquipmentTab/CellPanel"), l => l.EndsWith("EquipNameLabel: " + string.Format(HDTextLanguage.TextManager.instance.GetText("EquipArmor1"), 2)));
        long fromArmor = (long)(DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) * DM.GetEquipAbility((int)armor));
        Assert.Contains("EquipCharacter(Clone)/StatLabelList_7: " + string.Format(HDTextLanguage.TextManager.instance.GetText("CharacterInfo_Equip"), fromArmor), Labels("EquipmentTab/CellPanel"));

        Play.Do("call GameMain GameWaveResetButton");   // the cheat panel's magic stones
        long stones = DM.m_nMagicStone;
        Assert.Equal("", Play.Do("tap " + Equip + "#3/MagicStone"));
        Assert.Equal(1, DM.m_vEquipStorage[helmet]);
        Assert.Equal(stones - CommonHeader.GetInstance().UpgradeEquipCostToMagicStone, DM.m_nMagicStone);

        // Materials bought in the store for magic stones: EquipmentMaterialPopup rolls a kind and a count and adds them.
        Play.Do("call GameMain ClickStoreButton");
        EngineHost.Run(1f);
        string text = HDTextLanguage.TextManager.instance.GetText("StoreCellEquipmentmaterial");
        StoreCellObject cell = Array.Find(UnityEngine.Object.FindObjectsOfType<StoreCellObject>(), c => c.TextLabel.text == text);
        int materials = 0;
        for (int i = 0; i < 4; i++) materials += DM.GetDroptItemCount(i);
        stones = DM.m_nMagicStone;
        cell.BuyButtonClick();
        EngineHost.Run(3f);
        int added = -materials;
        for (int i = 0; i < 4; i++) added += DM.GetDroptItemCount(i);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<EquipmentMaterialPopup>());
        Assert.InRange(added, (int)CommonHeader.EquipmentMaterialValue.x, (int)CommonHeader.EquipmentMaterialValue.y);
        Assert.True(DM.m_nMagicStone < stones);
    }
}
