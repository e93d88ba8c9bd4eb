/*
 * Keeps one shared cache of prefabs loaded from Unity's Resources folder, so gameplay code can
 * create coins, items, runes, tickets and monsters without loading them again. GetInstance creates
 * the single instance on first use. GeneralResourceLoad fills the fixed prefab fields. One of the
 * two monster loaders prepares MonsterObjectList before a round, and GetMonsterObject then looks
 * prefabs up by monster index. Monster loading reads wave and stat tables from
 * DataManager.instance, cached in DM on first use, and reuses one StringBuilder to build each
 * prefab path.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceManager
{
	public Object							GameCoinObject;
	public Object							GameBonusCoinObject;
	public Object							GameBlackObject;
	public Object							GameConquerorObject;
	public Object							NGUICoinObject;
	public Object							GameItem1Object;
	public Object							GameItem2Object;
	public Object							GameItem3Object;
	public Object							GameItem4Object;
	public Object							SwordObject;
	public Object							BonusObject;
	public Object							RuneSObject;
	public Object							RuneCObject;
	public Object							RuneEObject;
	public Object							RuneAObject;
	public Object							RuneHObject;
    public Object                           TicketObject;
    public Object                           NGUITicketObject;

	public List<MonsterResource>			MonsterObjectList;

    /// <summary>
    /// Taken from DataManager.instance on the first monster load, not in the constructor.
    /// </summary>
    private DataManager						DM;
	/// <summary>
	/// Shared path buffer that each loader clears before it builds a prefab path.
	/// </summary>
	private System.Text.StringBuilder		sb = new System.Text.StringBuilder();

	private ResourceManager()
	{
		MonsterObjectList = new List<MonsterResource>();
	}

	private static ResourceManager	pInstance = null;
	
	public static ResourceManager GetInstance()
	{
		if (pInstance == null)
		{
			pInstance = new ResourceManager();
		}
		return pInstance;
	}

	/// <summary>
	/// Each field ends up null if no asset exists at its path, because Resources.Load returns null
	/// for a missing asset.
	/// </summary>
	public void GeneralResourceLoad()
	{
		GameCoinObject			= Resources.Load("Prefab/Object/CoinObject");
		GameBlackObject			= Resources.Load("Prefab/Object/BlackGoldObject");
		GameConquerorObject		= Resources.Load("Prefab/Object/ConquerorObject");
		GameBonusCoinObject		= Resources.Load("Prefab/Object/CoinBonusObject");
		NGUICoinObject			= Resources.Load("Prefab/Object/NGUICoinObject");
		GameItem1Object			= Resources.Load("Prefab/Object/ItemObject1");
		GameItem2Object			= Resources.Load("Prefab/Object/ItemObject2");
		GameItem3Object			= Resources.Load("Prefab/Object/ItemObject3");
		GameItem4Object			= Resources.Load("Prefab/Object/ItemObject4");
		BonusObject				= Resources.Load("Prefab/Object/BonusMissile");
		SwordObject				= Resources.Load("Prefab/Object/SwordEnergy");
		RuneSObject				= Resources.Load("Prefab/Object/RuneSObject");
		RuneCObject				= Resources.Load("Prefab/Object/RuneCObject");
		RuneEObject				= Resources.Load("Prefab/Object/RuneEObject");
		RuneAObject				= Resources.Load("Prefab/Object/RuneAObject");
		RuneHObject				= Resources.Load("Prefab/Object/RuneHObject");
        TicketObject            = Resources.Load("Prefab/Object/TicketItem");
        NGUITicketObject        = Resources.Load("Prefab/Object/NGUITicketObject");
	}

	/// <summary>
	/// Brings MonsterObjectList in line with the current wave table: all flags are cleared, entries
	/// used by any wave are marked, unmarked ones are dropped, and any wave monster still missing
	/// is loaded. Prefabs kept from the previous round are therefore not loaded again.
	/// </summary>
	public void GameStartMonsterObjectInitialize()
	{
		if (DM == null)
		{
			DM = DataManager.instance;
		}

		for (int i = 0; i < MonsterObjectList.Count; i++)
		{
			MonsterObjectList[i].bUseFlag = false;
		}

		for (int i = 0; i < DM.vGameWaveData.Count; i++)
		{
			for (int j = 0; j < MonsterObjectList.Count; j++)
			{
				if (DM.vGameWaveData[i].nMonsterIndex == MonsterObjectList[j].nIndex)
				{
					MonsterObjectList[j].bUseFlag = true;
				}
			}
		}

		// Walks backwards so that RemoveAt never shifts an unvisited entry into the slot just
		// checked.
		for (int i = (MonsterObjectList.Count - 1); i >= 0; i--)
		{
			if (!(MonsterObjectList[i].bUseFlag))
			{
				MonsterObjectList.RemoveAt(i);
			}
		}

		// The list is searched as it grows, so when several waves share a monster index its prefab
		// is loaded once and later waves find the entry just added.
		for (int i = 0; i < DM.vGameWaveData.Count; i++)
		{
			bool	bResult = false;
			for (int j = 0; j < MonsterObjectList.Count; j++)
			{
				if (DM.vGameWaveData[i].nMonsterIndex == MonsterObjectList[j].nIndex)
				{
					bResult = true;
				}
			}

			if (!bResult)
			{
				MonsterResource		mr = new MonsterResource();

				mr.nIndex			= DM.vGameWaveData[i].nMonsterIndex;
				// The stat row is (m_nTotalLevel - 1) * 170 + monster index. For example, level 2
				// and monster 5 read row 175, and level 1 uses the monster index directly.
				mr.strPrefabName	= DM.vMonsterStat[((DM.m_nTotalLevel - 1) * 170) + DM.vGameWaveData[i].nMonsterIndex].strPrefabName;
				sb.Remove(0, sb.Length);
				sb.Append("Prefab/Object/Monster/");
				sb.Append(mr.strPrefabName);
				mr.MonsterObject	= Resources.Load(sb.ToString());

				MonsterObjectList.Add(mr);
			}
		}
	}

	/// <summary>
	/// Adds the single given monster only if its index is not cached yet. Unlike the wave loader it
	/// removes nothing, so entries from earlier rounds stay in the list with their use flags left
	/// false.
	/// </summary>
	public void BossGameStartLoadMonsterObject(int index, string strPrefabName)
	{
		if (DM == null)
		{
			DM = DataManager.instance;
		}
		
		for (int i = 0; i < MonsterObjectList.Count; i++)
		{
			MonsterObjectList[i].bUseFlag = false;
		}

		{			
			bool	bResult = false;
			for (int j = 0; j < MonsterObjectList.Count; j++)
			{
				if (index == MonsterObjectList[j].nIndex)
				{
					bResult = true;
				}
			}
			
			if (!bResult)
			{
				MonsterResource		mr = new MonsterResource();
				
				mr.nIndex			= index;
				mr.strPrefabName	= strPrefabName;
				sb.Remove(0, sb.Length);
				sb.Append("Prefab/Object/Monster/");
				sb.Append(mr.strPrefabName);
				mr.MonsterObject	= Resources.Load(sb.ToString());
				
				MonsterObjectList.Add(mr);
			}
		}
	}

	/// <summary>
	/// Linear search that returns the first entry with a matching index, or null when that monster
	/// was never loaded.
	/// </summary>
	public Object GetMonsterObject(int monsterIndex)
	{
		for (int i = 0; i < MonsterObjectList.Count; i++)
		{
			if (MonsterObjectList[i].nIndex == monsterIndex)
			{
				return MonsterObjectList[i].MonsterObject;
			}
		}

		return null;
	}

    public Sprite LoadSprite(string spritePath)
    {
        Sprite sprite = Resources.Load<Sprite>(spritePath);

        return sprite;
    }

	/// <summary>
	/// One cached monster prefab; bUseFlag only matters during the sweep in
	/// GameStartMonsterObjectInitialize.
	/// </summary>
	public class MonsterResource
	{
		public int		nIndex;
		public string	strPrefabName;
		public Object	MonsterObject;
		public bool		bUseFlag;
	}
}
