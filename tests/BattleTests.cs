using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Battle, touch and buffs, played through the host's scenes from a fresh start: the intro story read to its
// end, then "Challenge wave N" (StartButton), the touch buttons and the buff buttons as a player uses them.
public class BattleTests
{
    // data/NAME.tsv's rows whose column holds the value.
    static List<Dictionary<string, string>> Rows(string name, string column, string value)
    {
        return Play.Table(name).FindAll(r => r[column] == value);
    }

    static DataManager DM { get { return DataManager.instance; } }

    static void ToBattle()
    {
        Play.ToMain();
        // Each page gets 1 s so its animation can finish before the next one. The limit of 40
        // pages stops the test from hanging if the popup never closes.
        for (int i = 0; i < 40 && Active("StoryPopup(Clone)"); i++) { Play.Do("call StoryPopup NextStory"); EngineHost.Run(1f); }
        Assert.False(Active("StoryPopup(Clone)"));
        // NONE means no wave has started yet. Only the StartButton tap starts wave 1.
        Assert.Equal(DefineEnum.GameState.NONE, DM.m_eGameState);
    }

    static bool Active(string path) { GameObject g = GameObject.Find(path); return g != null && g.activeInHierarchy; }

    // A loss may bring the package offer (it pauses the game); the player closes it.
    static void CloseOffer()
    {
        // The offer does not follow every loss, so it is closed only when it is open.
        if (Active("PackagePopup(Clone)")) Play.Do("call PackagePopup ExitButton");
    }

    // Wave 1 spawns the Wave table's monsters with the Monster table's stats; they walk in, the hero's blows (Spine
    // hit events) kill them, their coins pay gold, the kills count toward the wave, and the cleared wave leads to wave 2.
    [Fact]
    public void WavesSpawnFromTheTablesKillsPayAndAClearedWaveLeadsToTheNext()
    {
        ToBattle();
        long gold = DM.m_nGold;
        Play.Do("tap StartButton");
        Assert.True(Play.RunUntil(() => DM.MonsterManager.Count > 0, 3f));
        // Wave 1 spawns one monster for each of its rows in the Wave table.
        Assert.Equal(Rows("Wave", "nWave", "1").Count, DM.vGameWaveData.Count);
        MonsterObject first = DM.MonsterManager[0];
        // The expected HP is the nHp of the Monster row whose nIndex matches the first spawned
        // monster's index.
        Assert.Equal(long.Parse(Rows("Monster", "nIndex", DM.vGameWaveData[0].nMonsterIndex.ToString())[0]["nHp"]), first.Stat.HPMax);
        float x = first.transform.localPosition.x;
        EngineHost.Run(0.5f);
        // Monsters walk in towards lower x, so after 0.5 s x must have dropped.
        Assert.True(first.transform.localPosition.x < x);
        Assert.True(Play.RunUntil(() => first.Stat.HP < first.Stat.HPMax, 5f));
        Assert.Equal(DefineEnum.CharacterState.ATTACKING, DM.HeroManager[0].Stat.CharacterState);

        Assert.True(Play.RunUntil(() => DM.m_eGameState == DefineEnum.GameState.WAIT && DM.m_nNowWave == 2, 30f));
        Assert.Equal(DM.vGameWaveData.Count, DM.m_nWaveinDieMonsterCount);
        Assert.True(Play.RunUntil(() => DM.m_nGold > gold, 30f));   // the coins fly to the counter in wall-clock time
        Assert.True(Active("StartButton"));

        Play.Do("tap StartButton");
        Assert.True(Play.RunUntil(() => DM.m_eGameState == DefineEnum.GameState.PLAY, 3f));
        Assert.Contains("m_WaveCountLabel: 2", Program.LabelTexts(GameObject.Find("HUD")));
        Assert.True(DM.GM.WaveLimitLockObject[1].activeSelf);   // a HUD part locked until wave 3 (WaveLimitProcess)
        Assert.True(Play.RunUntil(() => DM.m_eGameState == DefineEnum.GameState.WAIT && DM.m_nNowWave == 3, 30f));
        Assert.False(DM.GM.WaveLimitLockObject[1].activeSelf);
    }

    // The wave flow's rules: auto-advance is refused to a new player (before wave 6); past it (a saved game) it
    // starts the next wave 3 s after a clear with no tap, and AutoNextOff between waves turns it off again.
    [Fact]
    public void AutoAdvanceIsLockedForANewPlayerAndLaterRunsTheNextWaveByItself()
    {
        ToBattle();
        GameMain gm = DM.GM;
        Play.Do("call GameMain NextWaveButtonProcess");
        Assert.False(gm.AutoNextFlag);
        // Six passes the wave-6 rule, so the same call that was refused above now turns
        // auto-advance on.
        DM.mHighRevivalWave = 6;
        Play.Do("call GameMain NextWaveButtonProcess");
        Assert.True(gm.AutoNextFlag);
        Assert.Equal("ui_mainnew_10", gm.AutoCheckSprite.spriteName);
        Play.Do("tap StartButton");
        Assert.True(Play.RunUntil(() => DM.m_nNowWave == 2 && DM.m_eGameState == DefineEnum.GameState.PLAY, 40f));
        Assert.True(Play.RunUntil(() => DM.m_nNowWave == 3 && DM.m_eGameState == DefineEnum.GameState.WAIT, 30f));
        Play.Do("call GameMain AutoNextOff");
        Assert.False(gm.AutoNextFlag);
        Assert.Equal("ui_mainnew_9", gm.AutoCheckSprite.spriteName);
        // Five seconds is longer than the 3 s auto-advance delay, so a wave would have started if
        // auto-advance were still on.
        EngineHost.Run(5f);
        Assert.Equal(DefineEnum.GameState.WAIT, DM.m_eGameState);
    }

    // The wave buttons: past wave 20 a won wave shows "Retry", which plays the wave just won again; a saved game
    // at wave 100 plays wave 100 on "Challenge wave 100" (StartButton). The loss: the hero dies to that wave, beyond him,
    // the wave is lost and steps back one; the revival offers show for 5 s, then "Challenge" plays wave 99 (won); "Previous"
    // during the next loss (wave 100 again) restarts at once.
    [Fact]
    public void RetryReplaysAWinChallengePlaysTheSavedWaveADeathStepsBack()
    {
        ToBattle();
        GameMain gm = DM.GM;
        // The chained assignment sets both values to 100. Starting at wave 2 means the win below
        // ends above wave 2, where Retry shows.
        DM.m_nLastPlayWave = DM.mHighRevivalWave = 100;                  // a game that has been past wave 20, at wave 2
        DM.m_nNowWave = 2;
        // Each call presses escape once if any popup is open, and it is true only when none are
        // left. Used inside RunUntil, it closes popups that open mid-wave on every poll.
        Func<bool> closed = () => { if (DormeBex.PopupManager.instance.PopupOpenCount() > 0) Play.Do("key escape"); return DormeBex.PopupManager.instance.PopupOpenCount() == 0; };
        Play.Do("tap StartButton");
        Assert.True(Play.RunUntil(() => closed() && DM.m_eGameState == DefineEnum.GameState.WAIT && gm.ReTryButton.activeSelf, 40f));
        Assert.True(DM.m_nNowWave > 2);
        Play.Do("tap ReTryButton");
        Assert.True(Play.RunUntil(() => DM.m_eGameState == DefineEnum.GameState.PLAY, 5f));
        Assert.Equal(2, DM.m_nNowWave);

        DM.m_nNowWave = 100;                                              // saved, as a game that got there
        Program.Quit();
        // Restarting on the same data directory reads the saved values back, so the game resumes
        // at wave 100.
        Play.ToMain(null, null, Play.DataDir);
        gm = DM.GM;
        Assert.True(Play.RunUntil(() => closed() && gm.AutoButton.activeSelf, 8f));   // the offers at a start
        Play.Do("tap StartButton");
        Assert.True(Play.RunUntil(() => DM.m_eGameState == DefineEnum.GameState.PLAY, 5f));
        Assert.Equal(100, DM.m_nNowWave);
        Assert.True(Play.RunUntil(() => DM.m_eGameResultType == DefineEnum.GameResultType.LOSE, 30f));
        Assert.Equal(DefineEnum.CharacterState.DIE, DM.HeroManager[0].Stat.CharacterState);
        // The lost wave steps back one, from 100 to 99.
        Assert.True(Play.RunUntil(() => DM.m_nNowWave == 99, 3f));
        CloseOffer();
        Assert.True(gm.RevivalToAdButton.activeSelf && gm.FreeRevivalButton.activeSelf);
        Assert.False(gm.AutoButton.activeSelf);
        // The revival offers last 5 s, so 8 s leaves room for the buttons to swap back.
        Assert.True(Play.RunUntil(() => gm.AutoButton.activeSelf, 8f));
        Assert.False(gm.RevivalToAdButton.activeSelf);

        Play.Do("tap StartButton");
        Assert.True(Play.RunUntil(() => DM.m_eGameState == DefineEnum.GameState.PLAY && DM.MonsterManager.Count > 0, 8f));
        Assert.Equal(99, DM.m_nNowWave);
        Assert.True(DM.HeroManager[0].Stat.HP == DM.HeroManager[0].Stat.HPMax);

        Assert.True(Play.RunUntil(() => closed() && DM.m_eGameState == DefineEnum.GameState.WAIT && gm.AutoButton.activeSelf, 40f));
        Assert.Equal(100, DM.m_nNowWave);                                  // won: wave 100 again
        Play.Do("tap StartButton");
        Assert.True(Play.RunUntil(() => DM.m_eGameResultType == DefineEnum.GameResultType.LOSE && DM.m_nNowWave == 99, 30f));
        CloseOffer();
        Play.Do("tap PrevButton");
        Assert.True(Play.RunUntil(() => DM.m_eGameState == DefineEnum.GameState.PLAY, 8f));
        Assert.Equal(99, DM.m_nNowWave);
        Assert.False(gm.RevivalToAdButton.activeSelf);
    }

    // A press on the attack button shoots the attacker fairy's missile, which hits a walking monster for the
    // hero's sword-energy attack before the hero meets it; a tap on heal heals a wounded hero by his recovery; the magic potion is refused without
    // magic stones, then fills the hero's HP for 3 stones and gets cheaper.
    [Fact]
    public void TouchAttackShootsAFairyMissileHealAndPotionRestoreTheHero()
    {
        ToBattle();
        DM.m_nNowWave = 100;
        Play.Do("tap StartButton");
        Assert.True(Play.RunUntil(() => DM.MonsterManager.Count > 0, 3f));
        MonsterObject m = DM.MonsterManager[0];
        Assert.True(Play.RunUntil(() => Util.instance.isObjectInScreen(m.gameObject), 3f));   // the missile's target
        long hp = m.Stat.HP;
        // Up to three presses with 0.6 s each, in case a missile is still in flight. The loop
        // stops at the first hit.
        for (int i = 0; i < 3 && m.Stat.HP == hp; i++) { Assert.Equal("", Play.Do("tap AttackButtonSprite")); Play.RunUntil(() => m.Stat.HP < hp, 0.6f); }
        Assert.True(m.Stat.HP < hp);
        Assert.Equal(DefineEnum.CharacterState.MOVE, DM.HeroManager[0].Stat.CharacterState);   // not yet met: the missile hit

        HeroObject hero = DM.HeroManager[0];
        // A loss of more than 200 HP leaves room for the heal to show its full amount.
        Assert.True(Play.RunUntil(() => hero.Stat.HP < hero.Stat.HPMax - 200, 20f));
        long wounded = hero.Stat.HP;
        Play.Do("tap HealButtonSprite");
        // The check uses at-least rather than equal, so the heal must be no smaller than the
        // hero's Heal stat for his level.
        Assert.True(hero.Stat.HP - wounded >= DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Heal));

        Assert.Equal(0, DM.m_nMagicStone);
        Play.Do("call GameMain MagicPosionClick");
        // With 0 stones the potion is refused and the hero's HP stays below max.
        Assert.True(hero.Stat.HP < hero.Stat.HPMax);
        Play.Do("call GameMain GameWaveResetButton");   // the debug panel's 1000 magic stones
        long stones = DM.m_nMagicStone;
        Play.Do("call GameMain MagicPosionClick");
        Assert.Equal(hero.Stat.HPMax, hero.Stat.HP);
        // The first potion costs 3 stones, and the label then shows the next price step.
        Assert.Equal(stones - 3, DM.m_nMagicStone);
        Assert.Equal("x2", DM.GM.PosionLabel.text);
    }

    // Buffs: a buff button opens BuffAdPopup; the ad (the ads stand-in finishes it) starts the buff: auto fairy
    // attack hits the monsters with no tap, speed x2 doubles the game speed; another ad for a running buff lengthens it.
    // The touch type button switches between tap and hold.
    [Fact]
    public void BuffAdsStartAutoAttackAndSpeedAndARunningBuffGetsLonger()
    {
        ToBattle();
        Play.Do("tap StartButton");
        Play.Do("call GameMain BuffButtonClick1");
        Assert.True(Active("BuffAdPopup(Clone)"));
        Assert.Equal("", Play.Do("call BuffAdPopup ViewAd"));
        Assert.True(Play.RunUntil(() => !Active("BuffAdPopup(Clone)"), 2f));
        Assert.True(DM.m_vStoreBuffData[1].bUseFlag);
        Assert.NotEqual("OFF", DM.GM.BuffButtonTimeLabel[1].text);
        Assert.True(Play.RunUntil(() => DM.MonsterManager.Count > 0 && Util.instance.isObjectInScreen(DM.MonsterManager[0].gameObject), 3f));
        MonsterObject m = DM.MonsterManager[0];
        long hp = m.Stat.HP;
        // No tap is made in this 0.7 s, so the hit can only come from the auto fairy attack, while
        // the hero is still walking.
        Assert.True(Play.RunUntil(() => m.Stat.HP < hp, 0.7f));
        Assert.Equal(DefineEnum.CharacterState.MOVE, DM.HeroManager[0].Stat.CharacterState);

        float left = DM.m_vStoreBuffData[1].fTime;
        Play.Do("call GameMain BuffButtonClick1");
        Play.Do("call BuffAdPopup ViewAd");
        // The 0.1 s lets the ad's completion callback run.
        EngineHost.Run(0.1f);                                     // the ad reports when it has played (the buff runs on)
        // The 0.2 s allows for the time the buff ran during the call. For example, 100 s left must
        // become at least 99.8 s plus AdBuffTime.
        Assert.True(DM.m_vStoreBuffData[1].fTime >= left - 0.2f + CommonHeader.GetInstance().AdBuffTime);
        float speed = DM.GameSpeed;
        Play.Do("call GameMain BuffButtonClick3");
        Play.Do("call BuffAdPopup ViewAd");
        EngineHost.Run(0.1f);
        Assert.Equal(2f, DM.GameSpeed);
        Assert.NotEqual(speed, DM.GameSpeed);

        Assert.Equal(DefineEnum.GameTouchType.Normal, DM.m_eGameTouchType);
        Play.Do("call GameMain ChangeTouchType");
        Assert.Equal(DefineEnum.GameTouchType.Push, DM.m_eGameTouchType);
    }

    // The background layers follow the wave (a darker tint wave by wave over the world's sheet), a blow shows its
    // damage number over the monster (EffectManager's HudEffect under DamageEffectPanel), and the battle plays its sounds
    // (the game BGM, the monster's hit) through SoundManager.
    [Fact]
    public void TheBattleTintsTheBackgroundByWaveShowsDamageNumbersAndPlaysItsSounds()
    {
        ToBattle();
        BackgroundManager bm = DM.GM.BM;
        // The red channel is 1 - wave/20, so wave 1 gives 0.95 and wave 2 gives 0.9, compared to 3
        // decimal places.
        Assert.Equal(1f - 1f / 20f, bm.BackgroundObjectRenderer[0].color.r, 3);
        Assert.Equal("world1_0", bm.BackgroundObjectRenderer[0].sprite.name);
        HDSound.SoundManager sound = HDSound.SoundManager.instance;
        Assert.True(sound.m_AudioBGM.isPlaying);

        Play.Do("tap StartButton");
        Assert.True(Play.RunUntil(() => DM.MonsterManager.Count > 0, 3f));
        MonsterObject m = DM.MonsterManager[0];
        Assert.True(Play.RunUntil(() => m.Stat.HP < m.Stat.HPMax, 5f));
        string blow = (m.Stat.HPMax - m.Stat.HP).ToString();
        // LabelTexts yields "name: text" (as with "m_WaveCountLabel: 2" above), so a damage label
        // ends with ": " followed by the HP lost.
        Assert.Contains(Program.LabelTexts(GameObject.Find("DamageEffectPanel")), s => s.EndsWith(": " + blow));
        Assert.True(sound.m_AudioSource[(int)HDSound.eSound.Monster_damage2].isPlaying);

        Assert.True(Play.RunUntil(() => DM.m_eGameState == DefineEnum.GameState.WAIT && DM.m_nNowWave == 2, 30f));
        Play.Do("tap StartButton");
        Assert.True(Play.RunUntil(() => DM.m_eGameState == DefineEnum.GameState.PLAY, 3f));
        Assert.Equal(1f - 2f / 20f, bm.BackgroundObjectRenderer[0].color.r, 3);
    }
}
