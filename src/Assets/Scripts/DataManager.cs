/*
 * Keeps the hero's combat and progression state in one place, acting on the first entry of
 * HeroManager throughout. Monster missiles are resolved against the hero's dodge and defense, and
 * kills advance the wave clear count, the story wanted-monster counts and the infinite dungeon
 * score. Stat levels held in the m_nHero*Level fields feed the stat and gold-cost formulas, which
 * the level-up, auto-upgrade and cost-summing methods reuse, so a level change must be followed by
 * a call that rewrites the matching value in HeroManager[0].Stat. The file also sums the story
 * gold bonus, picks the story scene to play, and switches between waves and game modes.
 */
using HDTextLanguage;
using UnityEngine;
using LitJson;


/// <summary>
/// 시스템과 저장에 관련된 덩어리컨테이너.
/// </summary>
public partial class DataManager:MonoBehaviour
{
    # region 공격 관련

    /// <summary>
    /// Resolves one monster missile against HeroManager[0]. Unity's integer Random.Range excludes
    /// its upper bound, so the roll is 0 to 100 and Dex works as a rough percent. With Dex 30,
    /// rolls 0 to 29 dodge, which is 30 of 101 outcomes. A dodge returns early, so the hit and
    /// damage steps below never run for it.
    /// </summary>
    public void AttackHeroToMonsterMissile(float attackDamage, bool MissFlag = false)
    {
        int DexRan = Random.Range(0, 101); //회피
        if(DexRan < HeroManager[0].Stat.Dex)
        {
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroMissEffect, HeroManager[0].transform,0);
            // A dodge is worth 0.1 infinite dungeon score, which AddIDScore collects in its
            // fractional carry until it adds up to a whole point.
            if (eGameMode == DefineEnum.GameMode.InfiniteDungeon) AddIDScore(0.1f);
            return;
        }//미스가 실행
        else if (MissFlag)//캐릭터가 일정확률로 미스
        {
            // A forced miss shows the same effect and score as a dodge but skips the roll, and no
            // damage is applied.
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroMissEffect, HeroManager[0].transform, 0);
            if (eGameMode == DefineEnum.GameMode.InfiniteDungeon) AddIDScore(0.1f);
        }
        else //맞는 경작용들중에
        {
           // One hit is counted per missile that lands, whatever its damage.
           AddSpecialMissionValue(DefineEnum.SpecialMissionType.HeroDamage, 1);
            
            //**********공격방어력용******
            float hitDamage = 0.0f;
            // Despite its name this holds the hero's defense, which is later subtracted from the
            // attack.
            float HeroDamage = HeroManager[0].Stat.Def;

            // The defense buff multiplier applies only in Single and InfiniteDungeon; in Boss mode
            // defense stays at its plain value.
            switch (eGameMode)
            {
                case DefineEnum.GameMode.Single:
                case DefineEnum.GameMode.InfiniteDungeon:
                    if (isSkillUsed(DefineEnum.SkillType.HeroDefUp))
                    {
                        HeroDamage *= CommonHeader.GetInstance().SkillHeroDefUp;
                    }
                    break;
                case DefineEnum.GameMode.Boss:
                    break;
            }

            // Integer division makes the minimum damage rise in steps of 100 every 100 waves: wave
            // 99 gives 0, wave 250 gives 200.
            int unitdamage = 100 * (m_nNowWave / 100);

            // The larger of (attack minus defense) and the wave floor is used. Example: attack
            // 500, defense 450, wave 250 gives 50 against a floor of 200, so 200 is dealt.
            if (attackDamage - HeroDamage > unitdamage)
            {
                hitDamage = (attackDamage - HeroDamage);
            }
            else
            {       //레벨에 따른 공격력 .물방지.
                hitDamage = unitdamage;
            }

            // This is called before the subtraction, so it receives the HP from before the hit;
            // swapping these two lines would hand it the already reduced value.
            HeroManager[0].HpDecreasing(HeroManager[0].Stat.HP, (long) hitDamage);//HP가 줄어들때의 UI
            // The cast drops any fraction of the damage, and HP is not clamped, so it can go below
            // zero.
            HeroManager[0].Stat.HP -= (long) hitDamage;
            // Once HP falls under PerfectClearHP the flag is cleared, and nothing in this method
            // turns it back on.
            if (PerfectClearFlag && HeroManager[0].Stat.HP < PerfectClearHP)
            {
                PerfectClearFlag = false;//만약 퍼펙트 클리어가 켜져있으면 퍼펙트 클리어 도중에 HP가 닳았으므로 퍼펙트 클리어를 꺼준다      
            }

            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroDamageText, HeroManager[0].transform, (int)hitDamage);


            // The switch to DYING happens only once; a hero already in DIE or DYING keeps that
            // state even if more hits land.
            if (HeroManager[0].Stat.HP < 1 && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING)
            {
                HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.DYING;
            }
        }


    }//공격방어력을 계산한 것을 싹을 틔운다.

    # endregion

    //*********레벨에 관련한 관련
    /// <returns>
    /// 하나의 전체페이지 몬스터가 잡히면
    /// 
    /// </returns>
    public bool GetGameClearFlag()
    {
        // Only an exact match counts as cleared; a death count above the maximum returns false.
        if (m_nWaveinDieMonsterCount == m_nWaveInMaxMonsterCount)
    	{
            return true;
    	}
    	return false;
    }
    /// <summary>
    /// 몬스터가 잡힐때 이 함수를 통해서 다음 레벨로 신호를 보낸다.
    /// 
    /// 게임 실행중 잡아줄 수 있는 몬스터 +1 (몬스터가 사망시 호출)
    /// 몬스터 사냥수 +1 (몬스터가 사망시 호출    
    /// </summary>
    //****몬스터가 잡힐대마다 ************
    public void GameClearCheck()
    {
        // The count is raised before the check, so the kill that reaches the maximum is the one
        // that triggers the win.
        m_nWaveinDieMonsterCount++;//잡아줄 수 있는 몬스터 숫자가 늘어나
        // Only Single mode ends the wave here; Boss and InfiniteDungeon kills are counted but
        // never set WIN from this method.
        if (GetGameClearFlag() && this.eGameMode == DefineEnum.GameMode.Single)
        {
            SetGameResult(DefineEnum.GameResultType.WIN);
            m_eGameState = DefineEnum.GameState.WINCEREMONY;
        }

        // In the infinite dungeon the kill counter label is rewritten on every kill from the
        // localized format text.
        if (eGameMode == DefineEnum.GameMode.InfiniteDungeon)
            GM.InfiniteNaviDeadMonsterLabel.text = string.Format(TextManager.instance.GetText("InfiniteKilledMonsterText"), m_nWaveinDieMonsterCount);
    }

    public void ViewUpMonster() //몬스터 배치
    {
        // Returning on an empty list keeps MonsterAttackList[0] from being read when there is no
        // entry.
        if (MonsterAttackList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < MonsterManager.Count; i++)
        {
            if (MonsterManager[i].UnitCreateNumber == MonsterAttackList[0].UnitCreateNumber)
            {
            }
        }
    }
    public void MonsterAllStop()//캐릭터 죽거나 할때 몬스터 멈추게
    {
        // Every entry in MonsterManager is told to stop, whatever its state.
        for (int i = 0; i < MonsterManager.Count; i++)
        {
            MonsterManager[i].MonsterStop();//몬스터 배열도 멈추게
        }
    }


    public void SetGameResult(DefineEnum.GameResultType type) {
        // Only stores the result; GoGameWave reads it back to ignore a second teleport while
        // TELEPORT is set.
        m_eGameResultType = type;
    }
    /// <returns>
    /// 실제 히어로 스텟의 그래프공식을 고려한 값
    /// </returns>
    public float GetHeroAttTimeToLevel(DefineEnum.HeroStatType type)
    {
        // The float form of the stat values. SwordAtt follows the same level formula as
        // GetHeroStatToLevel but keeps its fraction, while attack speed and cooldown come straight
        // from the base table and ignore levels.
        switch (type)
        {
            case DefineEnum.HeroStatType.AttSpeed:
                return vHeroStat[0].fAttSpeed;
            case DefineEnum.HeroStatType.SwordAtt:
                return vHeroStat[0].nSwordEnergyAtt + ((m_nHeroSwordLevel - 1) * CH.HeroStatSwordAttackAcc);
            case DefineEnum.HeroStatType.AttCoolTime:
                return vHeroStat[0].fCoolTime;
            default:
                return 0.0f;
        }
    }

    public float GetHeroStatToLevel()
    {
        // Same critical power formula as the CtPower case of the long overload, but without
        // truncation: base 100, step 2.5, level 3 gives 105.
        return vHeroStat[0].nCtPower + ((m_nHeroCriticalLevel - 1) * CH.HeroStatCriticalPowerAcc);
    }

    /// <summary>
    /// Current stat for the stored level: base + (level - 1) * step, so level 1 returns the base
    /// value. Example: nAtt 10, step 5, level 4 gives 10 + 15 = 25. CtPercent and Dex ignore
    /// levels, and an unlisted type gives 0.
    /// </summary>
    public long GetHeroStatToLevel(DefineEnum.HeroStatType type) //여기서 히어로의 스테이트 공식의 레벨함수에 따른 얻은 결과 값을 내림
    {
        switch (type)
        {
            case DefineEnum.HeroStatType.Att:
                return vHeroStat[0].nAtt + ((m_nHeroAttLevel - 1) * CH.HeroStatAttackAcc);

            case DefineEnum.HeroStatType.SwordAtt:
                // Computed as float and then cast, which truncates toward zero: 12.7 becomes 12.
                float ResultFloat = vHeroStat[0].nSwordEnergyAtt + ((m_nHeroSwordLevel - 1) * CH.HeroStatSwordAttackAcc);
                return (long)ResultFloat;
                  
            case DefineEnum.HeroStatType.Hp:
                return vHeroStat[0].nHp + ((m_nHeroHpLevel - 1) * CH.HeroStatHPAcc);
            case DefineEnum.HeroStatType.Def:
                return vHeroStat[0].nDef + ((m_nHeroDefLevel - 1) * CH.HeroStatDefAcc);

            case DefineEnum.HeroStatType.CtPower:
                return (long)(vHeroStat[0].nCtPower + ((m_nHeroCriticalLevel - 1) * CH.HeroStatCriticalPowerAcc));
            case DefineEnum.HeroStatType.Heal:
                float ResultFloat2 = vHeroStat[0].nHeal + ((m_nHeroRecoveryLevel - 1) * CH.HeroStatHealAcc);
                return (long)ResultFloat2;
                    
            case DefineEnum.HeroStatType.CtPercent:
                return vHeroStat[0].nCtPercent;
            case DefineEnum.HeroStatType.Dex: //회피
                return vHeroStat[0].nDex;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 
    /// 히어로 스테이트의 그래프 공식을 넣지 않은 실제 올려줄 수 있는 공식을 넣은 스테이터스.
    /// 
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public float GetHeroStatToUpgradeData(DefineEnum.HeroStatType type)
    {
        // Uses level rather than level - 1, so this is the value one upgrade ahead of
        // GetHeroStatToLevel. Example: base 10, step 5, level 4 gives 30 here against 25 now.
        // CtPercent and Dex fall to the default and return 0.
        switch (type)
        {
            case DefineEnum.HeroStatType.Att:
                return vHeroStat[0].nAtt + (m_nHeroAttLevel * CH.HeroStatAttackAcc);

            case DefineEnum.HeroStatType.SwordAtt:
                float ResultFloat = vHeroStat[0].nSwordEnergyAtt + (m_nHeroSwordLevel * CH.HeroStatSwordAttackAcc);
                return ResultFloat;
                

            case DefineEnum.HeroStatType.Hp:
                return vHeroStat[0].nHp + (m_nHeroHpLevel * CH.HeroStatHPAcc);
            case DefineEnum.HeroStatType.Def:
                return vHeroStat[0].nDef + (m_nHeroDefLevel * CH.HeroStatDefAcc);

            case DefineEnum.HeroStatType.CtPower:
               return vHeroStat[0].nCtPower + (m_nHeroCriticalLevel * CH.HeroStatCriticalPowerAcc);

            case DefineEnum.HeroStatType.Heal:
                float ResultFloat2 = vHeroStat[0].nHeal + (m_nHeroRecoveryLevel * CH.HeroStatHealAcc);
                return ResultFloat2;

            default:
                return 0.0f;
        }
    }

    /// <summary>
    /// Gold cost of the upgrade that is Level steps past the next one: base + (level - 1 + Level) *
    /// step, scaled by the Alchemist ability and truncated. Level 0 gives the next upgrade's cost.
    /// Example: base 100, step 20, level 3, Level 0 gives 140, and a multiplier of 0.9 makes it
    /// 126.
    /// </summary>
    public long GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType type, int Level = 0)
    {
       switch (type)
        {
           case DefineEnum.HeroStatType.Att:
               return (long)((vCharacterUpgradeData[0].nAttValue + ((m_nHeroAttLevel - 1 + Level) * CH.HeroUpgradeAttackAcc))*GetConquerorAbility(DefineEnum.ConquerorType.Alchemist));
            case DefineEnum.HeroStatType.SwordAtt:
               return (long)((vCharacterUpgradeData[0].nSwordValue + ((m_nHeroSwordLevel - 1 + Level) * CH.HeroUpgradeSwordAttackAcc))*GetConquerorAbility(DefineEnum.ConquerorType.Alchemist));
            case DefineEnum.HeroStatType.Hp:
			    return (long)((vCharacterUpgradeData[0].nHpValue + ((m_nHeroHpLevel - 1+ Level) * CH.HeroUpgradeHpAcc))*GetConquerorAbility(DefineEnum.ConquerorType.Alchemist));
            case DefineEnum.HeroStatType.Def:
                return (long)((vCharacterUpgradeData[0].nDefValue + ((m_nHeroDefLevel - 1+ Level) * CH.HeroUpgradeDefAcc))*GetConquerorAbility(DefineEnum.ConquerorType.Alchemist));
            case DefineEnum.HeroStatType.CtPower:
                // Critical power cost follows a tiered table instead of the linear step; LevelRev
                // is the same combined index the other stats use.
                int LevelRev = m_nHeroCriticalLevel - 1 + Level;
                long returnValue = 0;
                // Each tier begins exactly where the previous one ends. Level 0 costs 1000 and
                // level 1 costs 5000. Level 100 costs 5000 + 99 * 10000 = 995000, level 101 costs
                // 995000 + 40000, and level 200 costs 4995000, which is the base of the next tier.
                // The per-level step grows from 10000 up to 5000000 above 900.
                if (LevelRev == 0)
                {
                    returnValue = 1000;
                }
                else if (LevelRev == 1)
                {
                    returnValue = 5000;
                }
                else if (LevelRev >= 2 && LevelRev <= 100)
                {
                    returnValue = 5000 + ((LevelRev - 1) * 10000);
                }
                else if (LevelRev >= 101 && LevelRev <= 200)
                {
                    returnValue = 995000 + ((LevelRev - 100) * 40000);
                }
                else if (LevelRev >= 201 && LevelRev <= 300)
                {
                    returnValue = 4995000 + ((LevelRev - 200) * 60000);
                }
                else if (LevelRev >= 301 && LevelRev <= 400)
                {
                    returnValue = 10995000 + ((LevelRev - 300) * 80000);
                }
                else if (LevelRev >= 401 && LevelRev <= 500)
                {
                    returnValue = 18995000 + ((LevelRev - 400) * 100000);
                }
                else if (LevelRev >= 501 && LevelRev <= 600)
                {
                    returnValue = 28995000 + ((LevelRev - 500) * 120000);
                }
                else if (LevelRev >= 601 && LevelRev <= 700)
                {
                    returnValue = 40995000 + ((LevelRev - 600) * 150000);
                }
                else if (LevelRev >= 701 && LevelRev <= 800)
                {
                    returnValue = 55995000 + ((LevelRev - 700) * 300000);
                }
                else if (LevelRev >= 801 && LevelRev <= 900)
                {
                    returnValue = 85995000 + ((LevelRev - 800) * 1000000);
                }
                else if (LevelRev >= 901)
                {
                    returnValue = 185995000 + ((LevelRev - 900) * 5000000);
                }
                else
                {
                    // Every LevelRev from 0 upward is matched above, so only a negative LevelRev
                    // reaches this linear branch.
                    returnValue = vCharacterUpgradeData[0].nCtPowerValue + (LevelRev * 25);
                }
                // The tier result is scaled by the same Alchemist multiplier as the other stats
                // before truncation.
                return (long)(returnValue * GetConquerorAbility(DefineEnum.ConquerorType.Alchemist));
            case DefineEnum.HeroStatType.Heal:
                return (long)((vCharacterUpgradeData[0].nHealValue + ((m_nHeroRecoveryLevel - 1 + Level) * CH.HeroUpgradeHealAcc))*GetConquerorAbility(DefineEnum.ConquerorType.Alchemist));
            default:
                return 0;
        }
    }

    /// <summary>
    /// 캐릭터 스탯이 업그레이드 되는 걸 여기서 처리하도록 한다.
    /// 영속 데이터 상의 각각의 캐릭터 스테이터스 레벨을 수치(level)만큼 늘리고 그에 따른 각각의 수치 레벨업을 호출
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    public void CharacterStatLevelUp(DefineEnum.HeroStatType type, int level)
    {
        // Raises a stat by several levels at once and rewrites the matching value in
        // HeroManager[0].Stat from the new level. Unlike the one-argument overload, it neither
        // spends gold, counts the special mission nor calls CheckSkillUnlock.
        switch (type)
        {
            case DefineEnum.HeroStatType.Att:
                m_nHeroAttLevel += level;
                HeroManager[0].Stat.Att = GetHeroStatToLevel(type);
                FairyTipTimeReset(DefineEnum.FairyTipType.AttackLevelUp);
                break;
            case DefineEnum.HeroStatType.SwordAtt:
                m_nHeroSwordLevel += level;
                HeroManager[0].Stat.SwordEnergyAtt = GetHeroStatToLevel(type);
                FairyTipTimeReset(DefineEnum.FairyTipType.FairyAttackerLevelUp);
                break;
            case DefineEnum.HeroStatType.Hp:
                // Max HP is read before the level changes so the current HP can be raised by
                // exactly the gain. Example: base 100, step 10, level 5 to 7 gives 140 before and
                // 160 after, so HP rises by 20. A dying or dead hero gets the new HPMax but no
                // added HP.
                int beforHpToLevelResult = (int)GetHeroStatToLevel(type);
                m_nHeroHpLevel += level;
                if (HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING)
                {
                    HeroManager[0].Stat.HP += GetHeroStatToLevel(type) - beforHpToLevelResult;//증가분 만큼의 차이를 넣어줌
                }
                HeroManager[0].Stat.HPMax = GetHeroStatToLevel(type);
                FairyTipTimeReset(DefineEnum.FairyTipType.HpLevelUp);
                break;
            case DefineEnum.HeroStatType.Def:
                m_nHeroDefLevel += level;
                HeroManager[0].Stat.Def = GetHeroStatToLevel(type);
                FairyTipTimeReset(DefineEnum.FairyTipType.DefLevelUp);
                break;
            case DefineEnum.HeroStatType.CtPower:
                m_nHeroCriticalLevel += level;
                // Critical is stored as a fraction of the level value: 150 becomes 1.5.
                HeroManager[0].Stat.Critical  = GetHeroStatToLevel(type) * 0.01f;
                FairyTipTimeReset(DefineEnum.FairyTipType.DexLevelUp);
                break;
            case DefineEnum.HeroStatType.Heal:
                m_nHeroRecoveryLevel += level;
                HeroManager[0].Stat.Recovery  = GetHeroStatToLevel(type);
                FairyTipTimeReset(DefineEnum.FairyTipType.FairyHealerLevelUp);
                break;
        }
    }

    /// <summary>
    /// Charges the next upgrade's cost before the level is raised; reversing the order would charge
    /// the price of the level after. Whether there is enough gold is not checked here. The return
    /// value is always 0.
    /// </summary>
    public int CharacterStatLevelUp(DefineEnum.HeroStatType type)
    {
        UseGold(GetHeroStatToUpgradeCostData(type));
        AddSpecialMissionValue(DefineEnum.SpecialMissionType.CharUpgrade,1);
        switch (type)
        {
            case DefineEnum.HeroStatType.Att:
                m_nHeroAttLevel++;
                HeroManager[0].Stat.Att = GetHeroStatToLevel(type);
                FairyTipTimeReset(DefineEnum.FairyTipType.AttackLevelUp);
                break;
            case DefineEnum.HeroStatType.SwordAtt:
                m_nHeroSwordLevel++;
                HeroManager[0].Stat.SwordEnergyAtt = GetHeroStatToLevel(type);
                FairyTipTimeReset(DefineEnum.FairyTipType.FairyAttackerLevelUp);
                break;
            case DefineEnum.HeroStatType.Hp:
                int beforHpToLevelResult = (int)GetHeroStatToLevel(type);
                m_nHeroHpLevel++;
                if (HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING)
                {
                    HeroManager[0].Stat.HP += GetHeroStatToLevel(type) - beforHpToLevelResult;//증가분 만큼의 차이를 넣어줌
                }
                HeroManager[0].Stat.HPMax = GetHeroStatToLevel(type);

                FairyTipTimeReset(DefineEnum.FairyTipType.HpLevelUp);
                break;
            case DefineEnum.HeroStatType.Def:
                m_nHeroDefLevel++;
                HeroManager[0].Stat.Def = GetHeroStatToLevel(type);
                FairyTipTimeReset(DefineEnum.FairyTipType.DefLevelUp);
                break;
            case DefineEnum.HeroStatType.CtPower:
                m_nHeroCriticalLevel++;
                HeroManager[0].Stat.Critical = GetHeroStatToLevel(type) * 0.01f;
                FairyTipTimeReset(DefineEnum.FairyTipType.DexLevelUp);
                break;
            case DefineEnum.HeroStatType.Heal:
                m_nHeroRecoveryLevel++;
                HeroManager[0].Stat.Recovery = GetHeroStatToLevel(type);
                FairyTipTimeReset(DefineEnum.FairyTipType.FairyHealerLevelUp);
                break;
        }
        // Skills are rechecked after every single paid upgrade.
        CheckSkillUnlock();
        return 0;
    }

   /// <summary>
   /// 한 개체에 대한 값이 아니라 보유한 골드로 시작하여 얼마나 한스탯을 올릴 수 있을까 하는 레벨 값을 반환하도록 한다.
   /// </summary>
   /// <param name="type"></param>
   /// <param name="gold"></param>
   /// <returns></returns>
    public int GetHowManyStatUpgradeToGold(DefineEnum.HeroStatType type,int gold)
    {
        // Counts how many upgrades in a row the gold covers, charging the costs at Level offsets
        // 0, 1, 2 and so on. Example: costs 100, 120 and 140 with 250 gold leaves 150 after one
        // upgrade and 30 after two; 140 then exceeds 30, so the result is 2. Zero or negative gold
        // returns 0.
        long GoldRev = (long)gold;//무조건 long 타입임 소수점 오류 날까바 다 타입을 바꿈
        int ResultLevelRev  = 0;
        while (GoldRev > 0 && GoldRev >= GetHeroStatToUpgradeCostData(type, ResultLevelRev))
        {
            GoldRev -= GetHeroStatToUpgradeCostData(type, ResultLevelRev);
            ResultLevelRev++;
            // Returns as soon as the next cost exceeds what is left, which gives the same count
            // the loop condition would.
            if (GoldRev - GetHeroStatToUpgradeCostData(type , ResultLevelRev) < 0)
            {
                return ResultLevelRev;
            }
        }
        return ResultLevelRev;
    }
    /// <summary>
    /// 해당 스탯의 level만큼 업그레이드 하기 위해서 얼마만큼의 골드가 필요한지 반환합니다.
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public long GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType type, int level)
    {
        // Sums the costs of the next level upgrades for one stat. CurrentLevel only serves as a
        // counter: the argument CurrentLevel - FinalLevel + level runs 0, 1, …, level - 1.
        // Example: level 3 adds the costs at offsets 0, 1 and 2. Zero or negative level returns 0.
        long CostResult = 0;
        int CurrentLevel = 0;
        int FinalLevel = 0;
        switch (type)
        {
            case DefineEnum.HeroStatType.Att:
                CurrentLevel =  m_nHeroAttLevel - 1;
                break;
            case DefineEnum.HeroStatType.SwordAtt:
                CurrentLevel =  m_nHeroSwordLevel - 1;
                break;
            case DefineEnum.HeroStatType.Hp:
                CurrentLevel =  m_nHeroHpLevel - 1;
                break;
            case DefineEnum.HeroStatType.Def:
                CurrentLevel =  m_nHeroDefLevel - 1;
                break;
            case DefineEnum.HeroStatType.CtPower:
                CurrentLevel =  m_nHeroCriticalLevel - 1;
                break;
            case DefineEnum.HeroStatType.Heal:
                CurrentLevel =  m_nHeroRecoveryLevel - 1;
                break;
        }
        FinalLevel = CurrentLevel + level;
   
        for (; CurrentLevel < FinalLevel; CurrentLevel++)
        {
            CostResult += GetHeroStatToUpgradeCostData(type, CurrentLevel - FinalLevel + level);
        }
        return CostResult;
    }
    /// <summary>
    /// 모든 스탯을 level만큼 레벨업시 비용
    /// </summary>
    /// <param name="Level"></param>
    /// <returns></returns>
    public long GetPackageStatUpgradeCost(int Level)
    {
        // Adds the per-stat totals, and each stat is costed from its own current level.
        long Result = 0;
        Result += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Att, Level);
        Result += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.SwordAtt, Level);
        Result += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Hp, Level);
        Result += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Def, Level);
        Result += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.CtPower, Level);
        Result += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Heal, Level);
        return Result;

    }
    /// <summary>
    /// 아이템들을 가지고 있는 어떤 유닛이 특수 아이템에 의해 모든 스탯을 레벨업하는 함수
    /// </summary>
    /// <returns></returns>
    public bool HeroStatAutoUpgrade()
    {
        // Each pass raises the cheapest stat by one level through the gold-spending overload. The
        // loop repeats until isUpgradePossible finds no stat whose next cost fits m_nGold, and the
        // return value tells whether at least one upgrade happened.
        bool isUpgraded = false;
        //보유 골드를 다 써버릴때까지 레벨업을 걸어줌
        while (isUpgradePossible())
        {
            DefineEnum.HeroStatType type = GetUpgradePossibleLowCostStat();
            CharacterStatLevelUp(type);
           
            UpAddAchievementCount(DefineEnum.AchievementConditionType.CharacterUpgrade);
            isUpgraded = true;
        }
        if (isUpgraded)
        {
            // The refresh, the new-button state and the logging run once after the loop rather
            // than on every step.
            CheckSkillUnlock();
            GameHeroDataInit(true, false);
            // The character new button lights if another stat upgrade fits the gold or if any of
            // rune types 0 to 4 can level up; the loop stops at the first rune that can.
            bool isUpgradeCheck = isUpgradePossible();

            for (int i = 0; i < 5; i++)
            {
                if (isPossibleRuneLevelup((DefineEnum.RuneType)i))
                {
                    isUpgradeCheck = true;
                    break;
                }
            }//룬강화 가능 여부
            
            SetNewButtonActive(DefineEnum.GameNewButtonUIType.CHARACTER, isUpgradeCheck);
            // The final level of each of the six stats is logged.
            HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_ATTACK, m_nHeroAttLevel);
            HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_DEFENCE, m_nHeroDefLevel);
            HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_HP, m_nHeroHpLevel);
            HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_HEAL, m_nHeroRecoveryLevel);
            HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_BREATH, m_nHeroSwordLevel);
            HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_CRITICAL, m_nHeroCriticalLevel);
        }
        return isUpgraded;
    }

    /// <summary>
    /// True if the gold covers the next cost of any of the six stats. Stats are checked in a fixed
    /// order and the method stops at the first one that fits.
    /// </summary>
    public bool isUpgradePossible()
    {
        if (m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Att))
        {
            return true;
        }
        if (m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.SwordAtt))
        {
            return true;
        }
        if (m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Hp))
        {
            return true;
        }
        if (m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Def))
        {
            return true;
        }
        if (m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.CtPower))
        {
            return true;
        }
        if (m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Heal))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks the stat whose next upgrade is cheapest. The strict &gt; comparison keeps the earlier
    /// stat on a tie, so the order Att, SwordAtt, Hp, Def, CtPower, Heal decides ties. Case 0
    /// compares Att with itself and never changes the pick. Example: Att 200, Hp 150, Def 150 picks
    /// Hp.
    /// </summary>
    private DefineEnum.HeroStatType GetUpgradePossibleLowCostStat()
    {

       long Temp = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Att);
       DefineEnum.HeroStatType ResultStat = DefineEnum.HeroStatType.Att;
        long TempRev;
        for (int i = 0; i < 6; i++)
        {
            switch (i)
            {
                case 0:
                    TempRev = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Att);
                    if (Temp > TempRev)
                    {
                        ResultStat = DefineEnum.HeroStatType.Att;
                        Temp = TempRev;
                    }
                    break;
                case 1:
                    TempRev = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.SwordAtt); 
                    if (Temp > TempRev)
                    {
                        ResultStat = DefineEnum.HeroStatType.SwordAtt;
                        Temp = TempRev;
                    }
                    break;
                case 2:
                    TempRev = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Hp);
                    if (Temp > TempRev)
                    {
                        ResultStat = DefineEnum.HeroStatType.Hp;
                        Temp = TempRev;
                    }
                    break;
                case 3:
                    TempRev = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Def);
                    if (Temp > TempRev)
                    {
                        ResultStat = DefineEnum.HeroStatType.Def;
                        Temp = TempRev;
                    }
                    break;
                case 4:
                    TempRev = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.CtPower);
                    if (Temp > TempRev)
                    {
                        ResultStat = DefineEnum.HeroStatType.CtPower;
                        Temp = TempRev;
                    }
                    break;
                case 5:
                    TempRev = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Heal);
                    if (Temp > GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Heal))
                    {
                        ResultStat = DefineEnum.HeroStatType.Heal;
                        Temp = TempRev;
                    }
                    break;
            }
        }
        return ResultStat;
    }


    /// <summary>
    /// 하나의 전체 순위권 몬스터가 잡히면
    /// 
    /// </summary>
    /// <param name="index"></param>
    public void AddMonsterKill(int index)
    {
        // Kills in Boss mode change no counters.
        if (eGameMode == DefineEnum.GameMode.Boss) 
        { 
            return; 
        }

        // Turns the global monster index into an index within the current total-level block of
        // 170. Example: m_nTotalLevel 2 and index 175 give 5. m_nTotalLevel is set in GoGameWave
        // as ceil(wave / 1000).
        int myRev = index - (((m_nTotalLevel - 1) * 170));
                //스토리 몬스터의 킬수를 증가시켜주기 위해서 
                m_vMonsterDeathCountData[myRev]++;
                // Every 10 waves form one story entry: waves 1 to 10 map to 0 and wave 11 maps to
                // 1.
                int currentStory = (int)((m_nNowWave - 1) / 10f);
                // A monster listed more than once among the wanted indexes is counted once for
                // each listing.
                for (int i = 0; i < m_vStoryData[currentStory].nWantedIndex.Length; i++)
                {
                    if(m_vStoryData[currentStory].nWantedIndex[i] == myRev)
                    {
                        // The count grows only while below the maximum, but the Paladin bonus is
                        // truncated to int and added whole. So now 9, max 10 and bonus 2 gives 11.
                        if (m_vStoryData[currentStory].nWantedNowCount < m_vStoryData[currentStory].nWantedMaxCount)
                        {
                            float Bonusvalue = GetConquerorAbility(DefineEnum.ConquerorType.Paladin);
                
                            m_vStoryData[currentStory].nWantedNowCount = m_vStoryData[currentStory].nWantedNowCount + (int)Bonusvalue;
                            // The story new button is refreshed, and its timer is restarted
                            // whenever a story can be completed.
                            bool isStoryFlag = isStoryPossible();
                            SetNewButtonActive(DefineEnum.GameNewButtonUIType.STORY, isStoryFlag);
                            fStoryNewButtonTime = 0.0f;
                            if (isStoryFlag)
                            {
                                StartCoroutine(StoryNewButtonTimeProcess());
                            }
                            FairyTipTimeReset(DefineEnum.FairyTipType.Story);
                        }

                    }
                }
            
        
        if (eGameMode == DefineEnum.GameMode.InfiniteDungeon)
        {
            // Infinite dungeon score uses the raw index, not myRev: (index + 5) * 20, so index 3
            // gives 160 before the artifact bonus.
            AddIDScore(((float)index +5)* 10f * 2);
        }
        
    }

    public void AddIDScore(float score)
    {
        // A negative score stands for a flat 100 points plus the artifact percent: artifact 20
        // gives 120.
        if (score < 0)
        {
            m_fIDMonsterKillScore += (long)(100 + (100 * GetArtifactAbility(DefineEnum.ArtifactType.InfiniteModeScoreUp) * 0.01f));
            GM.InfiniteNaviMyScoreLabel.text = string.Format(TextManager.instance.GetText("InfiniteMyScoreText"), m_fIDMonsterKillScore);
        }
        else
        {
            // The fraction of the score is kept in a separate carry, and the whole part plus its
            // artifact percent is added now. Example: 160 with artifact 10 adds 176, while 0.1
            // adds nothing now but 0.1 to the carry.
            m_fIDFloatMonsterKillScore += score - (int) score;
            m_fIDMonsterKillScore += (int) (score + (score * GetArtifactAbility(DefineEnum.ArtifactType.InfiniteModeScoreUp)*0.01f));

            // Once the carry reaches 1, its whole part moves into the score and only the fraction
            // stays behind.
            if (m_fIDFloatMonsterKillScore >= 1)
            {
                m_fIDMonsterKillScore += (int)m_fIDFloatMonsterKillScore;
                m_fIDFloatMonsterKillScore -= (int)m_fIDFloatMonsterKillScore;
            }
            GM.InfiniteNaviMyScoreLabel.text = string.Format(TextManager.instance.GetText("InfiniteMyScoreText"), m_fIDMonsterKillScore);
        }
        
    }
    /// <summary>
    /// 해당 미션의 카운트를 가지고옴
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetStoryMissionCount(int index) //그스토리의 카운트를 가지고옴
    {
        // An index at or past the end returns 0 instead of reading the list.
        if (index < m_vStoryData.Count)
        {
            return m_vStoryData[index].nWantedNowCount;
        }
        return 0;
    }
    /// <summary>
    /// 해당 미션의 몇퍼센트인지
    /// </summary>
    /// <param name="waveIndex"></param>
    /// <returns></returns>
    public int GetStoryMissionPercent(int waveIndex)
    {
        if (waveIndex < m_vStoryData.Count)
        {
            // The percent is rounded up: 3 of 7 is 42.86, which gives 43.
            return Mathf.CeilToInt((float)m_vStoryData[waveIndex].nWantedNowCount / (float)m_vStoryData[waveIndex].nWantedMaxCount*100.0f); 
        }
        return 0;
    }

    public void CouponStoryComplete()
    {
        // Completes every story before the current one but not the current one itself: wave 35
        // gives index 3, so stories 0, 1 and 2 are completed.
        int CurrentStoryIndex = (int)((m_nNowWave - 1) / 10f);
        for (int i = 0; i < CurrentStoryIndex; i ++)
        {
            if (m_vStoryData.Count > i)
            {
                m_vStoryData[i].nWantedNowCount = m_vStoryData[i].nWantedMaxCount;
                m_vStoryData[i].bCompleteFlag = true;
                // The bonus is summed again from scratch on each call, so calling it inside the
                // loop still ends with the right total.
                SetStoryGoldBonus();
            }
        }
    }
    /// <summary>
    /// 해당 몬스터의 카운트를 가지고옴
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetMonsterKill(int index)
    {
        // An index past the end returns 0.
        if (index < m_vMonsterDeathCountData.Count)
        {
            return m_vMonsterDeathCountData[index];
        }
        return 0;
    }

    public int GetAllMonsterKillCount()
    {
        int value = 0;
        // Total kills across all entries of m_vMonsterDeathCountData.
        for (int i = 0; i < m_vMonsterDeathCountData.Count; i++)
        {
            value += m_vMonsterDeathCountData[i];
        }
        return value;
    }
    public int GetAllItemGetCount()
    {
        int value = 0;
        // Total of nItemCount over every owned item entry.
        for (int i = 0; i < m_vHeroItemData.Count; i++)
        {
            value += m_vHeroItemData[i].nItemCount;
        }
        return value;
    }


    public void CompeleteStory(int index)
    {
        // Marks the story done, sums the bonus again and saves at once so the completion persists.
        m_vStoryData[index].bCompleteFlag = true;
        SetStoryGoldBonus();
        SaveDataFile();
    }

    /// <summary>
    /// 스토리의 보너스 관련된 것.
    /// 
    /// </summary>
    public void SetStoryGoldBonus()
    {
        // Starts from zero and adds each completed story's percent as a fraction: stories with 5
        // and 10 give 0.15, which StoryGoldBonus reports as 15.
        m_fStoryGoldBonus = 0.0f;
        for (int i = 0; i < m_vStoryData.Count; i++)
        {
            if (m_vStoryData[i].bCompleteFlag)
            {
                m_fStoryGoldBonus += m_vStoryData[i].nBonusGold * 0.01f;
            }
        }
    }

    public float StoryGoldBonus()
    {
        return m_fStoryGoldBonus * 100.0f;
    }

    /// <summary>
    /// 해당스테이지의 시나리오가 있다면 시나리오 인덱스를 반환해준다.
    /// 없다면 -1을 반환한다.
    /// </summary>
    /// <returns></returns>
    public int GetShowStoryFlag()
    {
        // Returns the scene to play, or -1 when there is none. No scene plays when the revival
        // wave equals NowUpStageCount, or when their gap is not a multiple of StoryGap.
        if (mHighRevivalWave - NowUpStageCount == 0)
        {         
            return -1;
        }

        if ((mHighRevivalWave - NowUpStageCount) % CommonHeader.GetInstance().StoryGap == 0)
        {
            // Example: StoryGap 10 and mHighRevivalWave 50 give stage 5; a stage above 100 returns
            // -1.
            int currentStage = mHighRevivalWave / CommonHeader.GetInstance().StoryGap;
            if (currentStage > 100)
            {
                return -1;
            }

            for (int i = 1; i < m_vStoryData.Count; i++)
            {
                // An entry with nIndex 100 that has a scenario returns 11 whenever the previous
                // entry's scene has not played, whatever the current stage. Each branch sets a
                // play flag before returning, so the same scene is not returned twice.
                if (m_vStoryData[i].nIndex == 100 && m_vStoryData[i].nScenarioIndex != 0 && !m_vStoryData[i - 1].bStoryScenePlayFlag)
                {
                    m_vStoryData[i - 1].bStoryScenePlayFlag = true;
                    return 11;
                }
                else if (m_vStoryData[i].nIndex == currentStage && m_vStoryData[i].nScenarioIndex != 0 && !m_vStoryData[i - 1].bStoryScenePlayFlag)
                {
                    m_vStoryData[i - 1].bStoryScenePlayFlag = true;
                    // The scenario index is stored from 1, so 1 is subtracted; a stored 0 means
                    // the entry has no scene and is skipped.
                    return m_vStoryData[i].nScenarioIndex - 1;
                }
                else if (m_vStoryData[i].nIndex == currentStage && m_vStoryData[i].nScenarioIndex != 0 && !m_vStoryData[i].bStoryScenePlayFlag)
                {
                    m_vStoryData[i].bStoryScenePlayFlag = true;
                    return m_vStoryData[i].nScenarioIndex - 1;
                }
            }
        }

        return -1;
    }

    public void GoGameWave(int index)
    {
        // A teleport that is still pending ignores further requests until the result type is
        // changed again.
        if (m_eGameResultType == DefineEnum.GameResultType.TELEPORT) { return; } //이전게임 오브젝트가 남아있어서 에러날시 처리		
        // A running game is moved to END; a game in WAIT keeps that state.
        if (m_eGameState != DefineEnum.GameState.WAIT)
            m_eGameState = DefineEnum.GameState.END;

        // The heal and attack buttons are set back to plain white in every state: sprite, default,
        // hover and pressed.
        GM.HealButtonSprite.color = new Color(1f, 1f, 1f);
        GM.HealButton.defaultColor = new Color(1, 1, 1);
        GM.HealButton.hover = new Color(1, 1, 1);
        GM.HealButton.pressed = new Color(1, 1, 1);
        GM.AttackButtonSprite.color = new Color(1, 1, 1);
        GM.AttackButton.defaultColor = new Color(1, 1, 1);
        GM.AttackButton.hover = new Color(1, 1, 1);
        GM.AttackButton.pressed = new Color(1, 1, 1);
        m_nNowWave = index;
        // Each block of 1000 waves is one total level: wave 1000 gives 1 and wave 1001 gives 2.
        // AddMonsterKill uses this to offset monster indexes.
        m_nTotalLevel = Mathf.CeilToInt(m_nNowWave / 1000f);
        m_eGameResultType = DefineEnum.GameResultType.TELEPORT;
    }
    public void StartGameMode(DefineEnum.GameMode eMode)
    {
        // Only Single is handled here, and Boss does nothing in this method; GoBossWave sets up
        // boss mode instead.
        switch (eMode)
        {
            case DefineEnum.GameMode.Boss:
                break;
            case DefineEnum.GameMode.Single:
                eGameMode = DefineEnum.GameMode.Single;
                GM.LoadingPageStart();
                break;
        }
    }

    public void GoBossWave(int bossWave)
    {
        // Unlike the Single path of StartGameMode, this also sets the state to LoadingFadeIn
        // before the loading page starts.
        eGameMode = DefineEnum.GameMode.Boss;
        m_eGameState = DefineEnum.GameState.LoadingFadeIn;
        GM.LoadingPageStart();
    }
    public void GoInfiniteDungeonWave(int bossWave)
    {
        // Same sequence as GoBossWave, but the mode is set to InfiniteDungeon.
        eGameMode = DefineEnum.GameMode.InfiniteDungeon;
        m_eGameState = DefineEnum.GameState.LoadingFadeIn;
        GM.LoadingPageStart();
    }
}
