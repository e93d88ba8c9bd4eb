/*
 * Restores saved player progress and loads static game tables into DataManager's shared fields.
 * ReadDataFile takes its bytes from a buffer the caller passes in, from the Base64 "SaveData"
 * PlayerPrefs entry, or from the SuperSaveData.Back file. It passes them through DecryptFile and
 * then reads one long binary record whose field order and widths must match the writer exactly.
 * Some counted sections land only in lists that other loaders fill: the monster death-count slots
 * come from ReadMonsterData and vHudleRewardData comes from ReadHudleData. The table readers each
 * load a TextAsset under Resources "Data/", read an Int32 row count and append fixed-layout rows,
 * turning integer thousandths into floats, and GetStorySetpData filters the story rows.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Text;

public partial class DataManager : MonoBehaviour {
	/// <summary>
	/// ServerDataFlag true uses data as given; otherwise m_bBackupFileLoadFlag chooses the backup
	/// file over PlayerPrefs, and every path ends in DecryptFile. Fields are assigned as they are
	/// read. An exception midway, such as bad Base64, a missing file, a short stream or an index
	/// out of range, leaves earlier fields with loaded values and later ones as they were, or as
	/// VersionUpResetData set them if it had run. The catch still sets LoadDataFileCompleteFlag.
	/// </summary>
	public void ReadDataFile(bool ServerDataFlag = false, byte[] data = null)
	{
        //File 데이터 읽기
        try
        {
            FileStream fileStream = null;

            //UTF8인코딩 설정(세이브, 로드 할때사용)
            UTF8Encoding encoding = new UTF8Encoding(true);

            byte[] bByteBuffer;

            if (ServerDataFlag)
            {
                bByteBuffer = data;
            }
            else
            {
                if (!m_bBackupFileLoadFlag)
                {
                    // A string that is not valid Base64 throws FormatException, which ends in the
                    // catch below.
                    bByteBuffer = Convert.FromBase64String(PlayerPrefs.GetString("SaveData"));
                }
                else
                {
                    // FileMode.Open requires the backup file to exist; a missing file throws and
                    // is caught below.
                    fileStream = File.Open(Application.persistentDataPath + "/SuperSaveData.Back", FileMode.Open);
                    bByteBuffer = new byte[fileStream.Length];
                    // The buffer is sized from the stream length and the stream is closed before
                    // decryption starts.
                    fileStream.Read(bByteBuffer, 0, bByteBuffer.Length);
                    fileStream.Close();
                }                
            }    
            // Decryption happens before any parsing. The reader and memory stream are disposed
            // when these blocks exit, including on exceptions.
            using (MemoryStream memoryStream = new MemoryStream(DecryptFile(bByteBuffer)))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream))
                {
                    // From here every Read call advances the stream, so the sequence of reads is
                    // the format itself. Adding, removing, reordering or changing the width of any
                    // read (Boolean versus Int32 versus Int64) shifts every field after it. Gold
                    // values, for example, are Int64 while most counters are Int32.
                    int _check = binaryReader.ReadInt32();
                    m_bFirstPlayFlag = binaryReader.ReadBoolean();
                    m_nGold = binaryReader.ReadInt64();
                    m_nMagicStone = binaryReader.ReadInt32();
                    m_nAccMagicStone = binaryReader.ReadInt32();
                    m_nBuyAccMagicStone = binaryReader.ReadInt32();
                    m_nNowWave = binaryReader.ReadInt32();
                    m_nAccGold = binaryReader.ReadInt64();
                    m_nDeathAfterLiveCount = binaryReader.ReadInt32();
                    m_nTouchHealCount = binaryReader.ReadInt32();
                    m_nDeathCount = binaryReader.ReadInt32();
                    m_nSkillUseCount = binaryReader.ReadInt32();
                    m_nCharacterUpgradeCount = binaryReader.ReadInt32();
                    m_nSkillUpgradeCount = binaryReader.ReadInt32();
                    m_nMonsterKillCount = binaryReader.ReadInt32();
                    m_nGetItemCount = binaryReader.ReadInt32();
                    m_nTreasureBoxGetCount = binaryReader.ReadInt32();
                    m_nEquipmentUpgradeCount = binaryReader.ReadInt32();
                    m_nWatchAdCount = binaryReader.ReadInt32();
                    m_nMonsterKillScore = binaryReader.ReadInt32();

                    // m_nLastPlayWave seeds mHighRevivalWave only while it still holds 1.
                    // VersionUpResetData may raise it, and the saved value read later replaces it,
                    // with its own fallback when that value is 0.
                    m_nLastPlayWave = binaryReader.ReadInt32();                    
                    if (mHighRevivalWave == 1)
                        mHighRevivalWave = m_nLastPlayWave;

                    // Derived, not read, so it consumes no bytes: with m_nNowWave 2500 the ratio
                    // 2.5 rounds up to 3, while 1000 gives 1 and 0 gives 0.
                    m_nTotalLevel = Mathf.CeilToInt((float)m_nNowWave / 1000.0f);//만렙조건에서 1000단위로 계산
                        m_nHeroAttLevel = binaryReader.ReadInt32();
                    m_nHeroSwordLevel = binaryReader.ReadInt32();
                    m_nHeroHpLevel = binaryReader.ReadInt32();
                    m_nHeroDefLevel = binaryReader.ReadInt32();
                    m_nHeroCriticalLevel = binaryReader.ReadInt32();
                    m_nHeroRecoveryLevel = binaryReader.ReadInt32();

                    // Saved as Int32 here; TotalPlayLongTime at the very end is a separate Int64
                    // field.
                    TotalPlayTime = binaryReader.ReadInt32();

                    //옵션 데이터
                    m_bBGMFlag = binaryReader.ReadBoolean();
                    m_bSoundFlag = binaryReader.ReadBoolean();
                    m_bPushNotificationFlag = binaryReader.ReadBoolean();
                    // The three option flags take one byte each, followed by this Int32.
                    m_nFreeRevivalCount = binaryReader.ReadInt32();

                    //무기창고 데이터 읽기                    
                    int nEquipStorage = binaryReader.ReadInt32();
                    // The i-th saved value goes to key (EquipmentType)i, so the writer's order
                    // must follow that enum's numbering.
                    for (int i = 0; i < nEquipStorage; ++i)
                    {                        
                        m_vEquipStorage[(DefineEnum.EquipmentType)i] = binaryReader.ReadInt32();
                    }

                    //업적 데이터
                    m_nAchievementCompleteCount = binaryReader.ReadInt32();

                    int nAchievementCount = binaryReader.ReadInt32(); //업적 개수
                    // Each saved achievement is 25 bytes (Int32, Int32, Int64, Int64, Boolean) and
                    // is read in full before matching, so the stream stays aligned whether or not
                    // a local entry takes the values.
                    for (int i = 0; i < nAchievementCount; ++i)
                    {
                        int nIndex = binaryReader.ReadInt32();                        
                        int nOrder = binaryReader.ReadInt32();
                        long nRewardConditionCount = binaryReader.ReadInt64();
                        long nRewardConditionCountMax = binaryReader.ReadInt64();                        
                        bool bCompleteFlag = binaryReader.ReadBoolean();

                        for (int j = 0; j < m_vAchievementData.Count; j++)
                        {                            
                            // Every non-null local entry whose nIndex equals the saved one is
                            // updated, but only while nIndex is below m_vAchievementData.Count.
                            // With 10 local entries, a saved nIndex of 12 is dropped even if some
                            // entry carries 12.
                            if (m_vAchievementData.Count > nIndex &&
                                m_vAchievementData[(DefineEnum.AchievementConditionType)j] != null &&
                                m_vAchievementData[(DefineEnum.AchievementConditionType)j].nIndex == nIndex)
                            {                                
                                m_vAchievementData[(DefineEnum.AchievementConditionType)j].nOrder = nOrder;
                                m_vAchievementData[(DefineEnum.AchievementConditionType)j].nRewardConditionCount = nRewardConditionCount;
                                m_vAchievementData[(DefineEnum.AchievementConditionType)j].nRewardConditionCountMax = nRewardConditionCountMax;
                                m_vAchievementData[(DefineEnum.AchievementConditionType)j].bCompleteFlag = bCompleteFlag;
                            }
                        }

                    }

                    //스토리데이터
                    Storyinitialize();
                    // Storyinitialize runs just before this count, so the values read below are
                    // the last writes to m_vStoryData. Saved records beyond the local list are
                    // read and dropped at 10 bytes each: 12 saved against 10 local keeps the first
                    // 10.
                    int iStoryCount = binaryReader.ReadInt32(); //스토리 개수
                    for (int i = 0; i < iStoryCount; ++i)
                    {
                        if (m_vStoryData.Count <= i)
                        {
                            binaryReader.ReadInt32();
                            binaryReader.ReadInt32();
                            binaryReader.ReadBoolean();
                            binaryReader.ReadBoolean();
                        }
                        else
                        {
                            m_vStoryData[i].nIndex = binaryReader.ReadInt32();
                            m_vStoryData[i].nWantedNowCount = binaryReader.ReadInt32();
                            m_vStoryData[i].bCompleteFlag = binaryReader.ReadBoolean();
                            m_vStoryData[i].bStoryScenePlayFlag = binaryReader.ReadBoolean();
                        }
                    }

                    // The local size comes from ReadMonsterData, which adds one zero slot per
                    // monster row. If it has not run, every saved count is read and discarded.
                    int nMonsterCount = binaryReader.ReadInt32(); //소탕 개수
                    for (int i = 0; i < nMonsterCount; ++i)
                    {
                        if (m_vMonsterDeathCountData.Count <= i)
                        {
                            binaryReader.ReadInt32();
                        }
                        else
                        {
                            m_vMonsterDeathCountData[i] = binaryReader.ReadInt32();
                        }
                    }

                    //스킬데이터
                    int nSkillCount = binaryReader.ReadInt32(); //스킬 개수
                    // Same trimming rule as the stories: extra saved skills are read and skipped
                    // at 5 bytes each.
                    for (int i = 0; i < nSkillCount; ++i)
                    {
                        if (m_vHeroSkillData.Count <= i)
                        {
                            binaryReader.ReadInt32();
                            binaryReader.ReadBoolean();
                        }
                        else
                        {
                            m_vHeroSkillData[i].nSkillLevel = binaryReader.ReadInt32();
                            m_vHeroSkillData[i].bSkillUnlockStateFlag = binaryReader.ReadBoolean();
                        }
                    }

                    //아이템 데이터
                    int nItemCount = binaryReader.ReadInt32(); //아이템 개수
                    // Saved item counts beyond the size of m_vHeroItemData are read and dropped.
                    for (int i = 0; i < nItemCount; ++i)
                    {
                        if (m_vHeroItemData.Count <= i)
                        {
                            binaryReader.ReadInt32();
                        }
                        else
                        {
                            m_vHeroItemData[i].nItemCount = binaryReader.ReadInt32();
                        }
                    }


                    //상시버프 데이터
                    int iStoreBuffCount = binaryReader.ReadInt32(); //버프 개수
                    // Buff time is stored as integer thousandths: 1500 becomes 1.5f and 0 stays 0.
                    for (int i = 0; i < iStoreBuffCount; ++i)
                    {
                        m_vStoreBuffData[i].fTime = binaryReader.ReadInt32() * 0.001f;
                        m_vStoreBuffData[i].bUseFlag = binaryReader.ReadBoolean();
                    }

                    //구매여부
                    int iFairyBuy = binaryReader.ReadInt32(); //요정 개수
                    for (int i = 0; i < iFairyBuy; ++i)
                    {
                        // Each saved Int32 is cast to FairyState. The fairy level setup after the
                        // comeback section depends on these states.
                        vAttackerFairyInfo[i].ePurchaseState = (DefineEnum.FairyState)binaryReader.ReadInt32();
                    }
                    int iHealerBuy = binaryReader.ReadInt32(); //요정 개수
                    for (int i = 0; i < iHealerBuy; ++i)
                    {
                        vHealerFairyInfo[i].ePurchaseState = (DefineEnum.FairyState)binaryReader.ReadInt32();
                    }

                    //보상
                    int iChallengeDataCount = binaryReader.ReadInt32();
                    // Unlike the loops above, this one walks the local list. The first
                    // iChallengeDataCount entries take saved flags and any further entries are
                    // cleared: with 5 local entries and 3 saved, entries 3 and 4 become false.
                    for (int i = 0; i < m_vPlayRewardData.Count; ++i)
                    {
                        if (i < iChallengeDataCount)
                            m_vPlayRewardData[i].bRewardCompleteFlag = binaryReader.ReadBoolean();
                        else
                            m_vPlayRewardData[i].bRewardCompleteFlag = false;
                        
                    }

                    PlayRewardTime = binaryReader.ReadInt32();

                    //리뷰팝업 액티브 카운트
                    nReviewPopupActiveCount = binaryReader.ReadInt32();
                    bReviewPopupCompleteFlag = binaryReader.ReadBoolean();

                    //인벤토리 상시버프 띄우기.
                    int iStoreBuffAddDataCount = binaryReader.ReadInt32();
                    // Each entry is an Int32 value followed by a Boolean active flag, read in that
                    // order.
                    for (int i = 0; i < iStoreBuffAddDataCount; ++i)
                    {
                        m_vStoreBuffAddData[i] = binaryReader.ReadInt32();
                        m_vStoreBuffActiveFlag[i] = binaryReader.ReadBoolean();
                    }

                    // No count prefix here: exactly 10 records of Int32 state plus Int32 wait time
                    // (80 bytes) are always read, so the writer must always emit 10.
                    for(int i=0; i<10; ++i)
                    {
                        vSkillUsedInfo[i].eNowUsedState = (DefineEnum.SkillUseDataSaveState)binaryReader.ReadInt32();
                        vSkillUsedInfo[i].nWaitTime = binaryReader.ReadInt32();
                    }
                    
                    // Also unprefixed: the number of flags read equals the local array's length,
                    // so changing that length changes the format.
                    for (int i = 0; i < m_bTutorialProgress.Length; ++i)
                    {
                        m_bTutorialProgress[i] = binaryReader.ReadBoolean();
                    }

                    //험난한 처치 | 모험 보상
                    int kIndex = binaryReader.ReadInt32();
                    // The saved count decides how many entries of vHudleRewardData are set,
                    // starting at index 0; these entries exist only after ReadHudleData has run.
                    for (int i = 0; i < kIndex; ++i)
                    {
                        vHudleRewardData[i].bCompleteFlag = binaryReader.ReadBoolean();
                    }
                    
                    int pIndex = binaryReader.ReadInt32();
                    for (int i = 0; i < pIndex; ++i)
                    {
                        vPackageProductData[i].bPackageBuyFlag = binaryReader.ReadBoolean();
                    }

                    int gIndex = binaryReader.ReadInt32();
                    for (int i = 0; i < gIndex; ++i)
                    {
                        vGPAchievementInfo[i].bCompleteFlag = binaryReader.ReadBoolean();
                    }

                    int AdIndex = binaryReader.ReadInt32();
                    for (int i = 0; i < AdIndex; ++i)
                    {
                        // Each limit time is stored as DateTime ticks. A tick value outside
                        // DateTime's range throws ArgumentOutOfRangeException and ends the load in
                        // the catch.
                        AdLimitTimeDate[i] = new DateTime(binaryReader.ReadInt64());
                    }
                    m_bPaidVersionFlag = binaryReader.ReadBoolean();

                    int runeCount = binaryReader.ReadInt32();

                    for (int i = 0; i < runeCount; ++i)
                    {
                        // The i-th saved pair goes to key (RuneType)i, so the order follows that
                        // enum's numbering.
                        m_vRuneInfoList[(DefineEnum.RuneType)i].nRuneLevel = binaryReader.ReadInt32();
                        m_vRuneInfoList[(DefineEnum.RuneType)i].nRuneValue = binaryReader.ReadInt32();
                    }


                    // The UUID is an Int32 byte length followed by UTF-8 bytes. A length of 0 or
                    // less reads nothing further and keeps the current UniqueID.
                    int count = binaryReader.ReadInt32();
                    if (count > 0)
                    {
                        string uuid = encoding.GetString(binaryReader.ReadBytes(count));

                        // Only a UUID that differs from the current one rewrites the "UUID"
                        // PlayerPrefs key and saves PlayerPrefs at once, so loading a matching
                        // UUID causes no write.
                        if (!uuid.Equals(UniqueID))
                        {
                            UniqueID = uuid;

                            PlayerPrefs.DeleteKey("UUID");
                            PlayerPrefs.SetString("UUID", UniqueID);
                            PlayerPrefs.Save();
                        }
                    }

                    nNowMissionIndex = binaryReader.ReadInt32();
                    nNowMissionCompleteValue = binaryReader.ReadInt32();

                    //복귀보상
                    if (binaryReader.ReadBoolean())
                    {
                        // These Int64 ticks are present only when the preceding Boolean is true,
                        // so the writer must emit the same flag. ComebackRewardFlag then follows
                        // NTPClient.IsLoaded(); without the flag it is false.
                        ServerRealTime = new DateTime(binaryReader.ReadInt64());
                        ComebackRewardFlag = EvriRen.NTPClient.IsLoaded();
                    }
                    else
                    {
                        ComebackRewardFlag = false;
                    }

                        
                        //세이브 데이터에는 FairyLevelInfo의 데이터가 없으니번들데이터에서 3,4,5,6이 1로 시작하게 처음 읽을때 추가해줌
                    for (int i = 1; i < 4; ++i)
                    {
                        // No bytes are read in these two loops. Attacker fairies 1 to 3 in
                        // Purchase or Use state get level 1 at vFairyLevelInfo[i + 2], which is
                        // entries 3 to 5. These levels act as a floor for the saved levels read
                        // next.
                        if (i < vAttackerFairyInfo.Count && vAttackerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Purchase ||
                            vAttackerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Use)
                            vFairyLevelInfo[i + 2].nFairyNowLevel = 1;
                    }
                    for (int i = 1; i < 4; ++i)
                    {
                        // Healer fairies 1 to 3 do the same at vFairyLevelInfo[i - 1], which is
                        // entries 0 to 2.
                        if (i < vHealerFairyInfo.Count && vHealerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Purchase ||
                            vHealerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Use)
                            vFairyLevelInfo[i - 1].nFairyNowLevel = 1;
                    }
                        

                        //요정 최대 레벨 가지고있기
                        int iMaxLeveFairyCount = binaryReader.ReadInt32();
                        for (int i = 0; i < iMaxLeveFairyCount; ++i)
                        {
                            // Each record names a fairy type and a value that is compared with
                            // nFiarySkillType. A matching entry consumes the next Int32 as its
                            // level and keeps it only if it is above the current level: current 1
                            // and saved 4 gives 4, while saved 0 keeps 1.
                            DefineEnum.FairyType eFairType = (DefineEnum.FairyType)binaryReader.ReadInt32();
                            int iFairyMaxLevel = binaryReader.ReadInt32();
                            bool bLevelDataFind = false;
                            for (int j = 0; j < vFairyLevelInfo.Count; j++)
                            {
                               
                                if(eFairType == vFairyLevelInfo[j].nFiaryType && iFairyMaxLevel ==vFairyLevelInfo[j].nFiarySkillType)
                                {
                                    bLevelDataFind = true;
                                    int iLevelSave = binaryReader.ReadInt32();
                                    if (iLevelSave > vFairyLevelInfo[j].nFairyNowLevel)
                                        vFairyLevelInfo[j].nFairyNowLevel = iLevelSave;
                                }

                            }
                            // With no match, the level is still read and dropped so the next
                            // record starts at the right offset.
                            if (!bLevelDataFind)
                                binaryReader.ReadInt32();

                        }



                        BossTicket = binaryReader.ReadInt32();
                        // The saved ticket time must be read to keep the stream aligned, but the
                        // next line discards it, so CreateTicketTime is 0 after any load that gets
                        // this far.
                        CreateTicketTime = binaryReader.ReadInt32();
                        CreateTicketTime = 0.0f;
                        
                        int iWorldBossCount = binaryReader.ReadInt32();
                        // This loop walks the local list, like the reward flags. Entries below the
                        // saved count read an Int64 score, an Int32 step and a Boolean clear flag
                        // (13 bytes); entries after it are zeroed.
                        for (int i = 0; i < vWorldBossStageData.Count; i++)
                        {
                            if (i < iWorldBossCount)
                            {
                                vWorldBossStageData[i].nBestScore = binaryReader.ReadInt64();
                                vWorldBossStageData[i].nBestStep = binaryReader.ReadInt32();
                                vWorldBossStageData[i].bStageClearFlag = binaryReader.ReadBoolean();
                            }
                            else
                            {
                                vWorldBossStageData[i].nBestScore = 0;
                                vWorldBossStageData[i].nBestStep = 0;
                                vWorldBossStageData[i].bStageClearFlag = false;
                            }
                        }

                        //월드보스 컴백보상플래그
                        bool BossComebackRewardFlag = binaryReader.ReadBoolean();
                        //월드보스 랭킹
                        mBestRanking = binaryReader.ReadInt32();
                        //무한공성전 랭킹
                        mInfiniteBestRanking = binaryReader.ReadInt32();
                        mInfiniteBestScore = binaryReader.ReadInt64();
                        mInfiniteMonsterKillCount = binaryReader.ReadInt32();


                        // 3.30 1.2버전 대비 데이터 초기화
                        VersionUpResetData();
                        
                        // VersionUpResetData has just reset ConquerorPoint, the conqueror,
                        // artifact and slot data, BlackGold and the other fields read from here
                        // on. Anything the saved counts do not cover keeps those defaults, and if
                        // the stream ends early the reset values remain.
                        ConquerorPoint = binaryReader.ReadInt64();
                        mRevivalCount = binaryReader.ReadInt32();

                        // The saved value replaces whatever was set above. A saved 0 falls back to
                        // m_nLastPlayWave when that is positive, else to 1: saved 0 with last wave
                        // 350 gives 350, saved 0 with last wave 0 gives 1, and saved 700 stays
                        // 700.
                        mHighRevivalWave = binaryReader.ReadInt32();
                        if(mHighRevivalWave == 0)
                        {
                            if (m_nLastPlayWave > 0)
                               mHighRevivalWave = m_nLastPlayWave;
                        else
                            mHighRevivalWave = 1; 


                        }
                        
                        //정복자 데이터
                        int conqueroCount = binaryReader.ReadInt32();

                        // The i-th saved record (Int32 level, Int32 evolution level, Boolean
                        // unlock, 9 bytes) goes to key (ConquerorType)i.
                        for (int i = 0; i < conqueroCount; ++i)
                        {
                            m_vConquerorDataList[(DefineEnum.ConquerorType)i].nConquerorNowLevel = binaryReader.ReadInt32();
                            m_vConquerorDataList[(DefineEnum.ConquerorType)i].nConquerorEvolutionLevel = binaryReader.ReadInt32();
                            m_vConquerorDataList[(DefineEnum.ConquerorType)i].bConquerorUnlockFlag = binaryReader.ReadBoolean();
                        }

                        //평정 데이터
                        AccConquerorPoint = binaryReader.ReadInt64();
                        //평정 베스트 랭킹
                        mConquerorBestRanking = binaryReader.ReadInt32();

                        //노말스테이지 베스트 스코어
                        NormalStageScore = binaryReader.ReadInt64();

                        // Artifacts form an ArtifactCount by GradeCount grid with both sizes
                        // saved. Each cell is an Int32 level and two Booleans, read artifact by
                        // artifact. Cells the grid does not reach keep their reset values.
                        int ArtifactCount = binaryReader.ReadInt32();
                        int GradeCount = binaryReader.ReadInt32();

                        for (int i = 0; i < ArtifactCount; ++i)
                        {
                            for (int j = 0; j < GradeCount; ++j)
                            {
                                mArtifactDataList[(DefineEnum.ArtifactType)i].vData[(DefineEnum.ArtifactGradeType)j].mLevel = binaryReader.ReadInt32();
                                mArtifactDataList[(DefineEnum.ArtifactType)i].vData[(DefineEnum.ArtifactGradeType)j].mOpenFlag = binaryReader.ReadBoolean();
                                mArtifactDataList[(DefineEnum.ArtifactType)i].vData[(DefineEnum.ArtifactGradeType)j].mUseFlag = binaryReader.ReadBoolean();
                            }                          
                        }

                        int ArtifactSlotCount = binaryReader.ReadInt32();

                        // Each slot stores its artifact type and grade as Int32 enum values, plus
                        // an open flag.
                        for (int i = 0; i < ArtifactSlotCount; ++i)
                        {
                            mArtifactSlotDataList[i].eType = (DefineEnum.ArtifactType)binaryReader.ReadInt32();
                            mArtifactSlotDataList[i].mGrade = (DefineEnum.ArtifactGradeType)binaryReader.ReadInt32();
                            mArtifactSlotDataList[i].mOpenFlag = binaryReader.ReadBoolean();
                        }

                        //블랙골드 로드
                        BlackGold = binaryReader.ReadInt64();

                        ArtifactBuyFreeCount = binaryReader.ReadInt32();
                        ArtifactBestBuyFreeCount = binaryReader.ReadInt32();

                        GambleCount = binaryReader.ReadInt32();
                        ArtifactSaleTime = binaryReader.ReadInt32();
                        ArtifactSaleFlag = binaryReader.ReadBoolean();

                        PrebookFlag = binaryReader.ReadBoolean();

                    // This Int64 is the last field read; any bytes after it are ignored.
                    TotalPlayLongTime = binaryReader.ReadInt64();

                    // Reached only when every read has succeeded. Clearing m_bBackupFileLoadFlag
                    // sends the next non-server call back to PlayerPrefs; the catch path leaves
                    // the flag as it was.
                    LoadDataFileCompleteFlag = true;
                    if (m_bBackupFileLoadFlag)
                        m_bBackupFileLoadFlag = false;



                }
            }
        }
        catch (Exception e)
        {
            // The completion flag is set even on failure so code waiting on it can go on; the
            // exception message is only logged.
            LoadDataFileCompleteFlag = true;
            Debug.Log("telviNo " + e.Message + " : Create file was fail");
        }
	}

    /// <summary>
    /// Resets the conqueror, artifact, BlackGold and related fields to their starting values.
    /// ReadDataFile calls it partway through the record, so the reads that follow overwrite these
    /// values. mHighRevivalWave is only ever raised here, never lowered.
    /// </summary>
    void VersionUpResetData()
    {
        //정복자 포인트
        ConquerorPoint = 0;

        //부활 횟수
        mRevivalCount = 0;

        BlackGold = 0;
        // 최고 부활 웨이브
        if (m_nLastPlayWave > mHighRevivalWave)
            mHighRevivalWave = m_nLastPlayWave;

        //정복자 데이터
        for (int i = 0; i < m_vConquerorDataList.Count; ++i)
        {
            m_vConquerorDataList[(DefineEnum.ConquerorType)i].nConquerorNowLevel = 0;
            m_vConquerorDataList[(DefineEnum.ConquerorType)i].nConquerorEvolutionLevel = 0;
            m_vConquerorDataList[(DefineEnum.ConquerorType)i].bConquerorUnlockFlag = false;
        }

        //평정 데이터
        AccConquerorPoint = 0;
        //평정 베스트 랭킹
        mConquerorBestRanking = 20000;
        //노말스테이지 베스트 스코어
        NormalStageScore = 0;

        // Exactly five grades are cleared per artifact, whatever GradeCount a save holds.
        for (int i = 0; i < mArtifactDataList.Count; ++i)
        {
            for (int j = 0; j < 5; ++j)
            {
                mArtifactDataList[(DefineEnum.ArtifactType)i].vData[(DefineEnum.ArtifactGradeType)j].mLevel = 0;
                mArtifactDataList[(DefineEnum.ArtifactType)i].vData[(DefineEnum.ArtifactGradeType)j].mOpenFlag = false;
                mArtifactDataList[(DefineEnum.ArtifactType)i].vData[(DefineEnum.ArtifactGradeType)j].mUseFlag = false;
            }
        }

        // Every slot becomes empty at grade C, and only slot 0 starts open.
        for (int i = 0; i < mArtifactSlotDataList.Count; ++i)
        {
            mArtifactSlotDataList[i].eType = DefineEnum.ArtifactType.None;
            mArtifactSlotDataList[i].mGrade = DefineEnum.ArtifactGradeType.C;
            mArtifactSlotDataList[i].mOpenFlag = i == 0 ? true : false;
        }

        ArtifactBuyFreeCount = 0;
        ArtifactBestBuyFreeCount = 0;
        // GambleCount restarts at 1 rather than 0.
        GambleCount = 1;
        ArtifactSaleTime = 0.0f;
        ArtifactSaleFlag = false;

        PrebookFlag = false;

        TotalPlayLongTime = 0;
    }



    //bin파일 읽기 - 히어로 스탯
    public void ReadHeroData()
    {        
        // Each row is twelve Int32 values (48 bytes). Nothing here catches exceptions, so a
        // missing asset or truncated data throws to the caller. Rows are appended to vHeroStat
        // without clearing it, so a second call adds them again.
        TextAsset _BinData = (TextAsset)Resources.Load("Data/Hero");                

        System.IO.BinaryReader binaryReader = new BinaryReader(new MemoryStream(_BinData.bytes));
        int nCount = binaryReader.ReadInt32();

        for (int i = 0; i < nCount; ++i)
        {
            DefineStruct.HeroStat _HeroStat = new DefineStruct.HeroStat();
            _HeroStat.nIndex = binaryReader.ReadInt32();
            _HeroStat.nLevel = binaryReader.ReadInt32();
            _HeroStat.nAtt = binaryReader.ReadInt32();
            _HeroStat.nSwordEnergyAtt = binaryReader.ReadInt32();
            // Speed, cooldown and crit power are stored in thousandths: 1200 becomes 1.2f.
            _HeroStat.fAttSpeed = binaryReader.ReadInt32() * 0.001f;
            _HeroStat.fCoolTime = binaryReader.ReadInt32() * 0.001f;
            _HeroStat.nHp = binaryReader.ReadInt32();
            _HeroStat.nDef = binaryReader.ReadInt32();
            _HeroStat.nCtPower = binaryReader.ReadInt32() * 0.001f;
            _HeroStat.nCtPercent = binaryReader.ReadInt32();
            _HeroStat.nDex = binaryReader.ReadInt32();
            _HeroStat.nHeal = binaryReader.ReadInt32();
            
            vHeroStat.Add(_HeroStat);
        }              
        binaryReader.Close();

    }   


    //bin파일 읽기 - 히어로 업그레이드
    public void ReadCharacterUpgradeData()
    {
        // Each row is seven unscaled Int32 values (28 bytes), appended to vCharacterUpgradeData.
        TextAsset _BinData = (TextAsset)Resources.Load("Data/Hero_Upgrade");                

        System.IO.BinaryReader binaryReader = new BinaryReader(new MemoryStream(_BinData.bytes));
        int nCount = binaryReader.ReadInt32();

        for (int i = 0; i < nCount; ++i)
        {
            DefineStruct.CharacterUpgradeGold _CharacterUpgradeGold = new DefineStruct.CharacterUpgradeGold();
            _CharacterUpgradeGold.nIndex = binaryReader.ReadInt32();
            _CharacterUpgradeGold.nAttValue = binaryReader.ReadInt32();
            _CharacterUpgradeGold.nSwordValue = binaryReader.ReadInt32();
            _CharacterUpgradeGold.nHpValue = binaryReader.ReadInt32();
            _CharacterUpgradeGold.nDefValue = binaryReader.ReadInt32();
            _CharacterUpgradeGold.nCtPowerValue = binaryReader.ReadInt32();
            _CharacterUpgradeGold.nHealValue = binaryReader.ReadInt32();
            vCharacterUpgradeData.Add(_CharacterUpgradeGold);
        }
        binaryReader.Close();
    }   


    //bin파일 읽기 - 몬스터
    public void ReadMonsterData()
    {            
        // Rows mix Int32 fields, floats scaled from thousandths and seven strings, each an Int16
        // byte length followed by UTF-8 bytes, read in the order assigned below.
        TextAsset _BinData = (TextAsset)Resources.Load("Data/Monster");        

        System.IO.BinaryReader binaryReader = new BinaryReader(new MemoryStream(_BinData.bytes));
        int nCount = binaryReader.ReadInt32();

        UTF8Encoding encoder = new UTF8Encoding(true);


        for (int i = 0; i < nCount; ++i)
        {
            DefineStruct.MonsterStat _MonsterStat = new DefineStruct.MonsterStat();            
            _MonsterStat.nIndex = binaryReader.ReadInt32();
            _MonsterStat.eType = (DefineEnum.MonsterType)binaryReader.ReadInt32();
            _MonsterStat.nAtt = binaryReader.ReadInt32();
            _MonsterStat.fAttSpeed = binaryReader.ReadInt32() * 0.001f;
            _MonsterStat.fCoolTime = binaryReader.ReadInt32() * 0.001f;
            _MonsterStat.nHp = binaryReader.ReadInt32();
            _MonsterStat.nDef = binaryReader.ReadInt32();
            _MonsterStat.nCtp = binaryReader.ReadInt32();
            _MonsterStat.nCt = binaryReader.ReadInt32();
            _MonsterStat.nDex = binaryReader.ReadInt32();
            _MonsterStat.nMove = binaryReader.ReadInt32() * 0.001f;
            _MonsterStat.nMoveAniSpeed = binaryReader.ReadInt32() * 0.001f;
            _MonsterStat.nDropItemIndex = binaryReader.ReadInt32();
            _MonsterStat.nDropItemCount = binaryReader.ReadInt32();
            _MonsterStat.nDropItemPercent = binaryReader.ReadInt32();

            _MonsterStat.nGoldMin = binaryReader.ReadInt32();
            _MonsterStat.nGoldMax = binaryReader.ReadInt32();
            _MonsterStat.nShowMin = binaryReader.ReadInt32();
            _MonsterStat.nShowMax = binaryReader.ReadInt32();

            _MonsterStat.fMonsterScale = binaryReader.ReadInt32() * 0.001f;

            // String lengths here are Int16, unlike the Int32 length the save record uses for the
            // UUID.
            short nIndexLength = 0;
            nIndexLength = binaryReader.ReadInt16();
            _MonsterStat.strMonsterName = encoder.GetString(binaryReader.ReadBytes(nIndexLength));
            nIndexLength = binaryReader.ReadInt16();
            _MonsterStat.strPrefabName = encoder.GetString(binaryReader.ReadBytes(nIndexLength));
            nIndexLength = binaryReader.ReadInt16();
            _MonsterStat.strPrefabSkinName = encoder.GetString(binaryReader.ReadBytes(nIndexLength));
            nIndexLength = binaryReader.ReadInt16();
            _MonsterStat.strMissilePrefabName = encoder.GetString(binaryReader.ReadBytes(nIndexLength));
            nIndexLength = binaryReader.ReadInt16();
            _MonsterStat.strComment = encoder.GetString(binaryReader.ReadBytes(nIndexLength));
            nIndexLength = binaryReader.ReadInt16();
            _MonsterStat.strMonsterMent = encoder.GetString(binaryReader.ReadBytes(nIndexLength));
            nIndexLength = binaryReader.ReadInt16();
            _MonsterStat.strHeroMent = encoder.GetString(binaryReader.ReadBytes(nIndexLength));

            // Revision values are thousandths: 1250 becomes 1.25f.
            _MonsterStat.AttRevisionValue = binaryReader.ReadInt32() * 0.001f;
            _MonsterStat.HpRevisionValue = binaryReader.ReadInt32() * 0.001f;
            _MonsterStat.GoldRevisionValue = binaryReader.ReadInt32() * 0.001f;
            vMonsterStat.Add(_MonsterStat);
            // One death-count slot is added per row, keyed by the row position i rather than
            // nIndex. ReadDataFile fills these slots in the same position order and sizes its loop
            // by their count.
            m_vMonsterDeathCountData.Add(i, 0);
        }
        binaryReader.Close();

    }


    //bin파일 읽기 - 레벨별몬스터
    public void ReadWaveData()
    {
        // Each row is five Int32 values. fCreateTime is in thousandths, so 500 becomes 0.5f.
        TextAsset _BinData = (TextAsset)Resources.Load("Data/Wave");        

        System.IO.BinaryReader binaryReader = new BinaryReader(new MemoryStream(_BinData.bytes));
        int nCount = binaryReader.ReadInt32();        
            
        for (int i = 0; i < nCount; ++i)
        {
            DefineStruct.WaveData _WaveData = new DefineStruct.WaveData();
            _WaveData.nIndex = binaryReader.ReadInt32();
            _WaveData.nWave = binaryReader.ReadInt32();
            _WaveData.nMonsterIndex = binaryReader.ReadInt32();
            _WaveData.eStrongType = (DefineEnum.MonsterStrongType)binaryReader.ReadInt32();            
            _WaveData.fCreateTime = binaryReader.ReadInt32() * 0.001f;            
            vWaveData.Add(_WaveData);
        }
        binaryReader.Close();

	}

    //bin파일 읽기 - 팁
    public void ReadTipData()
    {        
        // Each row is an Int32 index followed by an Int16-length UTF-8 text code.
        TextAsset _BinData = (TextAsset)Resources.Load("Data/Tip");
        System.IO.BinaryReader binaryReader = new BinaryReader(new MemoryStream(_BinData.bytes));
        int nCount = binaryReader.ReadInt32();

        UTF8Encoding encoder = new UTF8Encoding(true);

        for (int i = 0; i < nCount; ++i)
        {
            DefineStruct.FairyTip _TipInfo = new DefineStruct.FairyTip();
            _TipInfo.nIndex = binaryReader.ReadInt32();
            short nIndexLength = binaryReader.ReadInt16();
            _TipInfo.strTextCode = encoder.GetString(binaryReader.ReadBytes(nIndexLength));

            vFairyTipInfo.Add(_TipInfo);
        }
               
        binaryReader.Close();
    }

    //bin파일 읽기 - 무기데이터
    public void ReadEquipmentData()
    {
        // Row layout: five Int32 values, an Int16-length string stored in nImageIndex, three more
        // Int32 values, then an Int16-length name.
        TextAsset _BinData = (TextAsset)Resources.Load("Data/Equipment");
        System.IO.BinaryReader binaryReader = new BinaryReader(new MemoryStream(_BinData.bytes));
        int nCount = binaryReader.ReadInt32();

        UTF8Encoding encoder = new UTF8Encoding(true);

        for (int i = 0; i < nCount; ++i)
        {
            DefineStruct.EquipmentData _EquipmentData = new DefineStruct.EquipmentData();
            _EquipmentData.nIndex = binaryReader.ReadInt32();

            _EquipmentData.nType = binaryReader.ReadInt32();
            _EquipmentData.nTypeIndex = binaryReader.ReadInt32();
            _EquipmentData.nGrade = binaryReader.ReadInt32();
            _EquipmentData.nAbilityValue = binaryReader.ReadInt32();
            short nIndexLength = 0;

            nIndexLength = binaryReader.ReadInt16();
            _EquipmentData.nImageIndex = encoder.GetString(binaryReader.ReadBytes(nIndexLength));


            _EquipmentData.nMaterialsIndex = binaryReader.ReadInt32();
            _EquipmentData.nMaterialNeedCount = binaryReader.ReadInt32();
            _EquipmentData.nStrengthStep = binaryReader.ReadInt32();
            nIndexLength = binaryReader.ReadInt16();
            _EquipmentData.strName = encoder.GetString(binaryReader.ReadBytes(nIndexLength));
            vEquipmentData.Add(_EquipmentData);
        }
        binaryReader.Close();
    }


    //험난한처치 데이터
    public void ReadHudleData()
    {
        //벡터에 직접 추가
        DefineStruct.HudleRewardInfo _HudleRewardInfo;

        // The rewards are built in code rather than read from a resource. ReadDataFile's counted
        // hurdle flags later index the groups this method adds to vHudleRewardData.
        _HudleRewardInfo = new DefineStruct.HudleRewardInfo();
        _HudleRewardInfo.nIndex = 100;
        _HudleRewardInfo.eRewardType = DefineEnum.HudleRewardType.Gold;
        _HudleRewardInfo.eRewardValue = 300000;
        vHudleRewardInfo.Add(_HudleRewardInfo);

        _HudleRewardInfo.nIndex = 100;
        _HudleRewardInfo.eRewardType = DefineEnum.HudleRewardType.WeaponMaterial;
        _HudleRewardInfo.eRewardValue = 20;
        vHudleRewardInfo.Add(_HudleRewardInfo);

        _HudleRewardInfo.nIndex = 100;
        _HudleRewardInfo.eRewardType = DefineEnum.HudleRewardType.ArmorMaterial;
        _HudleRewardInfo.eRewardValue = 20;
        vHudleRewardInfo.Add(_HudleRewardInfo);

        _HudleRewardInfo.nIndex = 100;
        _HudleRewardInfo.eRewardType = DefineEnum.HudleRewardType.ShieldMaterial;
        _HudleRewardInfo.eRewardValue = 20;
        vHudleRewardInfo.Add(_HudleRewardInfo);

        _HudleRewardInfo.nIndex = 100;
        _HudleRewardInfo.eRewardType = DefineEnum.HudleRewardType.HelmetMaterial;
        _HudleRewardInfo.eRewardValue = 20;
        vHudleRewardInfo.Add(_HudleRewardInfo);

        _HudleRewardInfo.nIndex = 100;
        _HudleRewardInfo.eRewardType = DefineEnum.HudleRewardType.MagicStone;
        _HudleRewardInfo.eRewardValue = 10;
        vHudleRewardInfo.Add(_HudleRewardInfo);

        //Hudle 그룹화
        int nIndex = 0;
        // Groups consecutive entries that share nIndex. With the six entries above all at 100, the
        // loop only ever takes the same-index branch, and the block after the loop emits one group
        // for wave index 100 holding all six rewards.
        List<DefineStruct.HudleRewardInfo> _HudleRewardInfoList = new List<DefineStruct.HudleRewardInfo>();
        for (int i = 0; i < vHudleRewardInfo.Count; ++i)
        {
            if (i == 0)
            {
                _HudleRewardInfoList.Add(vHudleRewardInfo[i]);
                nIndex = vHudleRewardInfo[i].nIndex;
            }
            else
            {
                if (vHudleRewardInfo[i].nIndex != nIndex)
                {
                    //그룹화
                    DefineStruct.HudleRewardData _HudleRewardData = new DefineStruct.HudleRewardData();
                    _HudleRewardData.nWaveIndex = nIndex;
                    _HudleRewardData.bCompleteFlag = false;
                    _HudleRewardData.RewardInfo = new List<DefineStruct.HudleRewardInfo>();

                    _HudleRewardData.RewardInfo = _HudleRewardInfoList;

                    //복사
                    for (int j = 0; j < _HudleRewardInfoList.Count; ++j)
                        _HudleRewardData.RewardInfo.Add(_HudleRewardInfoList[j]);

                    vHudleRewardData.Add(_HudleRewardData);

                    _HudleRewardInfoList.Clear();

                    _HudleRewardInfoList.Add(vHudleRewardInfo[i]);
                    nIndex = vHudleRewardInfo[i].nIndex;
                }
                else
                {
                    _HudleRewardInfoList.Add(vHudleRewardInfo[i]);
                    nIndex = vHudleRewardInfo[i].nIndex;
                }
            }

        }
        //마지막꺼 추가
        if(_HudleRewardInfoList.Count != 0)
        {
            // The last open group is never closed inside the loop, so it is added here.
            DefineStruct.HudleRewardData _HudleRewardData = new DefineStruct.HudleRewardData();
            _HudleRewardData.nWaveIndex = nIndex;
            _HudleRewardData.bCompleteFlag = false;
            _HudleRewardData.RewardInfo = new List<DefineStruct.HudleRewardInfo>();

            _HudleRewardData.RewardInfo = _HudleRewardInfoList;

            vHudleRewardData.Add(_HudleRewardData);
        }
    }



    /// <summary>
    /// Scans m_vStoryStepList in order and returns a new list of the steps whose nScenarioIndex
    /// equals index. No match gives an empty list, never null.
    /// </summary>
    public List<DefineStruct.StoryStepData> GetStorySetpData(int index)
    {
        List<DefineStruct.StoryStepData> ReturnData = new List<DefineStruct.StoryStepData>();

        for (int i = 0; i < m_vStoryStepList.Count; i++)
        {
            if (m_vStoryStepList[i].nScenarioIndex == index)
                ReturnData.Add(m_vStoryStepList[i]);
        }


        return ReturnData;

    }


    /// <summary>
    /// Each row is an Int32 that is consumed without being stored, then the scenario index, an
    /// Int16-length image name and an Int32 Y position. Rows are appended to m_vStoryStepList, the
    /// list GetStorySetpData filters.
    /// </summary>
    public void ReadStoryStepData()
    {
        TextAsset _BinData = (TextAsset)Resources.Load("Data/Story");
        System.IO.BinaryReader binaryReader = new BinaryReader(new MemoryStream(_BinData.bytes));
        int nCount = binaryReader.ReadInt32();

        UTF8Encoding encoder = new UTF8Encoding(true);

        for (int i = 0; i < nCount; ++i)
        {
            DefineStruct.StoryStepData _StoryStepData = new DefineStruct.StoryStepData();
            binaryReader.ReadInt32();
            _StoryStepData.nScenarioIndex = binaryReader.ReadInt32();
            short nIndexLength = binaryReader.ReadInt16();
            _StoryStepData.strImageName = encoder.GetString(binaryReader.ReadBytes(nIndexLength));
            _StoryStepData.nPositionY = binaryReader.ReadInt32();

            m_vStoryStepList.Add(_StoryStepData);

        }
        binaryReader.Close();
    }
}
