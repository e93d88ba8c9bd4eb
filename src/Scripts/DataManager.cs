/*
 * Builds the game's lookup tables in DataManager's collections at load time. Package offers come
 * from hard-coded entries grouped by package number, and every other table is read from a binary
 * TextAsset under Resources/Data. Each binary table is an Int32 row count followed by rows read
 * field by field, with strings stored as an Int16 byte length followed by that many UTF-8 bytes.
 * The read order must match the file layout exactly: one extra or missing read shifts every later
 * field. ReadPackageData looks up titles through TextManager, which ReadTextData fills, so the
 * text table has to be loaded first.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class DataManager : MonoBehaviour
{
	public void ReadPackageData()
	{
		// One PackageProductInfo instance is created and then overwritten before each Add.
		// Packages 0 to 3 list the same seven product types and differ only in amounts, for
		// example MagicStone 10, 20, 80 and 160.
		DefineStruct.PackageProductInfo package;
		
		//package 1
		package = new DefineStruct.PackageProductInfo();
		package.nPackageIndex = 0;
		package.eProductType = DefineEnum.PackageProductType.MagicStone;
		package.eProductValue = 10;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 0;
		package.eProductType = DefineEnum.PackageProductType.GoldBuff;
		package.eProductValue = 600;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 0;
		package.eProductType = DefineEnum.PackageProductType.EquipWeapon;
		package.eProductValue = 2;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 0;
		package.eProductType = DefineEnum.PackageProductType.EquipArmor;
		package.eProductValue = 2;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 0;
		package.eProductType = DefineEnum.PackageProductType.EquipShield;
		package.eProductValue = 2;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 0;
		package.eProductType = DefineEnum.PackageProductType.EquipHelmet;
		package.eProductValue = 2;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 0;
		package.eProductType = DefineEnum.PackageProductType.CharacterLevelUp;
		package.eProductValue = 2;
		vPackageProductInfo.Add(package);
		
		//package 2
		package.nPackageIndex = 1;
		package.eProductType = DefineEnum.PackageProductType.MagicStone;
		package.eProductValue = 20;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 1;
		package.eProductType = DefineEnum.PackageProductType.GoldBuff;
		package.eProductValue = 1200;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 1;
		package.eProductType = DefineEnum.PackageProductType.EquipWeapon;
		package.eProductValue = 4;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 1;
		package.eProductType = DefineEnum.PackageProductType.EquipArmor;
		package.eProductValue = 4;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 1;
		package.eProductType = DefineEnum.PackageProductType.EquipShield;
		package.eProductValue = 4;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 1;
		package.eProductType = DefineEnum.PackageProductType.EquipHelmet;
		package.eProductValue = 4;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 1;
		package.eProductType = DefineEnum.PackageProductType.CharacterLevelUp;
		package.eProductValue = 4;
		vPackageProductInfo.Add(package);
		
		//package 3
		package.nPackageIndex = 2;
		package.eProductType = DefineEnum.PackageProductType.MagicStone;
		package.eProductValue = 80;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 2;
		package.eProductType = DefineEnum.PackageProductType.GoldBuff;
		package.eProductValue = 4800;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 2;
		package.eProductType = DefineEnum.PackageProductType.EquipWeapon;
		package.eProductValue = 16;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 2;
		package.eProductType = DefineEnum.PackageProductType.EquipArmor;
		package.eProductValue = 16;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 2;
		package.eProductType = DefineEnum.PackageProductType.EquipShield;
		package.eProductValue = 16;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 2;
		package.eProductType = DefineEnum.PackageProductType.EquipHelmet;
		package.eProductValue = 16;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 2;
		package.eProductType = DefineEnum.PackageProductType.CharacterLevelUp;
		package.eProductValue = 16;
		vPackageProductInfo.Add(package);
		
		//package 4
		package.nPackageIndex = 3;
		package.eProductType = DefineEnum.PackageProductType.MagicStone;
		package.eProductValue = 160;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 3;
		package.eProductType = DefineEnum.PackageProductType.GoldBuff;
		package.eProductValue = 9600;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 3;
		package.eProductType = DefineEnum.PackageProductType.EquipWeapon;
		package.eProductValue = 32;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 3;
		package.eProductType = DefineEnum.PackageProductType.EquipArmor;
		package.eProductValue = 32;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 3;
		package.eProductType = DefineEnum.PackageProductType.EquipShield;
		package.eProductValue = 32;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 3;
		package.eProductType = DefineEnum.PackageProductType.EquipHelmet;
		package.eProductValue = 32;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 3;
		package.eProductType = DefineEnum.PackageProductType.CharacterLevelUp;
		package.eProductValue = 32;
		vPackageProductInfo.Add(package);

		//package 5
		package.nPackageIndex = 4;
		package.eProductType = DefineEnum.PackageProductType.MagicStone;
		package.eProductValue = 100;
		// Packages 4 to 7 each hold three entries with other product types, and no two packages
		// share an nPackageIndex.
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 4;
		package.eProductType = DefineEnum.PackageProductType.AttackFairy;
		package.eProductValue = 1;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 4;
		package.eProductType = DefineEnum.PackageProductType.HealFairy;
		package.eProductValue = 1;
		vPackageProductInfo.Add(package);

		//package 6
		package.nPackageIndex = 5;
		package.eProductType = DefineEnum.PackageProductType.AutoFairyAttackBuff;
		package.eProductValue = 3 * 60 * 60; //3시간
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 5;
		package.eProductType = DefineEnum.PackageProductType.AutoFairyHealBuff;
		package.eProductValue = 3 * 60 * 60; //3시간
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 5;
		package.eProductType = DefineEnum.PackageProductType.MagicStone;
		package.eProductValue = 50;
		vPackageProductInfo.Add(package);

		//package 7
		package.nPackageIndex = 6;
		package.eProductType = DefineEnum.PackageProductType.AttackFairy;
		package.eProductValue = 5;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 6;
		package.eProductType = DefineEnum.PackageProductType.HealFairy;
		package.eProductValue = 5;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 6;
		package.eProductType = DefineEnum.PackageProductType.MagicStone;
		package.eProductValue = 150;
		vPackageProductInfo.Add(package);

		//package 8
		package.nPackageIndex = 7;
		package.eProductType = DefineEnum.PackageProductType.Gold;
		package.eProductValue = 4000000;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 7;
		package.eProductType = DefineEnum.PackageProductType.GameSpeed;
		package.eProductValue = 1800;
		vPackageProductInfo.Add(package);
		package.nPackageIndex = 7;
		package.eProductType = DefineEnum.PackageProductType.GoldBuff;
		package.eProductValue = 1800;
		vPackageProductInfo.Add(package);

		// Splits the flat vPackageProductInfo list into one PackageProductData per run of
		// consecutive entries with the same nPackageIndex. The entries above are added in index
		// order 0 to 7, so this produces eight groups in that order. If an index appeared again
		// after a different one, it would start a second group rather than join the first.
		int nDataIndex = 0;
		List<DefineStruct.PackageProductInfo> tempList = new List<DefineStruct.PackageProductInfo>();
		for (int i = 0; i < vPackageProductInfo.Count; i++)
		{
			// The first entry opens the first group and sets the index that later entries are
			// compared against.
			if (i == 0)
			{
				tempList.Add(vPackageProductInfo[i]);
				nDataIndex = vPackageProductInfo[i].nPackageIndex;
			}
			else
			{
				// Same index as the open group, so the entry is appended and the group stays open.
				if (vPackageProductInfo[i].nPackageIndex == nDataIndex)
				{
					tempList.Add(vPackageProductInfo[i]);
					nDataIndex = vPackageProductInfo[i].nPackageIndex;
				}
				else
				{
					// The index changed, so the open group is closed. Its entries are copied into
					// a fresh list before tempList is cleared and reused for the new group.
					DefineStruct.PackageProductData packageData = new DefineStruct.PackageProductData();
					packageData.nPackageIndex = nDataIndex;
					packageData.bPackageBuyFlag = false;
					packageData.PackageProductInfo = new List<DefineStruct.PackageProductInfo>();
					for (int t = 0; t < tempList.Count; t++)
						packageData.PackageProductInfo.Add(tempList[t]);
					
					vPackageProductData.Add(packageData);
					tempList.Clear();
					// The entry that caused the change becomes the first member of the next group.
					tempList.Add(vPackageProductInfo[i]);
					nDataIndex = vPackageProductInfo[i].nPackageIndex;
				}
			}
		}
		// The loop only closes a group when it sees the next index, so the last group (package 7,
		// three entries) is added here. This is skipped when vPackageProductInfo is empty.
		if (tempList.Count != 0)
		{
			DefineStruct.PackageProductData packageData = new DefineStruct.PackageProductData();
			packageData.nPackageIndex = nDataIndex;
			packageData.bPackageBuyFlag = false;
			packageData.PackageProductInfo = new List<DefineStruct.PackageProductInfo>();
			// The last group keeps tempList itself as its list rather than a copy, and tempList is
			// not touched again afterward.
			packageData.PackageProductInfo = tempList;
			vPackageProductData.Add(packageData);
		}

		//패키지 타이틀
		vPackageProductData[0].strPackageTitle = HDTextLanguage.TextManager.instance.GetText("Popup_PackageTitle1");
		// The title assignments use fixed positions 0 to 7 in vPackageProductData, so they need
		// eight groups to exist. These lists are appended to and never cleared here, so the
		// assignments only match the groups built in this call when the lists start out empty.
		vPackageProductData[1].strPackageTitle = HDTextLanguage.TextManager.instance.GetText("Popup_PackageTitle2");
		vPackageProductData[2].strPackageTitle = HDTextLanguage.TextManager.instance.GetText("Popup_PackageTitle3");
		vPackageProductData[3].strPackageTitle = HDTextLanguage.TextManager.instance.GetText("Popup_PackageTitle4");
		vPackageProductData[4].strPackageTitle = HDTextLanguage.TextManager.instance.GetText("Popup_PackageTitle5");
		vPackageProductData[5].strPackageTitle = HDTextLanguage.TextManager.instance.GetText("Popup_PackageTitle6");
		// Package 6 reuses the title text of Popup_PackageTitle6 with "2" appended, so packages 5
		// and 6 share a base title.
		vPackageProductData[6].strPackageTitle = HDTextLanguage.TextManager.instance.GetText("Popup_PackageTitle6") + "2";
		vPackageProductData[7].strPackageTitle = HDTextLanguage.TextManager.instance.GetText("Popup_PackageTitle7");
		
		//패키지 설명
		vPackageProductData[0].strPackageLittleTitle = string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PackageLittleTitle1"), 1);
		// Packages 0 to 3 share one format string and get the numbers 1 to 4 as its first
		// argument. Packages 4 to 7 use plain text without formatting.
		vPackageProductData[1].strPackageLittleTitle = string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PackageLittleTitle1"), 2);
		vPackageProductData[2].strPackageLittleTitle = string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PackageLittleTitle1"), 3);
		vPackageProductData[3].strPackageLittleTitle = string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PackageLittleTitle1"), 4);
		vPackageProductData[4].strPackageLittleTitle = HDTextLanguage.TextManager.instance.GetText("Popup_PackageLittleTitle2");
		vPackageProductData[5].strPackageLittleTitle = HDTextLanguage.TextManager.instance.GetText("Popup_PackageLittleTitle3");
		vPackageProductData[6].strPackageLittleTitle = HDTextLanguage.TextManager.instance.GetText("Popup_PackageLittleTitle3");
		vPackageProductData[7].strPackageLittleTitle = HDTextLanguage.TextManager.instance.GetText("Popup_PackageTitle7");

	}

	public void ReadGPAchievementData()
	{
		// Resources.Load returns null when the asset is missing, and the asset.bytes access on the
		// next line then throws.
		TextAsset asset = (TextAsset)Resources.Load("Data/Google_Achievement");
		// BinaryReader reads integers little-endian, so the file must have been written with that
		// byte order.
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		// Row count at the start of the file. A count larger than the rows actually present makes
		// a later read throw EndOfStreamException.
		int nCount = br.ReadInt32();
		// The true argument only affects the preamble produced when encoding. GetString decodes
		// the bytes exactly as stored.
		UTF8Encoding u8 = new UTF8Encoding(true);
		
		for(i=0;i<nCount;i++) 
		{
			DefineStruct.GPAchievementInfo data = new DefineStruct.GPAchievementInfo();
	
			data.nIndex = br.ReadInt32();
			data.eType = (DefineEnum.AchievementType)br.ReadInt32();

			// String fields are an Int16 byte count followed by that many UTF-8 bytes. A negative
			// length makes ReadBytes throw.
			short nLenght = br.ReadInt16();
			// The Android and iOS achievement codes are stored side by side in each row, in this
			// order.
			data.strCode = u8.GetString(br.ReadBytes(nLenght));
			nLenght = br.ReadInt16();
			data.striOSCode = u8.GetString(br.ReadBytes(nLenght));

			data.nRewardCondition = br.ReadInt32();

			// Completion is not stored in the file. Every achievement starts uncompleted when
			// loaded.
			data.bCompleteFlag = false;
			vGPAchievementInfo.Add(data);
		}
		br.Close();
	}
	
	public void ReadFairyLevelData()
	{
		TextAsset asset = (TextAsset)Resources.Load("Data/Fairy_Upgrade");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		int nCount = br.ReadInt32();
		UTF8Encoding u8 = new UTF8Encoding(true);
		// The starting values here are never compared, because the i == 0 test below forces the
		// first row to open a group.
		DefineEnum.FairyType eFiaryType = DefineEnum.FairyType.Attaker; 
		int nFiarySkillType = 0;
		
		for(i=0;i<nCount;i++) 
		{
			DefineStruct.FairyLevelData data;
			data = new DefineStruct.FairyLevelData();
			
			data.nIndex = br.ReadInt32();
			
			data.nFairyType = (DefineEnum.FairyType)br.ReadInt32();
			
			data.nFairySkillType = br.ReadInt32();

			data.nFairyLevel = br.ReadInt32();

			data.nFairyPrice = br.ReadInt32();
			
			data.nFairyAbility = br.ReadInt32();
			
			// Every level row is kept in vFairyLevelData. vFairyLevelInfo gets one entry per fairy
			// type and skill type pair.
			vFairyLevelData.Add(data);

			// A new FairyLevelInfo is added whenever the type or skill type differs from the
			// previous row. This relies on the file grouping each pair's rows together. For
			// example, rows (Attaker,0), (Attaker,0), (Attaker,1) give two entries, but
			// (Attaker,0), (Attaker,1), (Attaker,0) give three.
			if(i == 0 || eFiaryType != data.nFairyType || nFiarySkillType != data.nFairySkillType)
			{
				eFiaryType = data.nFairyType;
				nFiarySkillType = data.nFairySkillType;

				DefineStruct.FairyLevelInfo tempData;
				tempData = new DefineStruct.FairyLevelInfo();
				tempData.nFiaryType = eFiaryType;
				tempData.nFiarySkillType = nFiarySkillType;
				// The current level is not in the file and always starts at 0.
				tempData.nFairyNowLevel = 0;
				vFairyLevelInfo.Add(tempData);
			}
		}
		br.Close();
	}
    public void ReadAchievementData()
    {
        TextAsset asset = (TextAsset)Resources.Load("Data/Achievement");
        BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
        int i;
        int nCount = br.ReadInt32();
        UTF8Encoding u8 = new UTF8Encoding(true);

        for (i = 0; i < nCount; i++)
        {
            // Each row begins with an Int32 that is read only to advance the stream.
            int dummy = br.ReadInt32();
            DefineStruct.AchievementInfo achievementInfo = new DefineStruct.AchievementInfo();
			achievementInfo.nIndex = br.ReadInt32();
			achievementInfo.eRewardType = (DefineEnum.AchievementRewardType)br.ReadInt32();
            achievementInfo.eType = (DefineEnum.AchievementType)br.ReadInt32();
            achievementInfo.nOrder = br.ReadInt32();
            achievementInfo.nRewardCount = br.ReadInt32();

			short nLenght = br.ReadInt16();
			achievementInfo.strName = u8.GetString(br.ReadBytes(nLenght));
            nLenght = br.ReadInt16();
            achievementInfo.strText = u8.GetString(br.ReadBytes(nLenght));
            // For nIndex 11 only, the stored maximum is scaled by 10000, so a stored value of 5
            // becomes 50000.
            if (achievementInfo.nIndex == 11)
            {
                achievementInfo.nRewardConditionCountMax = br.ReadInt32() *10000;
            }
            else
            {
                achievementInfo.nRewardConditionCountMax = br.ReadInt32();
            }
		
            vAchievementInfo.Add(achievementInfo);

            // m_vAchievementData only gets a row when that row's nIndex equals the dictionary's
            // current count. This keeps the first row for each index, provided indices start at 0
            // and rise without gaps. Rows 0,0,1,1,2 add keys 0, 1 and 2. With rows 0,1,3, key 3
            // and every later key are never added, because the count stays at 2.
            if (m_vAchievementData.Count == achievementInfo.nIndex)
            {
                // A separate copy is stored, with a progress counter of 0 and the maximum taken
                // from the row just read, including the scaling for index 11.
                DefineStruct.AchievementInfo tempData = new DefineStruct.AchievementInfo();
                tempData.nIndex = achievementInfo.nIndex;
                tempData.eRewardType = achievementInfo.eRewardType;
                tempData.eType = achievementInfo.eType;
                tempData.nOrder = achievementInfo.nOrder;
                tempData.nRewardCount = achievementInfo.nRewardCount;
                tempData.strName = achievementInfo.strName;
                tempData.strText = achievementInfo.strText;
                tempData.nRewardConditionCount = 0;
                tempData.nRewardConditionCountMax = achievementInfo.nRewardConditionCountMax;
                // The integer nIndex is cast to AchievementConditionType and used as the key.
                m_vAchievementData.Add((DefineEnum.AchievementConditionType)tempData.nIndex, tempData);
            }
        }
        br.Close();
    }
	
	public void ReadAchievementTitleData()
	{
		TextAsset asset = (TextAsset)Resources.Load("Data/Title");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		int nCount = br.ReadInt32();
		UTF8Encoding u8 = new UTF8Encoding(true);
		
		for(i=0;i<nCount;i++) 
		{
			DefineStruct.AchievementTitleInfo data;
			data = new DefineStruct.AchievementTitleInfo();
			
			data.nIndex = br.ReadInt32();

			data.nNeedAchievementCount = br.ReadInt32();
			
			short nLenght = br.ReadInt16();
			// The title text is the last field of each row, after the required achievement count.
			data.strText = u8.GetString(br.ReadBytes(nLenght));
		
			vAchievementTitleInfo.Add(data);
		}
		br.Close();
	}
	
	public void ReadStoryData()
	{
		TextAsset asset = (TextAsset)Resources.Load("Data/Map_Change");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		int nCount = br.ReadInt32();
		UTF8Encoding u8 = new UTF8Encoding(true);
		
		for(i=0;i<nCount;i++) 
		{
			DefineStruct.StoryInfo data = new DefineStruct.StoryInfo();
			
			data.nIndex = br.ReadInt32();
			
			// Every story row carries exactly five wanted indices followed by one max count,
			// whatever the max count is.
			data.nWantedIndex = new int[5];
			data.nWantedIndex[0] = br.ReadInt32();
			data.nWantedIndex[1] = br.ReadInt32();
			data.nWantedIndex[2] = br.ReadInt32();
			data.nWantedIndex[3] = br.ReadInt32();
			data.nWantedIndex[4] = br.ReadInt32();
			
			data.nWantedMaxCount = br.ReadInt32();
			
			data.nBonusGold = br.ReadInt32();
			
			data.nScenarioIndex = br.ReadInt32();
			
			// The completion flag is not in the file and starts false. It is set between the
			// fixed-size fields and the four string fields without reading anything.
			data.bCompleteFlag = false;
			
			short nLenght = br.ReadInt16();
			data.strTitleText = u8.GetString(br.ReadBytes(nLenght));//외침들
			
			nLenght = br.ReadInt16();
			data.strText = u8.GetString(br.ReadBytes(nLenght));//시나리오 내용
			
			nLenght = br.ReadInt16();
			data.strQuestText = u8.GetString(br.ReadBytes(nLenght));//퀘스트 내용
			
			nLenght = br.ReadInt16();
			data.strProgression = u8.GetString(br.ReadBytes(nLenght));//퀘스트 진행상황 텍스트

			// The portrait number follows the four strings, so it can only be reached after all
			// four length-prefixed reads.
			data.nPortrait = br.ReadInt32();
			
			vStoryInfo.Add(data);
		}
		br.Close();
	}
	
	public void ReadSkillData()
	{
		TextAsset asset = (TextAsset)Resources.Load("Data/Skill_Des");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		int nCount = br.ReadInt32();
		UTF8Encoding u8 = new UTF8Encoding(true);
		
		for(i=0;i<nCount;i++) 
		{
			DefineStruct.HeroSkillInfo data;
			data = new DefineStruct.HeroSkillInfo();
			
			data.nSkillIndex = br.ReadInt32();
			
			short nLenght = br.ReadInt16();
			data.strSkillName = u8.GetString(br.ReadBytes(nLenght));
			
			nLenght = br.ReadInt16();
			data.strSkillText = u8.GetString(br.ReadBytes(nLenght));
			
			nLenght = br.ReadInt16();
			data.strSkillNextText = u8.GetString(br.ReadBytes(nLenght));
			
			// The skill type is stored between the third and fourth string fields.
			data.nSkillType = br.ReadInt32();
			
			nLenght = br.ReadInt16();
			data.strSkillUnlockText = u8.GetString(br.ReadBytes(nLenght));
			
			data.nSkillUnlockType = br.ReadInt32();

			data.nSkillUnlockCondition = br.ReadInt32();

			vHeroSkillInfo.Add(data);

			// For each skill row, a HeroSkillData holding only the skill index is also added.
			// m_vHeroSkillData therefore follows the same order as vHeroSkillInfo.
			DefineStruct.HeroSkillData sData = new DefineStruct.HeroSkillData();
			sData.nIndex = data.nSkillIndex;
			m_vHeroSkillData.Add(sData);
		}
		br.Close();
	}
	
	public void ReadSkillUpgradeData()
	{
		TextAsset asset = (TextAsset)Resources.Load("Data/Skill_Upgrade");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		int nCount = br.ReadInt32();
		
		for(i=0;i<nCount;i++) 
		{
			DefineStruct.HeroSkillUpgradeInfo data;
			data = new DefineStruct.HeroSkillUpgradeInfo();
			
			data.nIndex = br.ReadInt32();
			data.nSkillIndex = br.ReadInt32();
			data.nSkillLevel = br.ReadInt32();
			data.nSkillUpCost = br.ReadInt32();
            // Ability is stored as an integer in thousandths: 1500 becomes 1.5f.
            data.nSkillAbility = (float)br.ReadInt32() * 0.001f;
            data.nSkillCoolTime = br.ReadInt32();

			// Each row overwrites the entry for its skill, so the last row read for a skill wins.
			// With rows at levels 1 to 10 in ascending order, the stored maximum is 10. An
			// out-of-order last row would leave a lower value.
			SkillUpgradeMax[data.nSkillIndex] = data.nSkillLevel;

			vHeroSkillUpgradeInfo.Add(data);
		}
		br.Close();
	}
	
	public void ReadDropItemData()
	{
		TextAsset asset = (TextAsset)Resources.Load("Data/Item");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		int nCount = br.ReadInt32();
		UTF8Encoding u8 = new UTF8Encoding(true);
		
		for(i=0;i<nCount;i++) 
		{
			DefineStruct.DropItemInfo data = new DefineStruct.DropItemInfo();
			
			data.nIndex = br.ReadInt32();
			
			short nLenght = br.ReadInt16();
			data.strItemName = u8.GetString(br.ReadBytes(nLenght));
			
			nLenght = br.ReadInt16();
			data.strItemText = u8.GetString(br.ReadBytes(nLenght));
			
			vDropItemInfo.Add(data);
			// Each item row is added to both vDropItemInfo and m_vHeroItemData.
			m_vHeroItemData.Add(data);
		}
		br.Close();
	}
	
	public void ReadStoreCash()
	{
		TextAsset asset = (TextAsset)Resources.Load("Data/Store_Cash");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		int nCount = br.ReadInt32();
		
		for(i=0;i<nCount;i++) 
		{
			DefineStruct.StoreCashInfo data;
			data = new DefineStruct.StoreCashInfo();
			
			data.nIndex = br.ReadInt32();
			data.nCashBase = br.ReadInt32();
			data.nRewardMagicStone = br.ReadInt32();
			data.nBonusMagicStone = br.ReadInt32();
            // The iOS and US Android prices are stored in thousandths (990 becomes 0.99f).
            // nPriceToAndroid is kept as the raw integer.
            data.fPriceToiOS = (float) br.ReadInt32() * 0.001f;
			data.nPriceToAndroid = br.ReadInt32();
            data.fPriceToAndroidUS = (float)br.ReadInt32() * 0.001f;
		
			vStoreCashInfo.Add(data);
		}
		br.Close();
	}
	
	public void ReadStoreBuff()
	{
		TextAsset asset = (TextAsset)Resources.Load("Data/Store_Buff");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		int nCount = br.ReadInt32();
		UTF8Encoding u8 = new UTF8Encoding(true);
		
		for(i=0;i<nCount;i++) 
		{
			DefineStruct.StoreBuffInfo data;
			data = new DefineStruct.StoreBuffInfo();
			
			data.nIndex = br.ReadInt32();
			data.nType = (DefineEnum.BuffBuyType)br.ReadInt32();
			data.nPrice = br.ReadInt32();
			data.nTime = br.ReadInt32();
			
			short nLenght = br.ReadInt16();
			data.strBuffName = u8.GetString(br.ReadBytes(nLenght));
			nLenght = br.ReadInt16();
			data.strBuffText = u8.GetString(br.ReadBytes(nLenght));
			
			vStoreBuffInfo.Add(data);
		}
		br.Close();
	}
	
	public void ReadFairyData()
	{
		TextAsset asset = (TextAsset)Resources.Load("Data/Fairy");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		int nCount = br.ReadInt32();
		UTF8Encoding u8 = new UTF8Encoding(true);
		
		for(i=0;i<nCount;i++) 
		{
			DefineStruct.FairyInfo data = new DefineStruct.FairyInfo();
	
			data.nIndex = br.ReadInt32();
			data.nFairyType = (DefineEnum.FairyType)br.ReadInt32();
			data.nFairyIndex = br.ReadInt32();
			data.nFairySkillType = br.ReadInt32();
			
			short nLenght = br.ReadInt16();
			data.strName = u8.GetString(br.ReadBytes(nLenght));
			nLenght = br.ReadInt16();
			data.strSkillComment = u8.GetString(br.ReadBytes(nLenght));
			
			data.nFairyPrice = br.ReadInt32();

			// The fairy with nFairyIndex 0 in each row is marked as in use. Every other fairy
			// keeps its default purchase state.
			if(data.nFairyIndex == 0)
			{
				data.ePurchaseState = DefineEnum.FairyState.Use;
			}

			// Attaker rows go to the attacker list. Any other FairyType value, not only the healer
			// one, goes to the healer list.
			if(data.nFairyType == DefineEnum.FairyType.Attaker)
			{
				vAttackerFairyInfo.Add(data);
			}
			else
			{
				vHealerFairyInfo.Add(data);
			}
		}
		br.Close();
	}
	
	public void ReadPlayRewardData()
	{
		TextAsset asset = (TextAsset)Resources.Load("Data/PlayReward");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		int nCount = br.ReadInt32();
		
		for(i=0;i<nCount;i++) 
		{
			DefineStruct.PlayRewardData data = new DefineStruct.PlayRewardData();
			
			data.nIndex = br.ReadInt32();
			data.nPlayTime = br.ReadInt32();
			data.eRewardType = (DefineEnum.PlayRewardType)br.ReadInt32();
			data.nRewardCount = br.ReadInt32();
			
			// Play rewards are kept in file order, with the stored nIndex copied as is.
			m_vPlayRewardData.Add(data);
		}
		br.Close();
	}
	
	
	#region TEXT Data
	public void ReadTextData()
	{
		// Called before any text is added, so this load starts from the state Reset leaves behind.
		HDTextLanguage.TextManager.instance.Reset();
		TextAsset asset = (TextAsset)Resources.Load("Data/Text");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int nCount = br.ReadInt32();
		UTF8Encoding u8 = new UTF8Encoding(true);
		
		for(int i=0;i<nCount;i++) 
		{
			// A leading Int32 per row is skipped. The string key that follows is what entries are
			// looked up by.
			int dummy = br.ReadInt32();

			short nLenght = br.ReadInt16();
			string strKey = u8.GetString(br.ReadBytes(nLenght));

			nLenght = br.ReadInt16();
			string strTextKR = u8.GetString(br.ReadBytes(nLenght));
			// Each row has eight translations in a fixed order: KR, US, ES, JP, FR, CN, TW, RU.
			// All eight are read even if one is empty, which keeps the stream aligned.
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.KR, strKey, strTextKR);
			
			nLenght = br.ReadInt16();
			string strTextUS = u8.GetString(br.ReadBytes(nLenght));
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.US, strKey, strTextUS);

			nLenght = br.ReadInt16();
			string strTextES = u8.GetString(br.ReadBytes(nLenght));
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.ES, strKey, strTextES);
			
			nLenght = br.ReadInt16();
			string strTextJP = u8.GetString(br.ReadBytes(nLenght));
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.JP, strKey, strTextJP);

			nLenght = br.ReadInt16();
			string strTextFR = u8.GetString(br.ReadBytes(nLenght));
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.FR, strKey, strTextFR);

			nLenght = br.ReadInt16();
			string strTextCN = u8.GetString(br.ReadBytes(nLenght));
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.CN, strKey, strTextCN);

			nLenght = br.ReadInt16();
			string strTextTW = u8.GetString(br.ReadBytes(nLenght));
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.TW, strKey, strTextTW);

			nLenght = br.ReadInt16();
			string strTextRU = u8.GetString(br.ReadBytes(nLenght));
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.RU, strKey, strTextRU);
		}

		br.Close();

		// LoadText runs only after every row has been added. GetText calls, such as those in
		// ReadPackageData, depend on this whole load having finished.
		HDTextLanguage.TextManager.instance.LoadText();
	}
	#endregion
	
	
	public void ReadRuneData()
	{
		TextAsset asset = (TextAsset)Resources.Load("Data/Rune");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		int nCount = br.ReadInt32();
		UTF8Encoding u8 = new UTF8Encoding(true);
		
		for(i=0;i<nCount;i++) 
		{
			// The first field is skipped. The rune kind and level together identify the row.
			int dummy = br.ReadInt32();
			int nKind = br.ReadInt32();
			// Levels are stored starting at 1 and used starting at 0, so a file level of 1 becomes
			// key 0.
			int nLevel = br.ReadInt32()-1;

			DefineStruct.RuneData data = new DefineStruct.RuneData();
			
			data.nCost = br.ReadInt32();
			// Rune ability is stored in thousandths: 250 becomes 0.25f.
			data.fAbillity = (float)br.ReadInt32() * 0.001f;

			// Each rune kind has its own collection, keyed by the zero-based level.
			switch((DefineEnum.RuneType)nKind)
			{
			case DefineEnum.RuneType.Speed: m_vRuneSpeedDataList.Add(nLevel, data); break;
			case DefineEnum.RuneType.Critical: m_vRuneCriticalDataList.Add(nLevel, data); break;
			case DefineEnum.RuneType.Escape: m_vRuneEscapeDataList.Add(nLevel, data); break;
			case DefineEnum.RuneType.Attack: m_vRuneAttackDataList.Add(nLevel, data); break;
			case DefineEnum.RuneType.Heal: m_vRuneHealDataList.Add(nLevel, data); break;
			// Rows with an unknown kind are dropped. Their fields have already been read, so the
			// next row still starts at the right offset.
			default: break;
			}
		}
		br.Close();
	}

	public void ReadSpecialMissionData()
	{
		TextAsset asset = (TextAsset)Resources.Load("Data/SpecialMission");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		int nCount = br.ReadInt32();
		UTF8Encoding u8 = new UTF8Encoding(true);

		for (i = 0; i < nCount; i++)
		{
			// The stored first field is discarded. Missions are keyed below by their position in
			// the file.
			int dummy = br.ReadInt32();
			DefineStruct.SpecialMissionInfo data;
			data = new DefineStruct.SpecialMissionInfo();

			data.eMissionType = (DefineEnum.SpecialMissionType)br.ReadInt32();
			data.nMissionCompleteValue = br.ReadInt32();
			data.eMissionRewardType = (DefineEnum.SpecialMissionRewardType)br.ReadInt32();
			data.nMissionRewardValue = br.ReadInt32();
			// Key i is the row's position (0, 1, 2 and so on), so mission order in the file
			// decides each mission's key.
			m_vSpecialMissionList.Add(i, data);
		}
		br.Close();
	}

	public void ReadStorePackageData()
	{
		TextAsset asset = (TextAsset)Resources.Load("Data/Store_Package");
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
		int i;
		int nCount = br.ReadInt32();
		UTF8Encoding u8 = new UTF8Encoding(true);
		
		for(i=0;i<nCount;i++) 
		{
			// The stored index is read only to advance the stream. vStorePackageList keeps file
			// order.
			int index = br.ReadInt32();
			DefineStruct.StorePackageInfo data;
			data = new DefineStruct.StorePackageInfo();
			
			data.eType = (DefineEnum.StorePackageType)br.ReadInt32();
			
			short nLenght = br.ReadInt16();
			data.Name = u8.GetString(br.ReadBytes(nLenght));
			
			nLenght = br.ReadInt16();
			data.Comment = u8.GetString(br.ReadBytes(nLenght));
			
			// Only the type, name and comment are kept for each store package.
			vStorePackageList.Add( data );
		}
		br.Close();
	}
}
