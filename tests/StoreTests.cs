using System;
using System.IO;
using System.Linq;
using DormeBex;
using HDTextLanguage;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// The store and the ads and banner, played through the host's scenes. Billing stays unpaid: only
// one purchase of one test is paid, by the test's own StandInBilling.PayNextPurchase().
public class StoreTests
{

    static DataManager DM { get { return DataManager.instance; } }
    static string Text(string key) { return TextManager.instance.GetText(key); }

    // A store cell by the text it shows (product, comment or price); the nth such cell.
    static StoreCellObject Cell(string text, int nth = 0)
    {
        // The three labels are joined with "|", so a search for a name followed by "|" matches
        // only a product label that ends with that name.
        foreach (StoreCellObject c in UnityEngine.Object.FindObjectsOfType<StoreCellObject>())
            if ((c.ProductLabel.text + "|" + c.TextLabel.text + "|" + c.PriceLabel.text).Contains(text) && nth-- == 0) return c;
        throw new Xunit.Sdk.XunitException("no store cell showing " + text);
    }

    // The cell's buy button, then a second of frames.
    static void Buy(StoreCellObject cell) { cell.BuyButtonClick(); EngineHost.Run(1f); }

    // The labels of the open popup of that type ("" when it is not open).
    static string Popup<T>() where T : Component
    {
        T p = UnityEngine.Object.FindObjectOfType<T>();
        return p == null ? "" : string.Join("\n", Program.LabelTexts(p.gameObject));
    }

    // The back key until no popup is left (the welcome story and the store's package offer included).
    static void CloseAll()
    {
        // At most six back keys, so a popup that never closes fails the assert instead of looping.
        for (int i = 0; i < 6 && UnityEngine.Object.FindObjectOfType<PopupBase>() != null; i++) { Play.Do("key escape"); EngineHost.Run(0.5f); }
        Assert.Null(UnityEngine.Object.FindObjectOfType<PopupBase>());
    }

    static void ToStore(string server = null, Action atMain = null)
    {
        // NTP is set only together with a server; with no server the game runs offline.
        Play.ToMain(server, server == null ? null : Play.Ntp);
        CloseAll();
        if (atMain != null) atMain();
        Play.Do("call GameMain ClickStoreButton");
        EngineHost.Run(1f);
        CloseAll();   // the package offer that the store may open
    }

    static string Server() { return Play.Server; }

    // Gem products go to billing, which answers unpaid: the failure message, nothing granted. Gold and buffs are
    // bought for gems; with too few gems the game refuses. The one paid purchase grants exactly the product's gems.
    [Fact]
    public void StoreRefusesUnpaidGemsAndSellsGoldAndBuffsForGems()
    {
        // The price is set before the store button, so the cell shows it when the store opens.
        ToStore(null, () => StandInBilling.SetPrice("heroassassin.gem100", 2.49m));
        var gem100 = DM.vStoreCashInfo[1];
        StoreCellObject gems = Cell(gem100.nCashBase + " + bonus " + gem100.nRewardMagicStone);
        Assert.Equal("$2.49", gems.PriceLabel.text);                  // the store's price (GetLocalizePrice)
        // Entry 0 gets no SetPrice and still shows $0.99.
        Assert.Equal("$0.99", Cell(DM.vStoreCashInfo[0].nCashBase + " + bonus").PriceLabel.text);
        long gold = DM.m_nGold;

        Buy(gems);                                                    // unpaid
        Assert.Contains(Text("Popup_StorePurchasingUnavailableText"), Popup<TextPopup>());
        Assert.Equal(0, DM.m_nMagicStone);
        CloseAll();

        Buy(Cell(Text("StoreCell_GoldTreasureOpenText")));             // no gems: refused
        Assert.Contains(Text("MagicStoneLack"), Popup<TextPopup>());
        Assert.Equal(gold, DM.m_nGold);
        CloseAll();
        // Leaving out the ad-bought entry makes nPrice and nTime those of the gem offer.
        var goldBuff = DM.vStoreBuffInfo.First(b => b.nIndex == (int)DefineEnum.StoreBuffType.Gold && b.nType != DefineEnum.BuffBuyType.Ad);
        StoreCellObject buffCell = Cell(Text(goldBuff.strBuffName) + "|");   // the first such cell: for gems, then for an ad
        Buy(buffCell);                                                // no gems: the way to the store
        Assert.Contains(Text("Popup_GotoStoreText"), Popup<GotoStorePopup>());
        Play.Do("call GotoStorePopup GotoStoreButtonClick");
        EngineHost.Run(1f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PopupBase>());
        Assert.Equal(0f, DM.m_vStoreBuffData[(int)DefineEnum.StoreBuffType.Gold].fTime);

        StandInBilling.PayNextPurchase();                             // the one paid purchase
        Buy(gems);
        Assert.Equal(gem100.nCashBase + gem100.nRewardMagicStone, DM.m_nMagicStone);
        // The same product bought again is unpaid, so PayNextPurchase covers one purchase only.
        Buy(gems);                                                    // unpaid again
        Assert.Equal(gem100.nCashBase + gem100.nRewardMagicStone, DM.m_nMagicStone);
        CloseAll();

        int stones = DM.m_nMagicStone;
        // The chest grows in steps of 100 waves: a high revival wave of 250 gives ceil(2.5) = 3,
        // so 3 × StoreDefaultBuyGold; any wave from 1 to 100 gives one step.
        long chest = Mathf.CeilToInt(DM.mHighRevivalWave / 100f) * CommonHeader.StoreDefaultBuyGold;
        Buy(Cell(Text("StoreCell_GoldTreasureOpenText")));             // 10 gems for a chest of gold
        Assert.Contains(string.Format(Text("Popup_GoldBuyText"), chest), Popup<GoldBuyPopup>());
        // Waits for the gold to land, then runs 3 s more before the complete button.
        Play.Landed(() => DM.m_nGold >= gold + chest);
        EngineHost.Run(3f);
        Play.Do("call GoldBuyPopup CompleteButtonClick");
        EngineHost.Run(1f);
        Assert.Equal(stones - 10, DM.m_nMagicStone);
        Assert.Equal(gold + chest, DM.m_nGold);

        Buy(buffCell);                                                // the gold buff for gems
        Assert.Equal(stones - 10 - goldBuff.nPrice, DM.m_nMagicStone);
        // The 2 s slack covers the frames run since the buy.
        Assert.InRange(DM.m_vStoreBuffData[(int)DefineEnum.StoreBuffType.Gold].fTime, goldBuff.nTime - 2, goldBuff.nTime);
    }

    // Packages (store cells, the package offers, the conqueror and artifact packages) go to billing and are refused
    // unpaid: the failure message each time and nothing granted. OneStore cannot work here: no SDK, its TID refused.
    [Fact]
    public void PackagesAndOneStoreAreRefusedUnpaidAndGrantNothing()
    {
        ToStore(Server());
        long gold = DM.m_nGold;
        int stones = DM.m_nMagicStone;
        // The sum of all buff times may only fall as time runs; a refused package that granted a
        // buff would raise it.
        Func<float> buffs = () => DM.m_vStoreBuffData.Sum(b => b.fTime);
        float buffTime = buffs();
        string refused = Text("Popup_StorePurchasingUnavailableText");

        Buy(Cell(Text(DM.vStorePackageList[1].Name) + "|"));           // a normal package: its offer, then billing
        Assert.Contains("TitleLabel: " + DM.vPackageProductData[0].strPackageTitle, Popup<PackagePopup>());
        Assert.Contains("SaleCostLabel: $0.99", Popup<PackagePopup>());
        Play.Do("call PackagePopup BuyPackage");
        EngineHost.Run(1f);
        Assert.Contains(refused, Popup<TextPopup>());
        CloseAll();

        Buy(Cell(Text(DM.vStorePackageList[9].Name) + "|"));           // a buff package: straight to billing
        Assert.Contains(refused, Popup<TextPopup>());
        CloseAll();

        GameObject evo = PopupManager.instance.CreatePopup(DefineEnum.PopupType.EvolutionPackagePopup);   // as GameMain's offer
        evo.GetComponent<EvolutionPackagePopup>().Setting(DefineEnum.ConquerorType.Warrior, false);
        Play.Do("call EvolutionPackagePopup ClickBuyButton");
        EngineHost.Run(1f);
        Assert.Contains(refused, Popup<TextPopup>());
        Assert.False(DM.m_vConquerorDataList[DefineEnum.ConquerorType.Warrior].bConquerorUnlockFlag);
        CloseAll();

        PopupManager.instance.CreatePopup(DefineEnum.PopupType.ArtifactPackagePopup);   // as after the infinite dungeon
        EngineHost.Run(0.5f);
        Play.Do("call ArtifactPackagePopup ClickBuyButton");
        EngineHost.Run(1f);
        Assert.Contains(refused, Popup<TextPopup>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<ArtifactGamblePackagePopup>());
        CloseAll();

        var oneStore = IAP.OneStoreIapManager.Instance;
        oneStore.Init();
        Assert.False(oneStore.CanWork);
        bool? paid = null;
        oneStore.PurchasedCallback = (ok, product, tid) => paid = ok;
        oneStore.BuyProduct(Purchaser.IAPProduct.GEM2800);
        // Polls for up to 6 s of frames; if the callback never comes, paid stays null and
        // Assert.False fails on it.
        for (int i = 0; i < 60 && paid == null; i++) EngineHost.Run(0.1f);
        Assert.False(paid);

        Assert.Equal(gold, DM.m_nGold);
        Assert.Equal(stones, DM.m_nMagicStone);
        Assert.True(buffs() <= buffTime);
    }

    // An ad (Unity Ads through AdsManager/UnityAdsWrapper) that reports Finished gives its reward: the HUD's buff
    // ad and the store's ad buff; HDLogger's events reach the game server's logger. After 30 minutes of play a tab
    // change shows the promotion banner, whose tap is logged and whose close hides it.
    [Fact]
    public void FinishedAdsRewardTheBannerShowsAndHidesAndLogsReachTheServer()
    {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        // The server's requests are read back from the console; the finally puts the console back
        // even when an assert throws.
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            ToStore(Server());
            int watched = DM.m_nWatchAdCount;

            Play.Do("call GameMain BuffButtonClick4");                   // the HUD's gold buff: watch an ad
            EngineHost.Run(0.5f);
            Play.Do("call BuffAdPopup ViewAd");
            EngineHost.Run(1f);
            // Counts 1 only if no ad has been shown before in this engine world.
            Assert.Equal(1, Advertisement.shownCount);
            Assert.Equal(watched + 1, DM.m_nWatchAdCount);
            Assert.InRange(DM.m_vStoreBuffData[(int)DefineEnum.StoreBuffType.Gold].fTime, CommonHeader.GetInstance().AdBuffTime - 3, CommonHeader.GetInstance().AdBuffTime);
            CloseAll();

            // Ad-bought entries carry an nIndex 5 above their StoreBuffType.
            var speedAd = DM.vStoreBuffInfo.First(b => b.nType == DefineEnum.BuffBuyType.Ad && b.nIndex - 5 == (int)DefineEnum.StoreBuffType.GameSpeed);
            // nth 1 picks the second matching cell, the ad one.
            Buy(Cell(Text(speedAd.strBuffName) + "|", 1));                // the store's ad buff (the second cell of that buff)
            Assert.Equal(2, Advertisement.shownCount);
            Assert.Equal(watched + 2, DM.m_nWatchAdCount);
            Assert.InRange(DM.m_vStoreBuffData[(int)DefineEnum.StoreBuffType.GameSpeed].fTime, 57f, 60f);   // 60 s outside Korea

            // The field is private, so it is set by reflection to the banner threshold instead of
            // running 30 minutes of frames.
            typeof(GameMain).GetField("PopupCreateTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(DM.GM, (float)CommonHeader.BannerPopupCreateTime);   // the 30 minutes of play, not run frame by frame
            Play.Do("call GameMain ClickStoryButton");
            EngineHost.Run(1f);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<BannerPopup>());
            Assert.True(DM.m_bGamePause);
            Play.Do("call BannerPopup ClickBannerButton");
            Play.Do("call BannerPopup ExitButton");
            EngineHost.Run(1f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<BannerPopup>());
            Assert.False(DM.m_bGamePause);
            // The timer restarted with the first banner, so this tab change shows none.
            Play.Do("call GameMain ClickStoryButton");                    // no new banner before another 30 minutes
            EngineHost.Run(1f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<BannerPopup>());
        }
        finally { Console.SetOut(console); }
        string server = log.ToString();
        Assert.Contains("GET /logger/event/buff?appName=heroassassin", server);
        Assert.Contains("label=buff%3Abuff_gold%3Abuff_purchase_ads", server);
        // Buff events go under heroassassin, the banner's under assassin.
        Assert.Contains("GET /logger/event?appName=assassin", server);
        Assert.Contains("label=bigbanner_herostores", server);
    }
}
