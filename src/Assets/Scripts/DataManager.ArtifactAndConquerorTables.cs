/*
 * Loads several binary table assets from Unity Resources into DataManager's collections: artifact
 * grades, conqueror descriptions and upgrade levels, equipment image offsets, and world boss
 * monsters. Each reader wraps the asset bytes in a BinaryReader and first reads an Int32 record
 * count. It then decodes fields in a fixed order: Int32 values, some multiplied by 0.001 to get
 * floats, and strings stored as an Int16 byte length followed by that many UTF-8 bytes. The read
 * order in each method must match the asset layout exactly, because one misread shifts every later
 * field. Several readers also seed a matching runtime-state entry with zeroed defaults for each
 * static record.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Text;

public partial class DataManager : MonoBehaviour
{
	public void ReadArtifactInfoData()
	{
		TextAsset asset1 = (TextAsset)Resources.Load("Data/Artifact");

		BinaryReader br = new BinaryReader(new MemoryStream(asset1.bytes));
		// The count is read to move past the header, but the loop below reads a fixed 32
		// artifacts.
		int cvCount = br.ReadInt32();

		UTF8Encoding encod = new UTF8Encoding(true);

		for (int i = 0; i < 32; ++i)
		{
			DefineStruct.ArtifactGradeInfo pInfo = new DefineStruct.ArtifactGradeInfo();
			pInfo.vData = new Dictionary<DefineEnum.ArtifactGradeType, DefineStruct.ArtifactGrade>();

			DefineEnum.ArtifactType eType = (DefineEnum.ArtifactType)br.ReadInt32();

			short nLen = br.ReadInt16();
			pInfo.strArtifactName = encod.GetString(br.ReadBytes(nLen));

			nLen = br.ReadInt16();
			pInfo.strArtifactComment = encod.GetString(br.ReadBytes(nLen));

			nLen = br.ReadInt16();
			pInfo.strArtifactPlusComment = encod.GetString(br.ReadBytes(nLen));

			nLen = br.ReadInt16();
			pInfo.strArtifactSpriteName = encod.GetString(br.ReadBytes(nLen));

			for (int j = 0; j < 5; ++j)
			{
				DefineStruct.ArtifactGrade pGrade = new DefineStruct.ArtifactGrade();

				// Stored as thousandths, so a raw 1500 becomes 1.5f; each grade takes three
				// Int32s, and the five grades follow the four strings.
				pGrade.mStartValue = br.ReadInt32() * 0.001f;
				pGrade.mAccValue = br.ReadInt32() * 0.001f;
				pGrade.mMaxLevel = br.ReadInt32();
				// Every grade of an artifact shares the artifact-level sprite name.
				pGrade.mSpriteName = pInfo.strArtifactSpriteName;
				pInfo.vData.Add((DefineEnum.ArtifactGradeType)j, pGrade);
			}

			// Keys come from the loop position i, so artifact records must be stored in
			// ArtifactType order.
			mArtifactInfoList.Add((DefineEnum.ArtifactType)i, pInfo);

			// Runtime state for every grade starts at level 0 with the use and open flags cleared.
			DefineStruct.ArtifactData pData = new DefineStruct.ArtifactData();
			pData.vData = new Dictionary<DefineEnum.ArtifactGradeType, DefineStruct.ArtifactDataChild>();

			for (int j = 0; j < 5; ++j)
			{
				DefineStruct.ArtifactDataChild pChild = new DefineStruct.ArtifactDataChild();
				pChild.mAbilityValue = 0;
				pChild.mLevel = 0;
				pChild.mUseFlag = false;
				pChild.mOpenFlag = false;
				pData.vData.Add((DefineEnum.ArtifactGradeType)j, pChild);
			}
			mArtifactDataList.Add((DefineEnum.ArtifactType)i, pData);
		}

		br.Close();

		// Grade is the outer loop, running from 4 down to 0, so all higher-grade entries are
		// listed before lower ones. Each value packs artifact j and grade i as j * 5 + i: artifact
		// 3 at grade 2 gives 17. The key is the running count 0, 1, 2 and so on.
		for (int i = 5 - 1; i >= 0; --i)
		{
			for (int j = 0; j < 32; ++j)
			{
				// The start value is truncated to int, and any grade whose start value comes out
				// as -1000 is left out of the storage list.
				if ((int)mArtifactInfoList[(DefineEnum.ArtifactType)j].vData[(DefineEnum.ArtifactGradeType)i].mStartValue != -1000)
				{
					mArtifactStorageList.Add(mArtifactStorageList.Count, j * 5 + i);
				}
	 		}
		}
	}

	public void ReadConquerorInfoData()
	{
		TextAsset asset1 = (TextAsset)Resources.Load("Data/Conqueror_Des");

		BinaryReader br = new BinaryReader(new MemoryStream(asset1.bytes));
		int cvCount = br.ReadInt32();

		UTF8Encoding encod = new UTF8Encoding(true);

		// Each record is given ConquerorType i by position, so list index i in
		// m_vConquerorInfoList lines up with the data dictionary key.
		for (int i = 0; i < cvCount; ++i)
		{
			// A leading Int32 per record is read only to skip it.
			br.ReadInt32();

			DefineStruct.ConquerorInfo pInfo = new DefineStruct.ConquerorInfo();	
			short nLen = br.ReadInt16();
			pInfo.strConquerorName = encod.GetString(br.ReadBytes(nLen));

			nLen = br.ReadInt16();
			pInfo.strConquerorText = encod.GetString(br.ReadBytes(nLen));

			nLen = br.ReadInt16();
			pInfo.strConquerorAbilityText = encod.GetString(br.ReadBytes(nLen));

			pInfo.nConquerorUnlockIndex = br.ReadInt32();
			pInfo.nConquerorUnlockLevel = br.ReadInt32();
			pInfo.nConquerorUnlockPoint = br.ReadInt32();

			pInfo.nEvolutionPossibleLevel = new int[4];
			pInfo.nEvolutionCost = new int[4];

			// Evolution level and cost are stored as interleaved pairs: level0, cost0, level1,
			// cost1 and so on.
			for (int j = 0; j < 4; ++j)
			{
				pInfo.nEvolutionPossibleLevel[j] = br.ReadInt32();
				pInfo.nEvolutionCost[j] = br.ReadInt32();
			}

			DefineStruct.ConquerorData pData = new DefineStruct.ConquerorData();
			pData.eConquerorType = (DefineEnum.ConquerorType)i;
			pData.bConquerorUnlockFlag = false;
			pData.nConquerorAbility = 0.0f;
			pData.nConquerorCoolTime = 0.0f;
			pData.nConquerorNowLevel = 0;
			pData.nConquerorEvolutionLevel = 0;

			m_vConquerorDataList.Add(pData.eConquerorType, pData);
			m_vConquerorInfoList.Add(pInfo);
		}

		br.Close();
	}

	public void ReadConquerorUpgradeData()
	{
		TextAsset asset1 = (TextAsset)Resources.Load("Data/Conqueror_Upgrade");

		BinaryReader br = new BinaryReader(new MemoryStream(asset1.bytes));
		int cvCount = br.ReadInt32();

        UTF8Encoding encod = new UTF8Encoding(true);

		// Records arrive grouped by conqueror type. Child collects levels until the type changes,
		// and then the finished group is stored under the previous type.
		int nType = 0;
		DefineStruct.ConquerorUpgradeChild Child = new DefineStruct.ConquerorUpgradeChild();
		Child.vData = new Dictionary<int, DefineStruct.ConquerorUpgradeInfo>();

		for (int i = 0; i < cvCount; ++i)
		{
			br.ReadInt32();

			int nCheckType = br.ReadInt32();
			// nType starts at 0, so if the first record's type is not 0, an empty group is stored
			// for type 0. Each type's records must form one contiguous run, or the same type key
			// would be added again.
			if(nCheckType != nType)
			{
				m_vConquerorUpgradeList.Add((DefineEnum.ConquerorType)nType, Child);

				Child = new DefineStruct.ConquerorUpgradeChild();
				Child.vData = new Dictionary<int, DefineStruct.ConquerorUpgradeInfo>();
				nType = nCheckType;
			}

			DefineStruct.ConquerorUpgradeInfo pInfo = new DefineStruct.ConquerorUpgradeInfo();	
			pInfo.nConquerorLevel = br.ReadInt32();
			pInfo.nNeedConquerorPoint = br.ReadInt32();
			// Ability is scaled by 0.001, while cool time is kept as the raw integer.
			pInfo.nConquerorAbility = br.ReadInt32() * 0.001f;
			pInfo.nConquerorCoolTime = br.ReadInt32();

			// Levels are keyed per type, so a repeated level within one type makes this Add throw.
			Child.vData.Add(pInfo.nConquerorLevel, pInfo);

			// Nothing follows the final record to trigger a type change, so its group is flushed
			// here. With types 0, 0, 1: the type-0 group of two levels is stored at i = 2, and the
			// type-1 group of one level is stored here. With a zero count, nothing is stored.
			if(i == cvCount-1)
			{
				m_vConquerorUpgradeList.Add((DefineEnum.ConquerorType)nType, Child);
			}
		}

		br.Close();
	}

	public void ReadEquipmentOffetData()
	{
		TextAsset asset1 = (TextAsset)Resources.Load("Data/Equipment_offset");

		BinaryReader br = new BinaryReader(new MemoryStream(asset1.bytes));
		int cvCount = br.ReadInt32();

		UTF8Encoding encod = new UTF8Encoding(true);

		for (int i = 0; i < cvCount; ++i)
		{
			DefineStruct.EquipmentOffsetData pInfo = new DefineStruct.EquipmentOffsetData();

			// Two Int32s are skipped in each record: this one and the one after the type.
			br.ReadInt32();

			int type;
			type = br.ReadInt32();
			pInfo.nType = (DefineEnum.EquipmentType)type;

			br.ReadInt32();
			short nLen = br.ReadInt16();
			pInfo.strEquipIamgeName = encod.GetString(br.ReadBytes(nLen));

			// X, Y and size are all thousandths, so a raw 250 becomes 0.25f.
			pInfo.Offset = new Vector2(br.ReadInt32() * 0.001f, br.ReadInt32() * 0.001f);
			pInfo.fSize = br.ReadInt32() * 0.001f;

			// Each record goes to one list per equipment type; a type value outside these four
			// cases is read but not stored.
			switch(type)
			{
				case (int)DefineEnum.EquipmentType.Weapon :
					{
						vEquipOffsetWeaponData.Add(pInfo);
					}break;
					
				case (int)DefineEnum.EquipmentType.Armor :
					{
						vEquipOffsetArmorData.Add(pInfo);
					}break;
					
				case (int)DefineEnum.EquipmentType.Helmet :
					{
						vEquipOffsetHelmetData.Add(pInfo);
					}break;

				case (int)DefineEnum.EquipmentType.Head :
					{
						vEquipOffsetHeadData.Add(pInfo);
					}break;
			}
		}

		br.Close();
	}

	public delegate void AchievementTitleDelegate();
	public delegate void SkillButtonDelegate();
	public delegate void WaveButtonDelegate();
	public delegate void SuperAttackSkillDelegate();
	public delegate void SpecialMissionDelegate();

	public void ReadBossMonsterData()
	{
		TextAsset asset1 = (TextAsset)Resources.Load("Data/WorldBossMonster");

		BinaryReader br = new BinaryReader(new MemoryStream(asset1.bytes));
		int cvCount = br.ReadInt32();

		UTF8Encoding encod = new UTF8Encoding(true);

		for (int i = 0; i < cvCount; ++i)
		{
			DefineStruct.WorldBossMonsterInfo pInfo = new DefineStruct.WorldBossMonsterInfo();

			// Every record has the same fixed layout: the numeric stats, then seven
			// length-prefixed strings, then the revision factors, ticket value, Min/Max reward
			// pairs and three six-entry step arrays.
			pInfo.nIndex = br.ReadInt32();
			pInfo.eType = (DefineEnum.MonsterType)br.ReadInt32();
			pInfo.nAtt = br.ReadInt32();
			pInfo.fAttSpeed = br.ReadInt32() * 0.001f;
			pInfo.fCoolTime = br.ReadInt32() * 0.001f;
			pInfo.nHp = br.ReadInt32();
			pInfo.nDef = br.ReadInt32();
			pInfo.nCtp = br.ReadInt32();
			pInfo.nCt = br.ReadInt32();
			pInfo.nDex = br.ReadInt32();
			pInfo.nMove = br.ReadInt32() * 0.001f;
			pInfo.nMoveAniSpeed = br.ReadInt32() * 0.001f;
			pInfo.nDropItemIndex = br.ReadInt32();
			pInfo.nDropItemCount = br.ReadInt32();
			pInfo.nDropItemPercent = br.ReadInt32();
			pInfo.nGoldMin = br.ReadInt32();
			pInfo.nGoldMax = br.ReadInt32();
			pInfo.nShowMin = br.ReadInt32();
			pInfo.nShowMax = br.ReadInt32();
			
			pInfo.fMonsterScale = br.ReadInt32() * 0.001f;
			
			short nLen = br.ReadInt16();
			pInfo.strMonsterName = encod.GetString(br.ReadBytes(nLen));     

			nLen = br.ReadInt16();
			pInfo.strPrefabName = encod.GetString(br.ReadBytes(nLen));     

			nLen = br.ReadInt16();
			pInfo.strPrefabSkinName = encod.GetString(br.ReadBytes(nLen));     
			
			nLen = br.ReadInt16();
			pInfo.strMissilePrefabName = encod.GetString(br.ReadBytes(nLen));     

			nLen = br.ReadInt16();
			pInfo.strComment = encod.GetString(br.ReadBytes(nLen));

			nLen = br.ReadInt16();
			pInfo.strMonsterMent = encod.GetString(br.ReadBytes(nLen));     

			nLen = br.ReadInt16();
			pInfo.strHeroMent = encod.GetString(br.ReadBytes(nLen));     

			pInfo.AttRevisionValue = br.ReadInt32() * 0.001f;
			pInfo.HpRevisionValue = br.ReadInt32() * 0.001f; 
			pInfo.GoldRevisionValue = br.ReadInt32() * 0.001f;    

			pInfo.nNeedTicketValue = br.ReadInt32();

			pInfo.WeaponMaterial.Min = br.ReadInt32();
			pInfo.WeaponMaterial.Max = br.ReadInt32();

			pInfo.ArmorMaterial.Min = br.ReadInt32();
			pInfo.ArmorMaterial.Max = br.ReadInt32();

			pInfo.ShieldMaterial.Min = br.ReadInt32();
			pInfo.ShieldMaterial.Max = br.ReadInt32();

			pInfo.HelmetMaterial.Min = br.ReadInt32();
			pInfo.HelmetMaterial.Max = br.ReadInt32();

			pInfo.SRune.Min = br.ReadInt32();
			pInfo.SRune.Max = br.ReadInt32();

			pInfo.CRune.Min = br.ReadInt32();
			pInfo.CRune.Max = br.ReadInt32();
	        
			pInfo.ERune.Min = br.ReadInt32();
			pInfo.ERune.Max = br.ReadInt32();

			pInfo.ARune.Min = br.ReadInt32();
			pInfo.ARune.Max = br.ReadInt32();

			pInfo.HRune.Min = br.ReadInt32();
			pInfo.HRune.Max = br.ReadInt32();

			pInfo.Gold.Min = br.ReadInt32();
			pInfo.Gold.Max = br.ReadInt32();

			pInfo.MagicStone.Min = br.ReadInt32();
			pInfo.MagicStone.Max = br.ReadInt32();

			// The three step arrays each read six Int32s in sequence, with no length prefix.
			pInfo.CrayzyStep = new int[6];

			for (int j = 0; j < 6; ++j)
			{
				pInfo.CrayzyStep[j] = br.ReadInt32();
			}

			pInfo.RewardStep = new int[6];

			for (int j = 0; j < 6; ++j)
			{
				pInfo.RewardStep[j] = br.ReadInt32();
			}
			
			pInfo.TimeStep = new int[6];

			for (int j = 0; j < 6; ++j)
			{
				pInfo.TimeStep[j] = br.ReadInt32();
			}

			vWorldBossMonsterInfo.Add(pInfo);

			DefineStruct.WorldBossStageData pData = new DefineStruct.WorldBossStageData();
			pData.nBestScore = 0;
			pData.bStageClearFlag = false;

			// Stage state is keyed by loop position i, not by the nIndex read from the file. Key i
			// matches the position of the info record just added to vWorldBossMonsterInfo.
			vWorldBossStageData.Add(i, pData);
		}

		br.Close();
	}
}
