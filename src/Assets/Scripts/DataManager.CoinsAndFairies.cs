/*
 * Spawns reward pickups and handles several pieces of game state kept on the shared DataManager
 * partial class: pooled world coins, black gold and conqueror coins, UI coin bursts, boss tickets,
 * fairy equipping and levelling, pausing, and play-reward progress. World coins come from pool
 * getters, get placed under CoinParent, and collide only with the ground slot they were dropped
 * on. UI coins are spread over frames by coroutines that split an amount into a few coins plus a
 * remainder coin. Fairy methods change FairyInfo and level tables, rebuild abilities through
 * FairyAbilityInitialize, and save the data file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HDSound;
using DefineEnum;
using DefineStruct;
using Spine.Unity;

public partial class DataManager : MonoBehaviour
{
	/// <summary>
	/// Linear search of the per-slot offset table by image name; the first match wins. An unhandled
	/// type or an unknown name falls through to a zero offset.
	/// </summary>
	public Vector2 GetEquipmentOffset(DefineEnum.EquipmentType eType,string EquipmentName)
	{
		switch(eType)
		{
		case DefineEnum.EquipmentType.Weapon:
			for (int i = 0; i < vEquipOffsetWeaponData.Count; ++i)
			{
				if (vEquipOffsetWeaponData[i].strEquipIamgeName.Equals(EquipmentName))
				{
					return vEquipOffsetWeaponData[i].Offset;
				}
			}
			break;
		case DefineEnum.EquipmentType.Armor:
			for (int i = 0; i < vEquipOffsetArmorData.Count; ++i)
			{
				if (vEquipOffsetArmorData[i].strEquipIamgeName.Equals(EquipmentName))
				{
					return vEquipOffsetArmorData[i].Offset;
				}
			}
			break;
		case DefineEnum.EquipmentType.Shield:
			for (int i = 0; i < vEquipOffsetWeaponData.Count; ++i)
			{
				if (vEquipOffsetWeaponData[i].strEquipIamgeName.Equals(EquipmentName))
				{
					return vEquipOffsetWeaponData[i].Offset;
				}
			}
			break;
		case DefineEnum.EquipmentType.Helmet:
			for (int i = 0; i < vEquipOffsetHelmetData.Count; ++i)
			{
				if (vEquipOffsetHelmetData[i].strEquipIamgeName.Equals(EquipmentName))
				{
					return vEquipOffsetHelmetData[i].Offset;
				}
			}
			break;
		case DefineEnum.EquipmentType.Head:
			for (int i = 0; i < vEquipOffsetHeadData.Count; ++i)
			{
				if (vEquipOffsetHeadData[i].strEquipIamgeName.Equals(EquipmentName))
				{
					return vEquipOffsetHeadData[i].Offset;
				}
			}
			break;
		}

		return new Vector2(0,0);
	}

	public void BossCreateCoin(Vector3 StartPosition , int Gold, int GroundIndex)
	{
		StartCoroutine(BossCreateCoinCo(StartPosition,Gold,GroundIndex));
	}
	/// <summary>
	/// Each frame adds Time.fixedDeltaTime to a timer, and every time the timer passes 0.05 it
	/// drops one burst. The loop stops after the burst where count reaches 21.
	/// </summary>
	IEnumerator BossCreateCoinCo(Vector3 StartPosition , int Gold, int GroundIndex)
	{
		float CreateDelayTime = 0.0f;
		int count =0;
		while(true)
		{
			CreateDelayTime += Time.fixedDeltaTime;
			if(CreateDelayTime > 0.05f)
			{
				int GoldCreateCount = 0;
				SoundManager.instance.PlaySound(eSound.gold_small,false,0.2f);
				// Coins per burst: for Gold 30, 30/50 is 0, so CeilToInt(0.6) gives 1 coin. For
				// Gold 200, 4 > 2, so 2 coins of 100 each. Gold 0 gives 0 coins, and only the
				// sound plays.
				GoldCreateCount = ((int)(Gold / 50) > 2 ? 2 : Mathf.CeilToInt(Gold / 50f));

				for(int j = 0 ; j < GoldCreateCount; ++j)
				{
					GameObject CoinObjects = null;
					CoinObjects = GetNowCoin();
					CoinObjects.SetActive(true);

					CoinObject CoinTemp = CoinObjects.GetComponent<CoinObject>();
					CoinTemp.Init(DefineEnum.CoinGetType.None,true) ;
					CoinTemp.m_fGold = Gold / (float)GoldCreateCount;
					CoinObjects.transform.parent = CoinParent;
					CoinObjects.transform.localScale = new Vector3(0.18f,0.18f);
					CoinObjects.transform.localPosition = new Vector3(StartPosition.x,StartPosition.y,0.0f);
					// GroundIndex is 1-based. Ground collider i is ignored unless i+1 equals
					// GroundIndex. This path also turns collision with the matching ground back on
					// explicitly.
					for(int i = 0; i < GM.GroundCollider2D.Length; ++i)
					{
						if(i+1 != GroundIndex)
						{
							Physics2D.IgnoreCollision(CoinObjects.GetComponent<Collider2D>(), GM.GroundCollider2D[i], true);
						}
						else
						{
							Physics2D.IgnoreCollision(CoinObjects.GetComponent<Collider2D>(), GM.GroundCollider2D[i], false);
						}
					}
				}

				count++;
				CreateDelayTime = 0.0f;
			}
			if(count > 20)
				break;
			yield return null;
		}
	}

	/// <summary>
	/// The same split as the boss burst, but spawned in a single frame. isBonusFlag selects the
	/// bonus pool and the smaller sound.
	/// </summary>
	public void CreateCoin(Vector3 StartPosition , int Gold , int GroundIndex , bool isBonusFlag=false)
	{
		if(!isBonusFlag)
		{
			SoundManager.instance.PlaySound(eSound.gold_big,false,0.2f);
		}
		else
		{
			SoundManager.instance.PlaySound(eSound.gold_small,false,0.2f);
		}
		int GoldCreateCount = 0;

		GoldCreateCount = ((int)(Gold / 50) > 2 ? 2 : Mathf.CeilToInt(Gold / 50f));

		for(int j = 0 ; j < GoldCreateCount; ++j)
		{
			GameObject CoinObjects = null;
			if(isBonusFlag)
			{
				CoinObjects = GetNowBonusCoin();
			}
			else
			{
				CoinObjects = GetNowCoin();
			}
			CoinObjects.SetActive(true);
			CoinObject CoinTemp = CoinObjects.GetComponent<CoinObject>();
			CoinTemp.Init(DefineEnum.CoinGetType.None,false) ;
			CoinTemp.m_fGold = Gold / (float)GoldCreateCount;
			CoinObjects.transform.parent = CoinParent;
			CoinObjects.transform.localScale = new Vector3(0.18f,0.18f);
			CoinObjects.transform.localPosition = new Vector3(StartPosition.x,StartPosition.y,0.0f);
			for(int i = 0; i < GM.GroundCollider2D.Length; ++i)
			{
				// Only the non-matching grounds are set to ignore, so the coin lands on ground
				// GroundIndex-1.
				if(i+1 != GroundIndex)
				{
					Physics2D.IgnoreCollision(CoinObjects.GetComponent<Collider2D>(), GM.GroundCollider2D[i]);
				}
			}
		}
	}

	public void CreateBlackGold(Vector3 StartPosition , int Gold , int GroundIndex)
	{
		// Black gold is worth a tenth of Gold, rounded up, before splitting. For example, 95
		// becomes 10, and 10/50 is 0, so CeilToInt(0.2) gives one coin worth 10.
		Gold = Mathf.CeilToInt(Gold/10f);
		int GoldCreateCount = 0;
		SoundManager.instance.PlaySound(eSound.gold_big,false,0.2f);
		GoldCreateCount = ((int)(Gold / 50) > 2 ? 2 : Mathf.CeilToInt(Gold / 50f));

		for(int j = 0 ; j < GoldCreateCount; ++j)
		{
			BlackGoldObject CoinObjects = null;
			CoinObjects = GetNowBlackGold();
			CoinObjects.gameObject.SetActive(true);
			CoinObjects.Init(DefineEnum.CoinGetType.None,false) ;
			CoinObjects.m_fGold = Gold / (float)GoldCreateCount;
			CoinObjects.gameObject.transform.parent = CoinParent;
			CoinObjects.gameObject.transform.localScale = new Vector3(0.18f,0.18f);
			CoinObjects.gameObject.transform.localPosition = new Vector3(StartPosition.x,StartPosition.y,0.0f);
			for(int i = 0; i < GM.GroundCollider2D.Length; ++i)
			{
				if(i+1 != GroundIndex)
				{
					Physics2D.IgnoreCollision(CoinObjects.GetComponent<Collider2D>(), GM.GroundCollider2D[i]);
				}
			}
		}
	}

	public void CreateConqueror(Vector3 StartPosition , int GroundIndex)
	{
		// One coin per started block of 100 waves. Waves 1–100 give 1 coin; wave 250 gives 249/100
		// + 1 = 3. Each coin is worth one point.
		int GoldCreateCount = (m_nNowWave-1)/100 + 1;
		Debug.Log("conquerorCoin : " + GoldCreateCount);
		for(int j = 0 ; j < GoldCreateCount; ++j)
		{
			ConquerorObject CoinObjects = null;
			CoinObjects = GetNowConquerorCoin();
			CoinObjects.gameObject.SetActive(true);
			CoinObjects.Init(false) ;
			CoinObjects.ConquerorPoint = 1;
			CoinObjects.gameObject.transform.parent = CoinParent;
			CoinObjects.gameObject.transform.localScale = new Vector3(0.3f,0.3f);
			CoinObjects.gameObject.transform.localPosition = new Vector3(StartPosition.x,StartPosition.y,0.0f);
			for(int i = 0; i < GM.GroundCollider2D.Length; ++i)
			{
				if(i+1 != GroundIndex)
				{
					Physics2D.IgnoreCollision(CoinObjects.GetComponent<Collider2D>(), GM.GroundCollider2D[i]);
				}
			}
		}
	}
	public void CoinAllDelete()
	{
		for(int i = 0; i < vCoinStorage.Count; ++i)
		{
			vCoinStorage[i].gameObject.SetActive(false);
			vBonusCoinStorage[i].gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// After the delay, every pooled coin that is still active is collected at once.
	/// </summary>
	public void CoinFastGetAll(float time = 2.0f)
	{
		StartCoroutine(CoinFastGetAllCo(time));
	}
	IEnumerator CoinFastGetAllCo(float time)
	{
		yield return new WaitForSeconds(time);

		for(int i = 0; i < vCoinStorage.Count; ++i)
		{
			if(vCoinStorage[i].gameObject.activeSelf)
			{
				vCoinStorage[i].GetComponent<CoinObject>().FastGetCoin();
			}
			if(vBonusCoinStorage[i].gameObject.activeSelf)
			{
				vBonusCoinStorage[i].GetComponent<CoinObject>().FastGetCoin();
			}
		}
	}

	/// <summary>
	/// Destroys the item, rune and ticket objects and then clears the lists, so the lists hold no
	/// destroyed entries.
	/// </summary>
	public void ItemAllDelete()
	{
		for(int i = 0; i < m_vItemObjectList.Count; ++i)
		{
			Destroy(m_vItemObjectList[i].gameObject);
		}
		for(int i = 0; i < m_vRuneObjectList.Count; ++i)
		{
			Destroy(m_vRuneObjectList[i].gameObject);
		}
		for(int i = 0; i < m_vTicketObjectList.Count; ++i)
		{
			Destroy(m_vTicketObjectList[i].gameObject);
		}

		m_vItemObjectList.Clear();
		m_vRuneObjectList.Clear();
		m_vTicketObjectList.Clear();
	}
	public void ItemFastGetAll(float time = 2.0f)
	{
		StartCoroutine(ItemFastGetAllCo(time));
	}
	/// <summary>
	/// Waits for the delay (scaled time) and then calls FastGetItem on every item, rune and ticket
	/// still listed.
	/// </summary>
	IEnumerator ItemFastGetAllCo(float time)
	{
		yield return new WaitForSeconds(time);

		for(int i = 0; i < m_vItemObjectList.Count; ++i)
		{
			m_vItemObjectList[i].FastGetItem();
		}
		for(int i = 0; i < m_vRuneObjectList.Count; ++i)
		{
			m_vRuneObjectList[i].FastGetItem();
		}
		for(int i = 0; i < m_vTicketObjectList.Count; ++i)
		{
			m_vTicketObjectList[i].FastGetItem();
		}
	}

	/// <summary>
	/// Tickets needed are twice the nNeedTicketValue of the boss entry at
	/// Ceil(mHighRevivalWave/100) - 1. For wave 250: Ceil(2.5) = 3, so CheckWave is 4, the index is
	/// 2, and a value of 5 means 10 tickets are needed.
	/// </summary>
	public void AddTicket(int count, bool coupon = false)
	{
		int CheckWave = Mathf.CeilToInt(mHighRevivalWave/100f) + 1;
		int needTicketCount = vWorldBossMonsterInfo[CheckWave - 2].nNeedTicketValue * 2;
		// Coupon tickets are always added, even past the needed count. The label turns red once
		// the count reaches the needed count.
		if(coupon)
		{
			BossTicket = BossTicket + count;
			GM.BossBubblePopObject.SetActive(BossTicket >= 10);
			if(BossTicket >= needTicketCount)
			{
				GM.BossStageTicketLabel.text = "[FF0000]x" + BossTicket + "[-]";
			}
			else
			{
				GM.BossStageTicketLabel.text = "[FFFFFF]x" + BossTicket + "[-]";
			}
		}
		else
		{
			// Without a coupon, an add that would go past the needed count leaves BossTicket
			// unchanged and only turns the label red. Reaching the count exactly adds the tickets
			// and turns it red, and a lower total adds them and stays white.
			if(BossTicket + count > needTicketCount)
			{
				GM.BossStageTicketLabel.text = "[FF0000]x" + BossTicket + "[-]";
			}
			else if(BossTicket + count == needTicketCount)
			{
				BossTicket = BossTicket + count;
				GM.BossStageTicketLabel.text = "[FF0000]x" + BossTicket + "[-]";
			}
			else
			{
				BossTicket = BossTicket + count;
				GM.BossStageTicketLabel.text = "[FFFFFF]x" + BossTicket + "[-]";
			}
			// The bubble shows whenever 10 or more tickets are held, whatever the needed count is.
			GM.BossBubblePopObject.SetActive(BossTicket >= 10);
		}

	}

	/// <summary>
	/// Subtracts with no lower bound and always redraws the label in white.
	/// </summary>
	public void UseTicket(int count)
	{
		BossTicket = BossTicket - count;
		GM.BossStageTicketLabel.text = "[FFFFFF]x" + BossTicket + "[-]";

		int CheckWave = Mathf.CeilToInt(mHighRevivalWave/100f) + 1;
		int needTicketCount = vWorldBossMonsterInfo[CheckWave - 2].nNeedTicketValue * 2;
		GM.BossBubblePopObject.SetActive(BossTicket >= 10);
	}

	/// <summary>
	/// Magic stones reuse the gold coin path with a shorter 0.08 s gap between coins.
	/// </summary>
	public void AchievementCreateCoin(int Gold , GameObject parentObject)
	{
		StartCoroutine(TimeGapCreateCoin(0.1f,Gold, parentObject,false,CoinGetType.Achievement));
	}

	public void AchievementCreateMagicStone(int stone , GameObject parentObject)
	{
		StartCoroutine(TimeGapCreateCoin(0.08f,stone, parentObject,false,CoinGetType.Achievement));
	}

	public void CreateCoin(int Gold, GameObject parentObject,DefineEnum.CoinGetType type)
	{
		StartCoroutine(TimeGapCreateCoin(0.08f ,Gold,parentObject,false,type));
	}
	
	public void PlayRewardCrateCoin(int Gold, GameObject parentObject,DefineEnum.CoinGetType type)
	{
		StartCoroutine(PlayRewardTimeGapCreateCoin(0.08f ,Gold,parentObject,false,type));
	}

	/// <summary>
	/// Sets timeScale to 1 so the scaled WaitForSeconds calls advance. It always ends with
	/// timeScale 0, whatever the scale was on entry. m_bPlayRewardWaitingFlag is true for the whole
	/// run, including the final second.
	/// </summary>
	IEnumerator PlayRewardTimeGapCreateCoin(float time, int gold, GameObject parentObject, bool magicstone = false,CoinGetType type= CoinGetType.Achievement )
	{
		m_bPlayRewardWaitingFlag = true;
		Time.timeScale = 1;
		int GoldCreateCount = 0;
		int Backup = gold;
		// Up to 10 gold gives one coin per unit. Up to 999 gives 5 coins, up to 10000 gives 7, and
		// anything above gives 10.
		if(gold <= 10)
		{
			GoldCreateCount = gold;
		}
		else if(gold > 10 && gold <= 999)
		{
			GoldCreateCount = 5;
		}
		else if(gold >= 1000 &&  gold <= 10000)
		{
			GoldCreateCount = 7;
		}
		else
		{
			GoldCreateCount = 10;
		}

		for(int i = 0 ; i < GoldCreateCount; ++i)
		{
			GameObject CoinObjects = GetNGUICoin();
			CoinObjects.SetActive(true);
			NGUICoinObject CoinTemp = CoinObjects.GetComponent<NGUICoinObject>();
			// The coin is zeroed under parentObject and then reparented. Setting transform.parent
			// keeps the world position, so the coin starts at parentObject but lives under
			// NGUICoinParent.
			CoinObjects.transform.parent = parentObject.transform;
			CoinObjects.transform.localPosition = new Vector3(0,0,0);
			CoinObjects.transform.parent = GM.NGUICoinParent;
			CoinObjects.transform.localScale = new Vector3(1f, 1f);
			CoinTemp.Init(type,false);

			CoinTemp.m_fGold = (GoldCreateCount == 0 ? (gold) : gold / (float)GoldCreateCount);
			// Each coin's value is truncated before it is subtracted, so the fractions collect in
			// Backup. Backup is later paid out as one extra coin.
			Backup -= (int)CoinTemp.m_fGold;
			yield return new WaitForSeconds(time);
		}
		if(Backup > 0)
		{
			GameObject CoinObjects = GetNGUICoin();
			CoinObjects.SetActive(true);
			NGUICoinObject CoinTemp = CoinObjects.GetComponent<NGUICoinObject>();
			CoinObjects.transform.parent = parentObject.transform;
			CoinObjects.transform.localPosition = new Vector3(0,0,0);
			CoinObjects.transform.parent = GM.NGUICoinParent;
			CoinObjects.transform.localScale = new Vector3(1f, 1f);
			CoinTemp.Init(type,false);
			
			CoinTemp.m_fGold = Backup;
		}
		yield return new WaitForSeconds(1f);

		Time.timeScale = 0;
		m_bPlayRewardWaitingFlag = false;
	}

	/// <summary>
	/// Same split and remainder as the play-reward version, without touching timeScale. If
	/// parentObject is null, the coin is zeroed under whatever parent it already had.
	/// </summary>
	IEnumerator TimeGapCreateCoin(float time, int gold, GameObject parentObject, bool magicstone = false,CoinGetType type= CoinGetType.Achievement )
	{
		int GoldCreateCount = 0;
		int Backup = gold;
		if(gold <= 10)
		{
			GoldCreateCount = gold;
		}
		else if(gold > 10 && gold <= 999)
		{
			GoldCreateCount = 5;
		}
		else if(gold >= 1000 &&  gold <= 10000)
		{
			GoldCreateCount = 7;
		}
		else
		{
			GoldCreateCount = 10;
		}

		Vector3 BackupPosition = Vector3.zero;
		for(int i = 0 ; i < GoldCreateCount; ++i)
		{
			GameObject CoinObjects = GetNGUICoin();
			CoinObjects.SetActive(true);
			NGUICoinObject CoinTemp = CoinObjects.GetComponent<NGUICoinObject>();
			if(parentObject!=null)
			{
				CoinObjects.transform.parent = parentObject.transform;
			}
			CoinObjects.transform.localPosition = new Vector3(0,0,0);
			CoinObjects.transform.parent = GM.NGUICoinParent;
			CoinObjects.transform.localScale = new Vector3(1f, 1f);
			// Only the first coin computes its spot. Later coins and the remainder coin reuse that
			// local position, so all coins start from the same point.
			if(i==0){
				BackupPosition = CoinObjects.transform.localPosition;
			}else{
				CoinObjects.transform.localPosition = BackupPosition;
			}
			CoinTemp.Init(type,false);

			CoinTemp.m_fGold = (GoldCreateCount == 0 ? (gold) : gold / (float)GoldCreateCount);
			Backup -= (int)CoinTemp.m_fGold;
			yield return new WaitForSeconds(time);
		}
		// For example, gold 1234 makes 7 coins of 176.28; 7 × 176 = 1232, so one extra coin worth
		// 2 follows. Gold 500 leaves 0, so no extra coin is made.
		if(Backup > 0)
		{
			GameObject CoinObjects = GetNGUICoin();
			CoinObjects.SetActive(true);
			NGUICoinObject CoinTemp = CoinObjects.GetComponent<NGUICoinObject>();
			CoinObjects.transform.localPosition = new Vector3(0,0,0);
			CoinObjects.transform.parent = GM.NGUICoinParent;
			CoinObjects.transform.localScale = new Vector3(1f, 1f);
			CoinObjects.transform.localPosition = BackupPosition;
			CoinTemp.Init(type,false);
			
			CoinTemp.m_fGold = Backup;
		}
	}

	/// <summary>
	/// Each frame sets the camera to a random x/y offset within Shake of the origin, with z at 0.
	/// It returns to zero at the end.
	/// </summary>
	public IEnumerator CameraShake(float EndTime, float Shake = 0.03f)
	{
		float ShakeTime = 0.0f;
		while(EndTime > ShakeTime)
		{
			Vector3 backupPos = GM.camTransform.localPosition;
			Vector3 newPos = Vector3.zero + Random.insideUnitSphere * Shake;
			backupPos.x = newPos.x;
			backupPos.y = newPos.y;
			backupPos.z =0;

			GM.camTransform.localPosition = backupPos;
			
			// Time advances by game speed, so the shake does not progress while GameSpeed is 0.
			ShakeTime += Time.deltaTime * GameSpeed;
			
			yield return null;
		}
		
		GM.camTransform.localPosition = Vector3.zero;      
	}

	/// <summary>
	/// Waits 0.03 of game time before reading the base position, and that wait counts toward
	/// EndTime. The object is put back at the position read after the wait.
	/// </summary>
	public IEnumerator ObjectShake(Transform trans, float EndTime, float Shake = 0.01f)
	{
		float ShakeTime = 0.0f;
		while(ShakeTime < 0.03f)
		{
			ShakeTime += Time.deltaTime * GameSpeed;
			yield return null;
		}

		Vector3 BackupPosition = trans.localPosition;
		
		while(EndTime > ShakeTime)
		{	
			trans.localPosition = BackupPosition + Random.insideUnitSphere * Shake;
			
			ShakeTime += Time.deltaTime * GameSpeed;
			
			yield return null;
		}
		
		trans.localPosition = BackupPosition;      
	}

	public void SwordLockMonster()
	{
		StartCoroutine(SwordLock());
	}

	/// <summary>
	/// Holds SwordNoToMonsterFlag true for HeroStunTime of game time, so the lock also lasts longer
	/// while the game is paused.
	/// </summary>
	IEnumerator SwordLock()
	{
		GM.SwordNoToMonsterFlag = true;
		
		float SwordLockTime = 0.0f;
		
		while(SwordLockTime < CommonHeader.GetInstance().HeroStunTime)
		{
			SwordLockTime += Time.deltaTime * GameSpeed;
			
			yield return null;
		}
		
		GM.SwordNoToMonsterFlag = false;
	}

	/// <summary>
	/// Marks the fairy at index as Use and moves any other Use fairy of that list back to Open, so
	/// at most one fairy per list stays equipped. It then refreshes the matching list tab and
	/// saves.
	/// </summary>
	public void FairyChange(FairyType type  , int index)
	{
		List<FairyInfo> vTemp = null;
		switch (type)
		{
		case FairyType.Attaker:
			vTemp = vAttackerFairyInfo;
			break;
		case FairyType.Healer:
			vTemp = vHealerFairyInfo;
			break;
		}

		for(int i = 0 ; i < vTemp.Count; ++i)
		{
			if(index == i)
			{
				vTemp[i].ePurchaseState = FairyState.Use;

				// The branch follows the entry's own nFairyType. Its Spine asset is loaded by
				// 1-based number, so index 0 loads AttackerPet1 or HealerPet1, and only index 5
				// turns on the background effect.
				if(vTemp[i].nFairyType == FairyType.Attaker)
				{
					GM.AttackerFairy.GetComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load("Spine/Fairy/AttackerPet" + (index + 1)) as SkeletonDataAsset;
					GM.AttackerFairy.GetComponent<SkeletonAnimation>().Initialize(true);
					if(index == 5)
					{
						GM.AttackerBackgroundEffect.SetActive(true);
					}
					else
					{
						GM.AttackerBackgroundEffect.SetActive(false);
					}
				}
				else
				{
					GM.HealerFairy.GetComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load("Spine/Fairy/HealerPet" + (index + 1)) as SkeletonDataAsset;
					GM.HealerFairy.GetComponent<SkeletonAnimation>().Initialize(true);
					if(index == 5)
					{
						GM.HealerBackgroundEffect.SetActive(true);
					}
					else
					{
						GM.HealerBackgroundEffect.SetActive(false);
					}
				}
			}
			else
			{
				if(vTemp[i].ePurchaseState == FairyState.Use)
					vTemp[i].ePurchaseState = FairyState.Open;
			}
		}

		ListManager.GetInstance().UpgradeAllCell(type==FairyType.Attaker ? ListViewType.FairyAttackerTab : ListViewType.FairyHealerTab);
		
		SaveDataFile();
	}

	/// <summary>
	/// Dispatches to the attacker or healer ability store; any other fairy type reads as 0.
	/// </summary>
	public float GetFairyAbility(DefineEnum.FairyType eFairyType , DefineEnum.FairyAbilityType eFairyAbilityType)
	{
		switch(eFairyType)
		{
		case DefineEnum.FairyType.Attaker:
			return FairyAttacker(eFairyAbilityType);
		case DefineEnum.FairyType.Healer:
			return FairyHealer(eFairyAbilityType);
		}
		return 0;
	}

	/// <summary>
	/// Rebuilds every fairy ability from scratch. Ability types 0–3 are first reset to 0, so the
	/// additive AddHeal10Percent bonuses do not pile up over repeated calls.
	/// </summary>
	public void FairyAbilityInitialize()
	{
		for(int j = 0; j < 4; j++)
		{
			FairyHealer((DefineEnum.FairyAbilityType)j,0);
			FairyAttacker((DefineEnum.FairyAbilityType)j,0);
		}

		for(int i = 0; i < vHealerFairyInfo.Count; ++i)
		{
			// Fairies in the Purchase state are not owned yet and add nothing. Owned fairies add
			// their level bonus or switch Revival or AutoHeal on.
			if(vHealerFairyInfo[i].ePurchaseState != FairyState.Purchase)
			{
				DefineEnum.FairyAbilityType type = (DefineEnum.FairyAbilityType)vHealerFairyInfo[i].nFairySkillType;
				switch(type)
				{
				case DefineEnum.FairyAbilityType.AddHeal10Percent:
					float addFairyAbility = GetFairyLevelAbility(DefineEnum.FairyType.Healer,vHealerFairyInfo[i].nFairyIndex);
					addFairyHealer(type,addFairyAbility);
					break;
				case DefineEnum.FairyAbilityType.Revival:
					FairyHealer(type,1);
					break;
				case DefineEnum.FairyAbilityType.AutoHeal:
					FairyHealer(type,1);
					
					GM.AutoHealBuff(true);
					break;
				}
			}

			// Re-equips the fairy in use, which reloads its model and also saves the data file.
			if(vHealerFairyInfo[i].ePurchaseState == FairyState.Use)
			{
				FairyChange(FairyType.Healer,i);
			}
		}

		for(int i = 0; i < vAttackerFairyInfo.Count; ++i)
		{
			if(vAttackerFairyInfo[i].ePurchaseState != FairyState.Purchase)
			{
				DefineEnum.FairyAbilityType type = (DefineEnum.FairyAbilityType) vAttackerFairyInfo[i].nFairySkillType;
				switch(type)
				{
				case DefineEnum.FairyAbilityType.AddHeal10Percent:
					float addFairyAbility = GetFairyLevelAbility(DefineEnum.FairyType.Attaker,vAttackerFairyInfo[i].nFairyIndex);
					addFairyAttacker(type,addFairyAbility);
					break;
				case DefineEnum.FairyAbilityType.Revival:
					FairyAttacker(type,1);
					break;
				case DefineEnum.FairyAbilityType.AutoHeal:
					FairyAttacker(type,1);
					
					GM.AutoAttackBuff(true);
					break;
				}
			}

			if(vAttackerFairyInfo[i].ePurchaseState == FairyState.Use)
			{
				FairyChange(FairyType.Attaker,i);
			}
		}
	}

	/// <summary>
	/// Opens the bought fairy, equips it through FairyChange, rebuilds the abilities, and refreshes
	/// the stat tab before saving.
	/// </summary>
	public void FairyBuy(DefineEnum.FairyType eType ,int FairyIndex)
	{
		FairyInfo Info = null;
		switch(eType)
		{
		case DefineEnum.FairyType.Attaker:
			Info = vAttackerFairyInfo[FairyIndex];
			break;
		case DefineEnum.FairyType.Healer:
			Info = vHealerFairyInfo[FairyIndex];
			break;
		}

		Info.ePurchaseState = FairyState.Open;

		FairyChange(eType,FairyIndex);

		FairyAbilityInitialize();
		
		ListManager.GetInstance().UpgradeAllCell(ListViewType.CharacterStatTab); 
		
		SaveDataFile();
	}



	/// <summary>
	/// Finds the highest level listed in the data table for this type and skill index. It returns
	/// true if the player's level entry is below it. For example, table levels up to 10 with the
	/// current level at 10 give false.
	/// </summary>
	public bool GetFairyPossibleUpgrade(DefineEnum.FairyType eType, int index)
	{
		int findMaxLevel = 0;
		for(int i = 0; i < vFairyLevelData.Count; ++i)
		{
			if(vFairyLevelData[i].nFairyType == eType)
			{
				if(vFairyLevelData[i].nFairySkillType == index)
				{
					if(vFairyLevelData[i].nFairyLevel >= findMaxLevel)
					{
						findMaxLevel = vFairyLevelData[i].nFairyLevel;
					}
				}
			}
		}

		for(int j = 0; j < vFairyLevelInfo.Count; j++)
		{
			if(vFairyLevelInfo[j].nFiaryType == eType 
			   && vFairyLevelInfo[j].nFiarySkillType == index
			   &&vFairyLevelInfo[j].nFairyNowLevel < findMaxLevel)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Uses the last matching level entry, plus addlevel for previews. Abilities are stored in
	/// percent, so a table value of 15 returns 0.15. A level with no table row returns 0.
	/// </summary>
	public float GetFairyLevelAbility(DefineEnum.FairyType eType, int index,int addlevel=0)
	{
		int Level = 0;
		for(int i = 0; i < vFairyLevelInfo.Count; ++i)
		{
			if(vFairyLevelInfo[i].nFiaryType == eType && vFairyLevelInfo[i].nFiarySkillType == index)
			{
				Level = vFairyLevelInfo[i].nFairyNowLevel;
				Level += addlevel;
			}
		}

		for(int i = 0; i < vFairyLevelData.Count; ++i)
		{
			if(vFairyLevelData[i].nFairyType == eType)
			{
				if(vFairyLevelData[i].nFairySkillType == index)
				{
					if(vFairyLevelData[i].nFairyLevel == Level)
					{
						return vFairyLevelData[i].nFairyAbility * 0.01f;
					}
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Returns the price of the level after the current one, or 0 when no such row exists, as at
	/// max level.
	/// </summary>
	public int GetFairyUpgradePrice(DefineEnum.FairyType eType, int index)
	{
		int Level = 0;
		for(int i = 0; i < vFairyLevelInfo.Count; ++i)
		{
			if(vFairyLevelInfo[i].nFiaryType == eType && vFairyLevelInfo[i].nFiarySkillType == index)
			{
				Level = vFairyLevelInfo[i].nFairyNowLevel;
			}
		}

		Level++;
		for(int i = 0; i < vFairyLevelData.Count; ++i)
		{
			if(vFairyLevelData[i].nFairyType == eType)
			{
				if(vFairyLevelData[i].nFairySkillType == index)
				{
					if(vFairyLevelData[i].nFairyLevel == Level)
					{
						return vFairyLevelData[i].nFairyPrice;
					}
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Only raises the level and rebuilds the abilities; price and the max-level check are left to
	/// the caller.
	/// </summary>
	public void LevelupFairy(DefineEnum.FairyType eType, int index)
	{
		for(int i = 0; i < vFairyLevelInfo.Count; ++i)
		{
			if(vFairyLevelInfo[i].nFiaryType == eType && vFairyLevelInfo[i].nFiarySkillType == index)
			{
				vFairyLevelInfo[i].nFairyNowLevel++;
				FairyAbilityInitialize();
			}
		}
	}

	public int GetFairyNowLevel(DefineEnum.FairyType eType, int index)
	{
		for(int i = 0; i < vFairyLevelInfo.Count; ++i)
		{
			if(vFairyLevelInfo[i].nFiaryType == eType && vFairyLevelInfo[i].nFiarySkillType == index)
			{
				return vFairyLevelInfo[i].nFairyNowLevel;
			}
		}
		return 0;
	}

	/// <summary>
	/// Does nothing if the state is unchanged or loading has not finished. Pausing stops the
	/// monsters and the first hero, and sets both GameSpeed and timeScale to 0.
	/// </summary>
	public void GamePause(bool flag)
	{
		if(m_bGamePause == flag  || !GM.LoadingCompleteFlag)
		{
			return;
		}
		m_bGamePause = flag;
		if(flag)
		{
			for(int i = 0; i < MonsterManager.Count; ++i)
			{
				MonsterManager[i].Pause(true);
			}
			HeroManager[0].Pause(true);
			
			// The backup is taken only from a non-zero speed, so resuming never restores a speed
			// of 0.
			if(GameSpeed != 0)
				GameSpeedBackup = GameSpeed;
			
			GameSpeed = 0.0f;
			
			Time.timeScale = 0.0f;
		}
		else
		{
			Time.timeScale = 1.0f;
			GameSpeed = GameSpeedBackup;
			
			for(int i = 0; i < MonsterManager.Count; ++i)
			{
				MonsterManager[i].Pause(false);
			}
			HeroManager[0].Pause(false);
		}
	}

	/// <summary>
	/// Points NowPlayRewardIndex at the first reward not yet completed. When all rewards are
	/// complete, it sets the flag and leaves the index unchanged.
	/// </summary>
	public void PlayRewardInitialize()
	{
		PlayRewardAllCompleteFlag = true;
		for(int i = 0 ; i < m_vPlayRewardData.Count ; ++i)
		{
			if(!m_vPlayRewardData[i].bRewardCompleteFlag)
			{
				PlayRewardAllCompleteFlag = false;
				NowPlayRewardIndex = i;
				break;
			}
		}
	}

	/// <summary>
	/// Reads at an offset from the current reward; callers check the offset with
	/// NextPlayRewardBeFlag first.
	/// </summary>
	public PlayRewardData NowPlayRewardData(int index = 0)
	{
		return m_vPlayRewardData[NowPlayRewardIndex+index];
	}

	/// <summary>
	/// For Count 5 and NowPlayRewardIndex 3, index 1 gives true (5 &gt; 4) and index 2 gives false.
	/// </summary>
	public bool NextPlayRewardBeFlag(int index = 1)
	{
		return (m_vPlayRewardData.Count > NowPlayRewardIndex+index);
	}

}
