using System.Linq;
using DefineEnum;
using UnityEngine;
using Xunit;

// Fairies and pets, runes, artifacts, each from the start through the
// host's commands; magic stones come from the game's cheat panel (+1000 a press).
public class CollectionTests
{
    static DataManager DM { get { return DataManager.instance; } }

    /// <summary>
    /// Presses the cheat panel's magic stone button the given number of times while the panel is
    /// open, at 1000 a press, so Start(2) gives 2000 stones. The half-second runs let the panel
    /// open before the presses and close before the test goes on.
    /// </summary>
    static void Start(int magicStonePresses)
    {
        Play.ToMain();
        Play.Do("call GameMain CheetButtonClick");
        EngineHost.Run(0.5f);
        for (int i = 0; i < magicStonePresses; i++) Play.Do("call CheetPopup MagicStonePlus");
        Play.Do("call CheetPopup ClosePopup");
        EngineHost.Run(0.5f);
    }

    static T Popup<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    /// <summary>
    /// Null when no toast is up, so comparing it with a text fails the assertion instead of
    /// throwing.
    /// </summary>
    static string Toast()
    {
        ToastPopup[] t = Object.FindObjectsOfType<ToastPopup>();   // the newest
        return t.Length == 0 ? null : t[t.Length - 1].TextLabel.text;
    }

    /// <summary>
    /// Leaves the upgrade popup open; the test closes it once after its last upgrade.
    /// </summary>
    static void UpgradeFairy(int cell)
    {
        Play.Do("call FairyCellObject#" + cell + " ClickUpgradeFairy");
        EngineHost.Run(0.5f);
        Play.Do("call FairyUpgradePopup ClickUpgrade");
        EngineHost.Run(0.5f);
    }

    /// <summary>
    /// Expected texts go through the same TextManager as the game, so the assertions hold in any
    /// language.
    /// </summary>
    static string Text(string key) { return HDTextLanguage.TextManager.instance.GetText(key); }

    // The pet cell opens the attack fairies; one is bought for magic stones, upgraded, and fights: the attack
    // bonus of its level; the pet cell shows it. A fairy too dear sends to the store and changes nothing.
    [Fact]
    public void FairiesAreBoughtUpgradedAndChanged()
    {
        // The 1000 stones of one press are the basis of every stone count below.
        Start(1);
        Assert.Equal(1000, DM.m_nMagicStone);
        Play.Do("call PetCellObject#0 FairyChangePopupClick");     // the sword (attack fairy) cell's change button
        EngineHost.Run(1f);
        Assert.NotNull(Popup<FairyChangePopup>());
        Assert.Equal(FairyState.Purchase, DM.vAttackerFairyInfo[1].ePurchaseState);

        Play.Do("call FairyCellObject#1 ButtonClick");              // buy the second fairy (100)
        EngineHost.Run(0.5f);
        // Only one fairy per cell is in use: buying fairy 1 returns fairy 0 to Open.
        Assert.Equal(FairyState.Use, DM.vAttackerFairyInfo[1].ePurchaseState);
        Assert.Equal(FairyState.Open, DM.vAttackerFairyInfo[0].ePurchaseState);
        // The charge is the fairy's own price, e.g. 1000 - 100 = 900.
        Assert.Equal(1000 - DM.vAttackerFairyInfo[1].nFairyPrice, DM.m_nMagicStone);
        Assert.Equal(1, DM.GetFairyNowLevel(FairyType.Attaker, 1));
        // At level 1 the attacker's bonus, read under AddHeal10Percent, equals that level's
        // ability.
        Assert.Equal(DM.GetFairyLevelAbility(FairyType.Attaker, 1), DM.GetFairyAbility(FairyType.Attaker, FairyAbilityType.AddHeal10Percent));
        // The skill comment takes the bonus as a whole percent rounded up, e.g. 0.35 gives 35.
        Assert.Contains(Program.LabelTexts(GameObject.Find("HUD")), s => s.EndsWith("PetSkillLabel: " + Text(DM.vAttackerFairyInfo[1].strName)
            + " : " + string.Format(Text(DM.vAttackerFairyInfo[1].strSkillComment), Mathf.CeilToInt(DM.GetFairyLevelAbility(FairyType.Attaker, 1) * 100f))));

        // Read before the upgrade, which changes both.
        int price = DM.GetFairyUpgradePrice(FairyType.Attaker, 1), stones = DM.m_nMagicStone;
        float before = DM.GetFairyAbility(FairyType.Attaker, FairyAbilityType.AddHeal10Percent);
        UpgradeFairy(1);
        Assert.Equal(2, DM.GetFairyNowLevel(FairyType.Attaker, 1));
        Assert.Equal(stones - price, DM.m_nMagicStone);
        Assert.True(DM.GetFairyAbility(FairyType.Attaker, FairyAbilityType.AddHeal10Percent) > before);
        while (DM.GetFairyPossibleUpgrade(FairyType.Attaker, 1) && DM.GetFairyUpgradePrice(FairyType.Attaker, 1) <= DM.m_nMagicStone) UpgradeFairy(1);
        // The loop above stops at the first upgrade the stones can't pay, or at the fairy's last
        // level. The refusal checked below holds only when it stopped for stones.
        stones = DM.m_nMagicStone;
        int level = DM.GetFairyNowLevel(FairyType.Attaker, 1);
        UpgradeFairy(1);                                             // too few stones: refused with a toast
        Assert.Equal(Text("MagicStoneLack"), Toast());
        Assert.Equal(level, DM.GetFairyNowLevel(FairyType.Attaker, 1));
        Assert.Equal(stones, DM.m_nMagicStone);
        Play.Do("call FairyUpgradePopup ClosePopup");
        EngineHost.Run(0.5f);

        Play.Do("call FairyCellObject#5 ButtonClick");              // 2500 stones: too dear
        EngineHost.Run(0.5f);
        // A refused purchase leaves the fairy for sale and the stones untouched.
        Assert.NotNull(Popup<GotoStorePopup>());
        Assert.Equal(FairyState.Purchase, DM.vAttackerFairyInfo[5].ePurchaseState);
        Assert.Equal(stones, DM.m_nMagicStone);

        Play.Do("call FairyCellObject#0 ButtonClick");              // back to the first fairy: owned, no charge
        EngineHost.Run(0.5f);
        Assert.Equal(FairyState.Use, DM.vAttackerFairyInfo[0].ePurchaseState);
        Assert.Equal(FairyState.Open, DM.vAttackerFairyInfo[1].ePurchaseState);
        Assert.Equal(stones, DM.m_nMagicStone);
    }

    // The fairies in battle: the attacker fairy's missile (a press on attack) hits for the sword energy plus the bought
    // fairy's bonus; the healer fairy's heal (a tap on heal) adds its bonus to the hero's recovery.
    [Fact]
    public void FairiesActInBattleWithTheirBonus()
    {
        Start(1);
        // Pages through the opening story, at most 40 times, so the taps below reach the battle.
        for (int i = 0; i < 40 && Popup<StoryPopup>() != null; i++) { Play.Do("call StoryPopup NextStory"); EngineHost.Run(1f); }
        Play.Do("call PetCellObject#0 FairyChangePopupClick");
        EngineHost.Run(1f);
        Play.Do("call FairyCellObject#1 ButtonClick");              // attacker, +35% at level 1
        Play.Do("call FairyChangePopup ClosePopup");
        EngineHost.Run(1f);
        Play.Do("call PetCellObject#1 FairyChangePopupClick");
        EngineHost.Run(1f);
        Play.Do("call FairyCellObject#1 ButtonClick");              // healer, heals more
        Play.Do("call FairyChangePopup ClosePopup");
        EngineHost.Run(1f);
        float attack = DM.GetFairyAbility(FairyType.Attaker, FairyAbilityType.AddHeal10Percent);
        float heal = DM.GetFairyAbility(FairyType.Healer, FairyAbilityType.AddHeal10Percent);
        Assert.True(attack > 0f && heal > 0f);

        DM.m_nNowWave = 100;                                         // as the battle tests: monsters that walk on screen
        Play.Do("tap StartButton");
        Assert.True(Until(() => DM.MonsterManager.Count > 0, 3f));
        MonsterObject m = DM.MonsterManager[0];
        // The attack is counted only once the monster is on screen.
        Assert.True(Until(() => Util.instance.isObjectInScreen(m.gameObject), 3f));
        long hp = m.Stat.HP;
        // Up to three taps, each waiting up to 0.6 s. It stops at the first drop in HP, so the
        // difference below is one blow.
        for (int i = 0; i < 3 && m.Stat.HP == hp; i++) { Play.Do("tap AttackButtonSprite"); Until(() => m.Stat.HP < hp, 0.6f); }
        // Sword energy minus the monster's defence, at least 1: 50 against 20 gives 30.
        int blow = m.Stat.Def < DM.HeroManager[0].Stat.SwordEnergyAtt ? (int)(DM.HeroManager[0].Stat.SwordEnergyAtt - m.Stat.Def) : 1;
        // The fairy bonus is truncated: 30 + (int)(30 * 0.35) = 30 + 10 = 40.
        Assert.Equal(blow + (int)(blow * attack), hp - m.Stat.HP);

        HeroObject hero = DM.HeroManager[0];
        float recovery = DM.GetHeroStatToLevel(HeroStatType.Heal);
        // Waits until the hero has lost more than two heals' worth, so HPMax does not cap the heal
        // measured.
        Assert.True(Until(() => hero.Stat.HP < hero.Stat.HPMax - 2 * recovery, 20f));
        long wounded = hero.Stat.HP;
        Play.Do("tap HealButtonSprite");
        // Mathf.Round rounds halves to even. Recovery 10 with a 0.35 bonus gives 10 + 4 = 14.
        float healed = recovery + Mathf.Round(recovery * heal);
        healed += healed * DM.GetRuneAbillityValue(RuneType.Heal) * 0.01f;   // the heal rune's first level counts too
        // Truncated to a whole HP after the rune percentage is added.
        Assert.Equal((long)healed, hero.Stat.HP - wounded);
    }

    /// <summary>
    /// Steps 0.1 s at a time for at most the given seconds. It checks once more at the end, so a
    /// condition met on the last step counts. It is true at once if the condition already holds.
    /// </summary>
    static bool Until(System.Func<bool> done, float seconds)
    {
        for (float t = 0f; t < seconds && !done(); t += 0.1f) EngineHost.Run(0.1f);
        return done();
    }

    // The healer fairies' special ones: Revival and AutoHeal abilities come with the purchase, not with levels.
    [Fact]
    public void HealerFairiesGiveTheirAbilities()
    {
        // 2000 stones, enough for Revival at 1600.
        Start(2);
        Play.Do("call PetCellObject#1 FairyChangePopupClick");     // the recovery (healing fairy) cell
        EngineHost.Run(1f);
        Assert.Equal(0f, DM.GetFairyAbility(FairyType.Healer, FairyAbilityType.Revival));
        Play.Do("call FairyCellObject#4 ButtonClick");              // Revival, 1600
        EngineHost.Run(0.5f);
        Assert.Equal(FairyState.Use, DM.vHealerFairyInfo[4].ePurchaseState);
        // Revival is a flag: 1 once bought, 0 before.
        Assert.Equal(1f, DM.GetFairyAbility(FairyType.Healer, FairyAbilityType.Revival));
        Assert.False(DM.GetFairyPossibleUpgrade(FairyType.Healer, 4));     // no levels for it
        // Buying Revival gives no AutoHeal.
        Assert.Equal(0f, DM.GetFairyAbility(FairyType.Healer, FairyAbilityType.AutoHeal));
    }

    // The pet cell's upgrade button held down levels up again and again (PetStatupButtonAnim), each for gold.
    [Fact]
    public void PetUpgradeButtonHeldLevelsUpRepeatedly()
    {
        Start(0);
        PetCellObject sword = Object.FindObjectsOfType<PetCellObject>().First(p => p.StatType == HeroStatType.SwordAtt);
        int level = DM.m_nHeroSwordLevel;
        long gold = DM.m_nGold;
        GameObject button = sword.UpgradeButton.gameObject;
        // Press and release are sent as the input messages the button receives.
        button.SendMessage("OnPress", true);
        EngineHost.Run(2f);                                          // it counts 0.02 s a frame: 0.5 s to start, then every 0.1 s
        button.SendMessage("OnPress", false);
        // Two seconds held leave 1.5 s of repeats after the start delay. The check asks for only
        // three levels.
        Assert.True(DM.m_nHeroSwordLevel >= level + 3, "held 2 s: " + level + " -> " + DM.m_nHeroSwordLevel);
        Assert.True(DM.m_nGold < gold);
    }

    // Runes that a monster drops are kept (RuneObject flies to the HUD at the wave's end); the rune popup spends
    // them on a level that raises the hero's critical chance. Without enough runes the level-up does nothing.
    [Fact]
    public void RunesDroppedAreKeptAndLevelUp()
    {
        Start(0);
        Play.Do("call CharacerCellUpObject ClickRuneButton");
        EngineHost.Run(1f);
        // Rune cells are matched by index against the RuneType value.
        RuneCellObject critical = Object.FindObjectsOfType<RuneCellObject>().First(c => c.m_nIndex == (int)RuneType.Critical);
        Play.Tap(critical, "Upgrade");                               // no runes yet
        Assert.Equal(0, DM.m_vRuneInfoList[RuneType.Critical].nRuneLevel);

        int cost = DM.GetRuneData(RuneType.Critical, 0).nCost;
        // One rune more than the first level costs, so one is left after it.
        DM.CreateRune(new Vector3(0.5f, 0.3f, 0f), RuneType.Critical, cost + 1, 1);   // what a monster's death drops
        DM.ItemFastGetAll(0f);                                       // and the wave's end collects
        // Waits until every dropped rune has flown off and been removed.
        Play.Landed(() => DM.m_vRuneObjectList.Count == 0);
        EngineHost.Run(0.1f);
        Assert.Equal(cost + 1, DM.m_vRuneInfoList[RuneType.Critical].nRuneValue);
        Assert.Contains(Program.LabelTexts(Popup<RunePopup>().gameObject), s => s == "RuneValueLabel_1: x" + (cost + 1));

        float crit = DM.HeroManager[0].Stat.CriticalPercent;
        Play.Tap(critical, "Upgrade");
        EngineHost.Run(0.5f);
        Assert.Equal(1, DM.m_vRuneInfoList[RuneType.Critical].nRuneLevel);
        Assert.Equal(1, DM.m_vRuneInfoList[RuneType.Critical].nRuneValue);
        // Critical chance rises by the new level's ability less level 0's, compared to 3 decimals.
        Assert.Equal(crit + DM.GetRuneAbillityValue(RuneType.Critical) - DM.GetRuneData(RuneType.Critical, 0).fAbillity,
            DM.HeroManager[0].Stat.CriticalPercent, 3);
        // The label shows the level plus one.
        Assert.Equal("Lv.2", critical.RuneLevelLabel.text);
        Play.Tap(critical, "Upgrade");                               // 1 rune left: not enough for the next level
        Assert.Equal(1, DM.m_vRuneInfoList[RuneType.Critical].nRuneLevel);
    }

    // The store's rune chest (RuneBuyPopup): refused without magic stones; for 30 it rolls one rune kind and a count.
    [Fact]
    public void RuneChestFromTheStore()
    {
        // No stones, so the first chest buy is refused.
        Start(0);
        Play.Do("call GameMain ClickStoreButton");
        EngineHost.Run(1f);
        StoreCellObject chest = Object.FindObjectsOfType<StoreCellObject>().First(c => c.ProductLabel.text == Text("Store_RuneTitle"));
        chest.BuyButtonClick();
        EngineHost.Run(0.5f);
        // This refusal comes as a TextPopup, not a toast.
        Assert.Contains("TextLabel: " + Text("MagicStoneLack"), Program.LabelTexts(Popup<TextPopup>().gameObject));
        Assert.Null(Popup<RuneBuyPopup>());

        Play.Do("call GameMain GameWaveResetButton");               // the cheat panel's +1000 magic stones
        chest.BuyButtonClick();
        EngineHost.Run(0.5f);
        Assert.NotNull(Popup<RuneBuyPopup>());
        Assert.Equal(1000 - CommonHeader.GetInstance().RuneMagicStone, DM.m_nMagicStone);
        int[] counts = DM.m_vRuneInfoList.Values.Select(r => r.nRuneValue).ToArray();
        // Exactly one rune kind receives runes.
        Assert.Single(counts, n => n > 0);
        // The total lies within RuneGamblePercent's x and y, both included.
        Assert.InRange(counts.Sum(), (int)CommonHeader.GetInstance().RuneGamblePercent.x, (int)CommonHeader.GetInstance().RuneGamblePercent.y);
    }

    // An advanced (magic stone) gamble gives an artifact, shown on a touch, and "buy more" another at the sale price;
    // equipped from the inventory into the first slot, it gives its ability. A slot opens for stones, not without enough.
    [Fact]
    public void ArtifactsAreGambledEquippedAndGiveTheirAbility()
    {
        Start(1);
        Play.Do("call GameMain ClickAtifactButton");
        EngineHost.Run(1.5f);
        Play.Do("tap ArtifactPopup(Clone)/GambleB");
        EngineHost.Run(1.5f);
        Assert.Equal(1000 - CommonHeader.ArtifactBuyCost, DM.m_nMagicStone);
        // After a paid gamble, "buy more" is offered at ArtifactBuySaleCost.
        Assert.True(DM.ArtifactSaleFlag);
        Play.Do("tap ArtifactGamblePopup(Clone)/Touch");
        EngineHost.Run(1f);
        // The storage key of the artifact whose data is marked open.
        int key = DM.mArtifactStorageList.First(p => DM.GetArtifactDataChildToIndex(p.Value).mOpenFlag).Key;
        // A stored value is type * 5 + grade, so 17 is type 3, grade 2.
        var type = (ArtifactType)(DM.mArtifactStorageList[key] / 5);
        var grade = (ArtifactGradeType)(DM.mArtifactStorageList[key] % 5);
        Assert.Contains("Name: " + Text(DM.mArtifactInfoList[type].strArtifactName), Program.LabelTexts(Popup<ArtifactGamblePopup>().gameObject));
        Play.Do("tap ArtifactGamblePopup(Clone)/More");
        EngineHost.Run(0.5f);
        Assert.Equal(1000 - CommonHeader.ArtifactBuyCost - CommonHeader.ArtifactBuySaleCost, DM.m_nMagicStone);
        // Two artifacts of level 1, or one at level 2 when the same one is drawn again.
        Assert.Equal(2, DM.mArtifactStorageList.Values.Sum(v => DM.GetArtifactDataChildToIndex(v).mLevel));
        Play.Do("call ArtifactGamblePopup CloseGamblePopup");
        EngineHost.Run(1f);

        // The inventory shows four per row: key 9 is row 2, cell A1.
        Play.Do("call InventoryCell#0 Init " + key / 4);            // the inventory scrolled to its row
        Play.Do("tap ArtifactPopup(Clone)/Inventory/Cell0/A" + key % 4);
        EngineHost.Run(1f);
        Assert.True(Popup<ArtifactInfoPopup>().mChangeButtonObject.activeSelf);
        Play.Do("tap ArtifactInfoPopup(Clone)/Change");
        EngineHost.Run(1f);
        // An artifact gives nothing until it sits in a slot.
        Assert.Equal(0f, DM.mArtifactAbilityList[type].mAbilityValue);
        Play.Do("tap ArtifactPopup(Clone)/Slots/Slot0/Main");       // the open first slot
        EngineHost.Run(0.5f);
        Assert.Equal(type, DM.mArtifactSlotDataList[0].eType);
        Assert.Equal(grade, DM.mArtifactSlotDataList[0].mGrade);
        Assert.True(DM.mArtifactAbilityList[type].mAbilityValue > 0f);

        int stones = DM.m_nMagicStone;
        Play.Do("tap ArtifactPopup(Clone)/Slots/Slot7/Lock/ClickOpenBuy");   // the last slot: 700 stones, too dear
        EngineHost.Run(0.2f);
        Assert.Equal(Text("MagicStoneLack"), Toast());
        Play.Do("tap ArtifactPopup(Clone)/Slots/Slot1/Lock/ClickOpenBuy");   // the second: 100, asked and opened on yes
        EngineHost.Run(0.5f);
        Play.Do("tap QuestionPopup(Clone)/ClickYesButton");
        EngineHost.Run(0.5f);
        Assert.True(DM.mArtifactSlotDataList[1].mOpenFlag);
        Assert.False(DM.mArtifactSlotDataList[7].mOpenFlag);
        // The charge is the second slot's price from ArtifactSlotOpenCost.
        Assert.Equal(stones - CommonHeader.ArtifactSlotOpenCost[1], DM.m_nMagicStone);
    }

    // The free artifact buy, with a ticket from a coupon (game-server stand-in); without black gold or magic stones the
    // paid buys are refused.
    [Fact]
    public void ArtifactFreeBuyWithACouponTicket()
    {
        // Play.Server is what answers the coupon.
        Play.ToMain(Play.Server);
        Play.Do("call GameMain PreferencesOpen");
        EngineHost.Run(1f);
        Play.Do("call PreferencesPopup CouponButtonClick");
        EngineHost.Run(1f);
        Play.Do("label PopupParent/CouponPopup(Clone)/CouponLabel bossday");
        Play.Do("call CouponPopup CouponOkClick");
        // Waits up to 5 s for the coupon's reply.
        for (int i = 0; i < 50 && DM.ArtifactBuyFreeCount == 0; i++) EngineHost.Run(0.1f);
        Assert.Equal(1, DM.ArtifactBuyFreeCount);
        // Closed top down, newest popup first.
        foreach (string p in new[] { "CouponTextPopup", "CouponPopup", "PreferencesPopup" }) Play.Do("call " + p + " ClosePopup");
        EngineHost.Run(1f);

        Play.Do("call GameMain ClickAtifactButton");
        EngineHost.Run(1.5f);
        Play.Do("call ArtifactPopup ClickGambleBlackGold");
        EngineHost.Run(0.2f);
        Assert.Equal(Text("ArtifactBlackGoldLack"), Toast());
        Play.Do("call ArtifactPopup ClickGambleMagicStone");
        EngineHost.Run(0.2f);
        Assert.Equal(Text("MagicStoneLack"), Toast());
        // Refused buys open no artifact.
        Assert.DoesNotContain(DM.mArtifactStorageList.Values, v => DM.GetArtifactDataChildToIndex(v).mOpenFlag);

        Play.Do("call ArtifactPopup ClickGambleFree");
        EngineHost.Run(1.5f);
        Assert.Equal(0, DM.ArtifactBuyFreeCount);
        Assert.Single(DM.mArtifactStorageList.Values, v => DM.GetArtifactDataChildToIndex(v).mOpenFlag);
        Play.Do("call ArtifactGamblePopup ClickTouchButton");
        EngineHost.Run(1f);
        Assert.Contains("BlackGoldOK/Label: " + Text("Common_Okay"), Program.LabelTexts(Popup<ArtifactGamblePopup>().gameObject));
        // The free buy costs no stones.
        Assert.Equal(0, DM.m_nMagicStone);
    }
}
