/*
 * Keeps the artifact ability values and slot unlocks up to date, provides AES helpers, rotates the
 * fairy tip text, loads the main scene, and saves the player's state as one encrypted blob.
 * SaveDataFile writes every persisted field in a fixed order with a BinaryWriter and passes the
 * bytes to EncryptFile. EncryptFile encrypts them with AESEncrypt128 under strCouponPassword and
 * stores them in PlayerPrefs or, for backups, in a file. DecryptFile reverses this with the same
 * key. The format has no field tags, so any reader must consume values in exactly the order and
 * types written here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

public partial class DataManager : MonoBehaviour
{
    #region Artifact
    /// <summary>
    /// Recomputes the mArtifactAbilityList entry for one artifact type from two sources: its grade
    /// row in mArtifactInfoList (start and per-level increment) and the player's level and open
    /// state in mArtifactDataList.
    /// </summary>
    public void ArtifactAbilityRefresh(DefineEnum.ArtifactType aType, DefineEnum.ArtifactGradeType gType)
    {
        switch(aType)
        {
            // For these types the start value and the level-scaled part stay separate. For
            // example, start 10, increment 2 and level 3 give mAbilityValue 10 and mConditionValue
            // 6.
            case DefineEnum.ArtifactType.NormalMonsterAttackDown:
            case DefineEnum.ArtifactType.NormalMonsterHpDown:
            case DefineEnum.ArtifactType.NormalMonsterMoveSpeedDown:
            case DefineEnum.ArtifactType.BossMonsterAttackDown:
            case DefineEnum.ArtifactType.BossMonsterHpDown:
            case DefineEnum.ArtifactType.BossMonsterMoveSpeedDown:
            case DefineEnum.ArtifactType.GoldGetUp:
            {
                for(int i = 0; i < 5; i++)
                {
                    DefineStruct.ArtifactDataChild tempData = mArtifactDataList[aType].vData[gType];
                    DefineStruct.ArtifactGradeInfo tempInfo = mArtifactInfoList[aType];
                    DefineStruct.ArtifactGrade tempGType = tempInfo.vData[gType];
                    // The update only happens when the grade is opened and its start value is not
                    // -1000. Otherwise the existing ability values are left as they were.
                    if(tempData.mOpenFlag && (int)tempGType.mStartValue != -1000)
                    {
                        mArtifactAbilityList[aType].mAbilityValue = tempGType.mStartValue;
                        mArtifactAbilityList[aType].mConditionValue = tempGType.mAccValue * tempData.mLevel;
                    }
                }
                break;
            }

            // All other types fold the level into a single value, so start 10, increment 2 and
            // level 3 give 16. mConditionValue is not touched on this path.
            default:
            {
                for(int i = 0; i < 5; i++)
                {
                    DefineStruct.ArtifactDataChild tempData = mArtifactDataList[aType].vData[gType];
                    DefineStruct.ArtifactGrade tempGType = mArtifactInfoList[aType].vData[gType];
                    if(tempData.mOpenFlag && (int)tempGType.mStartValue != -1000)
                    {
                        mArtifactAbilityList[aType].mAbilityValue = tempGType.mStartValue + (tempGType.mAccValue * tempData.mLevel);
                    }
                }
                break;
            }
        }

    }

    /// <summary>
    /// Opens each locked slot whose threshold in CommonHeader.ArtifactSlotLockCondition (indexed by
    /// slot position) is at or below mHighRevivalWave. It shows one toast per newly opened slot.
    /// Already-open slots are skipped, so a slot never toasts twice. With thresholds [0, 10, 20]
    /// and a high wave of 15, slots 0 and 1 open.
    /// </summary>
    public void ArtifactSlotOpenInfoRefresh()
    {
        for(int i = 0; i < mArtifactSlotDataList.Count; i++)
        {
            if(!mArtifactSlotDataList[i].mOpenFlag && CommonHeader.ArtifactSlotLockCondition[i] <= mHighRevivalWave)
            {
                mArtifactSlotDataList[i].mOpenFlag = true;
                DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("ArtifactSlotOpenText"));
            }
        }
    }

    /// <summary>
    /// Applies the same unlock rule as ArtifactSlotOpenInfoRefresh but without the toast.
    /// ArtifactSlotLockCondition needs at least as many entries as there are slots.
    /// </summary>
    public void ArtifactSlotInfoCheck()
    {
		for(int i = 0; i < mArtifactSlotDataList.Count; i++)
        {
            if(!mArtifactSlotDataList[i].mOpenFlag && CommonHeader.ArtifactSlotLockCondition[i] <= mHighRevivalWave)
            {
                mArtifactSlotDataList[i].mOpenFlag = true;
            }
        }
    }

    /// <summary>
    /// Requires the BlackGold gamble to be available, plus either enough BlackGold for GambleCount
    /// purchases or a remaining free count. With a cost of 100 and GambleCount 10, the player needs
    /// 1000 BlackGold unless a free count is above zero.
    /// </summary>
    public bool ArtifactBuyPossibleCheck()
    {
        if(GetArtifactGambleisPossible(DefineEnum.ArtifactGambleType.BlackGold))
        {
            if(BlackGold >= CommonHeader.ArtifactBuyBlackgoldCost * GambleCount || ArtifactBuyFreeCount > 0 || ArtifactBestBuyFreeCount > 0)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

	/// <summary>
	/// Derives a 256-bit key and a 128-bit IV from passwordBytes using PBKDF2 with the saltBytes
	/// field and 1000 iterations. Key bytes are taken first and IV bytes next from the same stream,
	/// and AES_Decrypt must repeat exactly that sequence to get matching values.
	/// </summary>
	public byte[] AES_Encrypt(byte[] bytesToBeEncrypted, byte[] passwordBytes)
	{
		byte[] encryptedBytes = null;
		using (MemoryStream ms = new MemoryStream())
		{
			using (RijndaelManaged AES = new RijndaelManaged())
			{
				AES.KeySize = 256;
				AES.BlockSize = 128;
				System.Security.Cryptography.Rfc2898DeriveBytes key = new System.Security.Cryptography.Rfc2898DeriveBytes(passwordBytes, saltBytes, 1000);
				AES.Key = key.GetBytes(AES.KeySize / 8);
				AES.IV = key.GetBytes(AES.BlockSize / 8);
				AES.Mode = CipherMode.CBC;
				using (CryptoStream cs = new CryptoStream(ms, AES.CreateEncryptor(), CryptoStreamMode.Write))
				{
					cs.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
					// Closing the crypto stream writes the final padded block into ms. Calling
					// ToArray before this would drop that last block.
					cs.Close();
				}
				encryptedBytes = ms.ToArray();
			}
		}

		return encryptedBytes;
	}
    /// <summary>
    /// Derives 32 key bytes and then 16 IV bytes with PasswordDeriveBytes. The salt is the ASCII
    /// digits of the key's length, so a 12-character key uses the bytes of "12". The 32-byte key
    /// makes the cipher run with a 256-bit key.
    /// </summary>
    public byte[] AESEncrypt128(byte[] Input, string key)
    {
        System.Security.Cryptography.RijndaelManaged RijndaelCipher = new System.Security.Cryptography.RijndaelManaged();

        byte[] saltBytes = System.Text.Encoding.ASCII.GetBytes(key.Length.ToString());
        System.Security.Cryptography.PasswordDeriveBytes SecretKey = new System.Security.Cryptography.PasswordDeriveBytes(key, saltBytes);
        System.Security.Cryptography.ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

        MemoryStream memoryStream = new MemoryStream();
        CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);
        cryptoStream.Write(Input, 0, Input.Length);
        // FlushFinalBlock adds padding and emits the last block before the buffer is copied.
        // Without it the output would be cut short.
        cryptoStream.FlushFinalBlock();
        byte[] CipherBytes = memoryStream.ToArray();
        memoryStream.Close();
        cryptoStream.Close();
        return CipherBytes;
    }          

    /// <summary>
    /// Must derive the key and IV exactly as AESEncrypt128 does, with the same length-based salt
    /// and the key bytes read before the IV bytes.
    /// </summary>
    public byte[] AESDecrypt128(byte[] Input, string key)
    {
        System.Security.Cryptography.RijndaelManaged RijndaelCipher = new System.Security.Cryptography.RijndaelManaged();

        byte[] saltBytes = System.Text.Encoding.ASCII.GetBytes(key.Length.ToString());
        System.Security.Cryptography.PasswordDeriveBytes SecretKey = new System.Security.Cryptography.PasswordDeriveBytes(key, saltBytes);//transform the specified region of bytes array to resultArray
        System.Security.Cryptography.ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

        System.IO.MemoryStream memoryStream = new MemoryStream(Input);
        System.Security.Cryptography.CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);
        // The plaintext is never longer than the ciphertext, so Input.Length is always enough
        // room. The returned array keeps that full length: only the first DecryptedCount bytes are
        // plaintext and the rest stay zero.
        byte[] PlainBytes = new byte[Input.Length];
        int DecryptedCount = 0, nRead; // .NET may return a block at a time: read to the end
        while ((nRead = cryptoStream.Read(PlainBytes, DecryptedCount, PlainBytes.Length - DecryptedCount)) > 0) DecryptedCount += nRead;
        memoryStream.Close();
        cryptoStream.Close();
        return PlainBytes;
    }       

	/// <summary>
	/// Mirrors AES_Encrypt: the same PBKDF2 key and IV sequence, with ciphertext pushed through a
	/// decrypting write stream into ms.
	/// </summary>
	public byte[] AES_Decrypt(byte[] bytesToBeDecrypted, byte[] passwordBytes)
	{
		byte[] decryptedBytes = null;


        using (MemoryStream ms = new MemoryStream())
		{
            using (RijndaelManaged AES = new RijndaelManaged())
			{
                AES.KeySize = 256;
				AES.BlockSize = 128;

                
                System.Security.Cryptography.Rfc2898DeriveBytes key = new System.Security.Cryptography.Rfc2898DeriveBytes(passwordBytes, saltBytes, 1000);
				AES.Key = key.GetBytes(AES.KeySize / 8);
				AES.IV = key.GetBytes(AES.BlockSize / 8);
				AES.Mode = CipherMode.CBC;

				using (CryptoStream cs = new CryptoStream(ms, AES.CreateDecryptor(), CryptoStreamMode.Write))
				{
					cs.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);
					// Closing the stream processes the last block and removes its padding before
					// ms is read.
					cs.Close();
				}
				decryptedBytes = ms.ToArray();
			}
		}

		return decryptedBytes;
	}
    /// <summary>
    /// Uses the same key that EncryptFile uses, so it reverses both stored forms. The PlayerPrefs
    /// copy must first be decoded from base64.
    /// </summary>
    public byte[] DecryptFile(byte[] bytesToBeDecrypted)
	{
        return AESDecrypt128(bytesToBeDecrypted, strCouponPassword);
    }
	/// <summary>
	/// When BackupFlag is false, the fileEncrypted path is not used at all. The ciphertext goes to
	/// the PlayerPrefs key "SaveData" as base64, because PlayerPrefs holds strings.
	/// </summary>
	public void EncryptFile(string fileEncrypted, byte[] bytesToBeEncrypted, bool BackupFlag = false)
	{
        if(!BackupFlag)
        {
            PlayerPrefs.SetString("SaveData", System.Convert.ToBase64String(AESEncrypt128(bytesToBeEncrypted, strCouponPassword)));
            // Writes PlayerPrefs to disk immediately instead of waiting for Unity to do it at
            // shutdown.
            PlayerPrefs.Save();
        }
        else
        {
            // The backup is raw ciphertext, not base64, and it replaces any existing file at that
            // path.
            File.WriteAllBytes(fileEncrypted, AESEncrypt128(bytesToBeEncrypted, strCouponPassword));
        }
    }
    /// <summary>
    /// Searches linearly for an exact, case-sensitive match of the coupon text. It returns the
    /// first match, or null when no entry matches.
    /// </summary>
    public DefineStruct.couponObject GetLocalCouponData(string couponText)
    {
        for(int i = 0; i < vCouponLocalData.Count; i++)
        {
            if(vCouponLocalData[i].strCouponText.Equals(couponText))
            {
                return vCouponLocalData[i];
            }
        }
        return null;
    }

	/// <summary>
	/// The coroutine is started by its name string, so renaming LoadGameScene without updating this
	/// string would stop the scene load from starting.
	/// </summary>
	public void TouchNextScene()
	{
		Indicator.instance.SetIndicator(true);
		StartCoroutine("LoadGameScene");
	}

	/// <summary>
	/// Yields once per frame until the asynchronous load of "Main" reports it is done. The yielded
	/// value true only marks a one-frame wait.
	/// </summary>
	IEnumerator LoadGameScene()
	{
        AsyncOperation sync = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Main");
		while(!sync.isDone)
		{
			yield return true;
		}
	}
    /// <summary>
    /// Resets the timer slot for this tip type, using the enum's integer value as the index into
    /// FairyTipTime.
    /// </summary>
    public void FairyTipTimeReset(DefineEnum.FairyTipType type)
    {
		FairyTipTime[(int)type] = 0;
    }
	/// <summary>
	/// m_nFairyTipOrderIndex cycles through 0 to 14, wrapping from 14 back to 0. On each call it
	/// advances and returns either the next ordered tip or a random tip from entries 15 to 29,
	/// since Random.Range excludes 30. vFairyTipInfo therefore needs at least 30 entries and
	/// FairyTipTime at least 15.
	/// </summary>
	public string GetFairyTipText()
	{       
		if(m_nFairyTipOrderIndex == 4 || m_nFairyTipOrderIndex == 5)
		{
			// For indices 4 and 5 the timer test is reversed: a timer still below
			// CH.FairyTipChildTime leads to the next ordered tip.
			if(FairyTipTime[m_nFairyTipOrderIndex] < CH.FairyTipChildTime)
			{
				//! 조건이 충족되지 않은경우는 다음인덱스를 보여준다. 
				if(m_nFairyTipOrderIndex >= 14)
					m_nFairyTipOrderIndex = 0;
				else m_nFairyTipOrderIndex++;

				// Only this branch restarts the timer of the tip it is about to show.
				FairyTipTime[m_nFairyTipOrderIndex] = 0;

				//! return 해준다. 
				return HDTextLanguage.TextManager.instance.GetText(vFairyTipInfo[m_nFairyTipOrderIndex].strTextCode);
			}
			else
			{
				// Once the timer has reached the threshold at index 4 or 5, a random tip is shown
				// while the order still advances.
				if(m_nFairyTipOrderIndex >= 14)
					m_nFairyTipOrderIndex = 0;
				else m_nFairyTipOrderIndex++;

				//! 랜덤 인덱스를 가져온다. 
				int nRandomIndex = UnityEngine.Random.Range(15, 30);

				//! return 해준다. 
				return HDTextLanguage.TextManager.instance.GetText(vFairyTipInfo[nRandomIndex].strTextCode);
			}
		}
		else
		{
			// For every other index, a timer at or above the threshold shows the next ordered tip.
			// For example, index 3 with its timer reached moves to 4 and returns tip 4's text.
			if(FairyTipTime[m_nFairyTipOrderIndex] >= CH.FairyTipChildTime)
			{
				if(m_nFairyTipOrderIndex >= 14)
					m_nFairyTipOrderIndex = 0;
				else m_nFairyTipOrderIndex++;

				//! return 해준다. 
				return HDTextLanguage.TextManager.instance.GetText(vFairyTipInfo[m_nFairyTipOrderIndex].strTextCode);
			}
			else
			{
				if(m_nFairyTipOrderIndex >= 14)
					m_nFairyTipOrderIndex = 0;
				else m_nFairyTipOrderIndex++;

				//! 랜덤 인덱스를 가져온다. 
				int nRandomIndex = UnityEngine.Random.Range(15, 30);

				//! return 해준다. 
				return HDTextLanguage.TextManager.instance.GetText(vFairyTipInfo[nRandomIndex].strTextCode);
			}
		}
	}

	/// <summary>
	/// Skips the save if another save is running or loading has not finished. Saving before loading
	/// completes would persist values that were never loaded. NotSaveFlag also suppresses saving.
	/// </summary>
	public void SaveDataFile()
	{
        if (m_bNowSavingFlag || !LoadDataFileCompleteFlag)
            return;
        
        if (NotSaveFlag)
            return;

        m_bNowSavingFlag = true;

		using (MemoryStream stream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
                // The game version is the first value in the stream.
                writer.Write(CH.GameVersion);
                writer.Write(m_bFirstPlayFlag);
				writer.Write(m_nGold);
                writer.Write(m_nMagicStone);
                writer.Write(m_nAccMagicStone);
                writer.Write(m_nBuyAccMagicStone);
                writer.Write(m_nNowWave);
				writer.Write(m_nAccGold);
				writer.Write(m_nDeathAfterLiveCount);
				writer.Write(m_nTouchHealCount);
				writer.Write(m_nDeathCount);
				writer.Write(m_nSkillUseCount);
                writer.Write(m_nCharacterUpgradeCount);
                writer.Write(m_nSkillUpgradeCount);
                writer.Write(m_nMonsterKillCount);
				writer.Write(m_nGetItemCount);
				writer.Write(m_nTreasureBoxGetCount);
				writer.Write(m_nEquipmentUpgradeCount);
				writer.Write(m_nWatchAdCount);
				writer.Write(m_nMonsterKillScore);
				writer.Write(m_nLastPlayWave);
				writer.Write(m_nHeroAttLevel);
				writer.Write(m_nHeroSwordLevel);
				writer.Write(m_nHeroHpLevel);
				writer.Write(m_nHeroDefLevel);
				writer.Write(m_nHeroCriticalLevel);
				writer.Write(m_nHeroRecoveryLevel);
				// TotalPlayTime is truncated toward zero to an int before writing.
				writer.Write((int)TotalPlayTime);
				writer.Write(m_bBGMFlag);
				writer.Write(m_bSoundFlag);
				writer.Write(m_bPushNotificationFlag);
				writer.Write(m_nFreeRevivalCount);

				// The equipment count is fixed at 4. One entry is written for each EquipmentType
				// value from 0 to 3, and each of those keys must exist in m_vEquipStorage.
				int nEquipCount = 4;
				writer.Write(nEquipCount);
				for(int i = 0; i <= 3; i++)
				{
					writer.Write(m_vEquipStorage[(DefineEnum.EquipmentType)i]);
				}
				writer.Write(m_nAchievementCompleteCount);

				// Entries are looked up by casting 0 to Count-1 to the enum. The dictionary keys
				// must therefore be contiguous from 0, or the lookup throws. The rune, conqueror
				// and artifact dictionaries below follow the same rule.
				int nAchievementCount = m_vAchievementData.Count;
                writer.Write(nAchievementCount);
				for (int i = 0; i < nAchievementCount; i++)
				{
					writer.Write(m_vAchievementData[(DefineEnum.AchievementConditionType)i].nIndex);
					writer.Write(m_vAchievementData[(DefineEnum.AchievementConditionType)i].nOrder);
					writer.Write(m_vAchievementData[(DefineEnum.AchievementConditionType)i].nRewardConditionCount);
					writer.Write(m_vAchievementData[(DefineEnum.AchievementConditionType)i].nRewardConditionCountMax);
					writer.Write(m_vAchievementData[(DefineEnum.AchievementConditionType)i].bCompleteFlag);
				}

				int nCount = m_vStoryData.Count;
				writer.Write(nCount);
				for (int i = 0; i < nCount; i++)
				{
					writer.Write(m_vStoryData[i].nIndex);
					writer.Write(m_vStoryData[i].nWantedNowCount);
					writer.Write(m_vStoryData[i].bCompleteFlag);
					writer.Write(m_vStoryData[i].bStoryScenePlayFlag);
				}

				int nMonsterKillDicCount = m_vMonsterDeathCountData.Count;
				writer.Write(nMonsterKillDicCount);
				for (int i = 0; i < nMonsterKillDicCount; i++)
				{
					writer.Write(m_vMonsterDeathCountData[i]);
				}

				int nSkillCount = m_vHeroSkillData.Count;
				writer.Write(nSkillCount);
				for (int i = 0; i < nSkillCount; i++)
				{
					writer.Write(m_vHeroSkillData[i].nSkillLevel);
					writer.Write(m_vHeroSkillData[i].bSkillUnlockStateFlag);
				}

				int nItemCount = m_vHeroItemData.Count;
				writer.Write(nItemCount);
				for (int i = 0; i < nItemCount; i++)
				{
					writer.Write(m_vHeroItemData[i].nItemCount);
				}

				int nStoreBuffCount = m_vStoreBuffData.Length;
				writer.Write(nStoreBuffCount);
				for (int i = 0; i < nStoreBuffCount; i++)
				{
					// Buff time is stored as an int in thousandths, so 12.3456 becomes 12345.
					writer.Write((int)(m_vStoreBuffData[i].fTime * 1000f));
					writer.Write(m_vStoreBuffData[i].bUseFlag);
				}


                writer.Write(vAttackerFairyInfo.Count);
                for(int i = 0; i < vAttackerFairyInfo.Count; i++)
                    writer.Write((int)vAttackerFairyInfo[i].ePurchaseState);    //! 픽시 구매 여부

                writer.Write(vHealerFairyInfo.Count);
                for(int i = 0; i < vHealerFairyInfo.Count; i++)
                    writer.Write((int)vHealerFairyInfo[i].ePurchaseState);  //! 엘프 구매 여부
				//! PlayTimeReward관련 세이브
				int nPlayRewardIndex = m_vPlayRewardData.Count;
				// Finds the first reward that is not complete, or uses Count when all are
				// complete. Flags [T, T, F, T] give 2.
				for (int i = 0; i < m_vPlayRewardData.Count; i++)
				{
					if (m_vPlayRewardData[i].bRewardCompleteFlag == false)
					{
						nPlayRewardIndex = i;
						break;
					}
				}
				writer.Write(nPlayRewardIndex);

				// Writes only the completed prefix, which is exactly nPlayRewardIndex values of
				// true. Completed rewards after the first incomplete one are not recorded.
				for (int i = 0; i < m_vPlayRewardData.Count; i++)
				{
					if (m_vPlayRewardData[i].bRewardCompleteFlag == false)
						break;

					writer.Write(m_vPlayRewardData[i].bRewardCompleteFlag);
				}

				writer.Write((int)PlayRewardTime);
				//! 리뷰 Count
				writer.Write(nReviewPopupActiveCount);
				writer.Write(bReviewPopupCompleteFlag);

				//! 가게 버프 추가 데이터 
				int nStoreBuffAddDataCount = m_vStoreBuffAddData.Length;
				writer.Write(nStoreBuffAddDataCount);
				for (int i = 0; i < nStoreBuffAddDataCount; i++)
				{
					writer.Write(m_vStoreBuffAddData[i]);
					writer.Write(m_vStoreBuffActiveFlag[i]);
				}

                // Exactly 10 skill entries are written with no count in front. vSkillUsedInfo
                // needs at least 10 entries, and a state of 0 stores a wait time of 0.
                int nSkillCountUsedTempVariable			= 10;
				for(int i = 0; i < nSkillCountUsedTempVariable; i++)
				{
                    writer.Write((int)vSkillUsedInfo[i].eNowUsedState);

					if((int)vSkillUsedInfo[i].eNowUsedState == 0)
						writer.Write(0);
					else writer.Write(vSkillUsedInfo[i].nWaitTime);
				}

				// The tutorial flags also have no count in front, so the reader has to know the
				// array length.
				int nTutorialProgressCount = m_bTutorialProgress.Length;
				for(int i = 0; i < nTutorialProgressCount; i++)
				{
					writer.Write(m_bTutorialProgress[i]);
				}

				nCount = vHudleRewardData.Count;
				writer.Write(nCount);
				for(int i = 0; i < nCount; i++)
				{
					writer.Write(vHudleRewardData[i].bCompleteFlag);
				}

				nCount = vPackageProductData.Count;
				writer.Write(nCount);
				for(int i = 0; i < nCount; i++)
				{
					writer.Write(vPackageProductData[i].bPackageBuyFlag);
				}

				nCount = vGPAchievementInfo.Count;
				writer.Write(nCount);
				for(int i = 0; i < nCount; i++)
				{
					writer.Write(vGPAchievementInfo[i].bCompleteFlag);
				}

				// Each DateTime is stored as its Ticks value, a long.
				nCount = AdLimitTimeDate.Length;
				writer.Write(nCount);
				for(int i = 0; i < nCount; i++)
				{
					writer.Write(AdLimitTimeDate[i].Ticks);
				}

                // A constant true is written at this position, and the reader must consume one
                // bool here.
                writer.Write(true);
                nCount = m_vRuneInfoList.Count;
            
                writer.Write(nCount);
                for(int i = 0; i < nCount; i++)
                {
                    writer.Write(m_vRuneInfoList[(DefineEnum.RuneType)i].nRuneLevel);
                    writer.Write(m_vRuneInfoList[(DefineEnum.RuneType)i].nRuneValue);
                }

                // Stores the UTF-8 byte count followed by the bytes. The count is in bytes, not
                // characters, so "é" counts as 2. A null or empty ID writes only the length 0.
                if(!string.IsNullOrEmpty(UniqueID))
                { 
                    writer.Write(System.Text.Encoding.UTF8.GetBytes(UniqueID).Length);
                    writer.Write(System.Text.Encoding.UTF8.GetBytes(UniqueID));
                }
                else
                {
                    writer.Write(0);
                }

                writer.Write(nNowMissionIndex);
                writer.Write(nNowMissionCompleteValue);

                // The NTP time's ticks follow only when this flag is true, so the reader must
                // check the flag before reading the long.
                writer.Write(EvriRen.NTPClient.IsLoaded());
                if(EvriRen.NTPClient.IsLoaded())
                    writer.Write(EvriRen.NTPClient.CurrentTime().Ticks);

                // Each fairy entry is written as its type as an int, then its skill type, then its
                // current level.
                writer.Write(vFairyLevelInfo.Count);

                for(int i = 0; i < vFairyLevelInfo.Count; i++)
                {
                    writer.Write((int)vFairyLevelInfo[i].nFiaryType);
                    writer.Write(vFairyLevelInfo[i].nFiarySkillType);
                    writer.Write(vFairyLevelInfo[i].nFairyNowLevel);
                }

                writer.Write(BossTicket);
                writer.Write((int)CreateTicketTime);
                // Uses the same prefix scheme as the play rewards, stopping at the first stage
                // with a best score of 0. Scores [500, 300, 0, 100] write index 2 followed by two
                // (score, step, clear) triples.
                int nWorldBossStageIndex = vWorldBossStageData.Count;
                for(int i = 0; i < vWorldBossStageData.Count; i++)
                {
                    if(vWorldBossStageData[i].nBestScore == 0)
                    {
                        nWorldBossStageIndex = i;
                        break;
                    }
                }
                writer.Write(nWorldBossStageIndex);

                for(int i = 0; i < vWorldBossStageData.Count; i++)
                {
                    if(vWorldBossStageData[i].nBestScore == 0)
                    {
                        break;
                    }

                    writer.Write(vWorldBossStageData[i].nBestScore);
                    writer.Write(vWorldBossStageData[i].nBestStep);
                    writer.Write(vWorldBossStageData[i].bStageClearFlag);
                }
                
                writer.Write(PurchaseFlag);
                writer.Write(mBestRanking);
                writer.Write(mInfiniteBestRanking);
                writer.Write(mInfiniteBestScore);
                writer.Write(mInfiniteMonsterKillCount);
                writer.Write(ConquerorPoint);
                writer.Write(mRevivalCount);
                writer.Write(mHighRevivalWave);

                writer.Write(m_vConquerorDataList.Count);
                for(int i = 0; i < m_vConquerorDataList.Count; i++)
                {
                    writer.Write(m_vConquerorDataList[(DefineEnum.ConquerorType)i].nConquerorNowLevel);
                    writer.Write(m_vConquerorDataList[(DefineEnum.ConquerorType)i].nConquerorEvolutionLevel);
                    writer.Write(m_vConquerorDataList[(DefineEnum.ConquerorType)i].bConquerorUnlockFlag);
                }

                writer.Write(AccConquerorPoint);
                writer.Write(mConquerorBestRanking);
                writer.Write(NormalStageScore);

                // Writes the artifact count, then a fixed grade count of 5, then Count × 5 triples
                // of level, open flag and use flag. ArtifactGradeType keys 0 to 4 must exist in
                // every vData.
                writer.Write(mArtifactDataList.Count);
                int tempCount = 5;
                writer.Write(tempCount);
                for(int i = 0; i < mArtifactDataList.Count; i++)
                {
                    for (int j = 0; j < tempCount; j++)
                    {
                        writer.Write(mArtifactDataList[(DefineEnum.ArtifactType)i].vData[(DefineEnum.ArtifactGradeType)j].mLevel);
                        writer.Write(mArtifactDataList[(DefineEnum.ArtifactType)i].vData[(DefineEnum.ArtifactGradeType)j].mOpenFlag); 
                        writer.Write(mArtifactDataList[(DefineEnum.ArtifactType)i].vData[(DefineEnum.ArtifactGradeType)j].mUseFlag);
                    }
                }

                // Each slot is written as its artifact type as an int, its grade as an int, and
                // its open flag.
                writer.Write(mArtifactSlotDataList.Count);
                for(int i = 0; i < mArtifactSlotDataList.Count; i++)
                {
                    writer.Write((int)mArtifactSlotDataList[i].eType);
                    writer.Write((int)mArtifactSlotDataList[i].mGrade);
                    writer.Write(mArtifactSlotDataList[i].mOpenFlag); 
                }
                writer.Write(BlackGold);
                writer.Write(ArtifactBuyFreeCount);
                writer.Write(ArtifactBestBuyFreeCount);
                writer.Write(GambleCount);
                writer.Write((int)ArtifactSaleTime);
                writer.Write(ArtifactSaleFlag);
                writer.Write(PrebookFlag);
                writer.Write(TotalPlayLongTime);

				byte[] bytesToEncrypt = new byte[(int)stream.Length];
				bytesToEncrypt = stream.ToArray();
				// The primary save goes to PlayerPrefs. The path passed here is not used because
				// BackupFlag defaults to false.
				EncryptFile(Application.persistentDataPath + "/SaveData.Data", bytesToEncrypt);
                // After a backup the counter is reset to 0 and then incremented to 1. Five more
                // saves bring it to 6, so after the first backup every sixth save writes one.
                if (SaveBackupDataCount > 5)
                {
                    EncryptFile(Application.persistentDataPath + "/SuperSaveData.Back", bytesToEncrypt, true);
                    SaveBackupDataCount = 0;
                }
                SaveBackupDataCount++;
            }
		}

        // Clears the guard that makes overlapping calls return early.
        m_bNowSavingFlag = false;
    }
}
