/*
 * Spawns, positions and removes the game's visual effects: floating damage and heal numbers, hit
 * and miss text, particle bursts on monsters and the hero, skill and status effects, and small
 * effects on UI buttons. EffectInitialize must run first. It loads every prefab from Resources,
 * finds the two scene containers, and pre-builds the reusable pools that the Get…Object ring
 * cursors hand out. The public Play, HUD and UI methods pick a prefab or a pooled object by effect
 * type, place it and start a coroutine. One-off instances are destroyed when that coroutine ends;
 * pooled objects are deactivated so they can be handed out again. All state lives on the shared
 * singleton, so every caller shares the same pools and cursors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A MonoBehaviour so it can run the timing coroutines (StartCoroutine) that remove or deactivate
/// each spawned effect; those coroutines stop if this component's GameObject is disabled or
/// destroyed.
/// </summary>
public class EffectManager : MonoBehaviour 
{
    /// <summary>
    /// Backing field for the instance property; filled lazily on first access.
    /// </summary>
    private static EffectManager _instance;

    //인게임
    GameObject GameDamageTextObject;
    GameObject BonusMissileDamageTextObject;
    GameObject HeroDamageTextObject;
    GameObject HeroCriticalTextObject;
    GameObject HeroDoubleAttackEffect;
    GameObject HeroDashTextObject;
    GameObject HeroCrashTextObject;
    GameObject HeroMissEffect;
    GameObject MonsterMissEffect;

    GameObject FairyCriticalHudEffect;

    GameObject GameCriticalParticle;
    GameObject GameHeroDust;

    /// <summary>
    /// Scene container found by name in EffectInitialize; HUD text, item pickups, key presses, the
    /// wave-clear effect and every text pool are parented here.
    /// </summary>
    GameObject DamageEffectPanel;
    /// <summary>
    /// Scene container found by name as "ParticleParent"; particle and skill effects and the bonus
    /// missile pool are parented here, and their localPosition values are in its space.
    /// </summary>
    GameObject CriticalEffectParent;

    //미사일 이펙트
    GameObject TreeMissileEffect;
    GameObject CactusMissileEffect;
    GameObject SuccubusMissileEffect;

    UICamera cameras;

    //스킬 이펙트
    GameObject SkillAttackUp;
    GameObject SkillSuperAttack;
    GameObject SkillAttackSpeed;
    GameObject SkillDefenceUp;
    GameObject SkillCriticalUp;
    GameObject SkillCriticalPercentUp;
    GameObject SkillAreaOfEffectAttack;
    GameObject SkillAreaOfEffectFreeze;
    GameObject SkillAngryFairy;
    GameObject SkillGoldGetUp;
    GameObject HeroRevival;
    GameObject HealEffect;
    GameObject MonsterSkillHealEffect;
    GameObject PosionEffect;

    GameObject MonsterShield;
    GameObject MonsterRevival;
    GameObject MonsterSuperAttack;
    GameObject MonstesrSuicideBombing;

    //UI 이펙트
    GameObject CharacterUpgradeEffect;
    GameObject SkillUseButtonEffect;
    GameObject EquipmentUpgrade;

    GameObject PotionHeroEffect;
    GameObject PotionButtonEffect;

    GameObject SkillUseComment;

    GameObject MonsterInvinchibleEffect;
    GameObject MonsterCriticalEffect;

    GameObject BonusMissileEffect;

    GameObject CriticalParticle;

    GameObject SkillUseStartEffect;

    GameObject FreezeEffect;

    GameObject ItemGetEffect;

    GameObject KeyPressEffect;

    GameObject LevelUpEffect;
    GameObject LevelUpEffect2;
    
    GameObject GameClearEffect;

    //이펙트 풀 관리
    List<GameObject> vHeroDamageEffectList;
    /// <summary>
    /// Ring cursor into vHeroDamageEffectList; it advances before each read, so its value is always
    /// the slot handed out most recently.
    /// </summary>
    int nHeroDamageEffectIndex;

    List<GameObject> vHeroMissEffectList;
    int nHeroMissEffectIndex;

    //데미지 이펙트 리유징
    GameObject[] vHudEffect;
    /// <summary>
    /// Ring cursor for the 5-slot vHudEffect pool; it works the same way as the other cursors, and
    /// its wrap value in GetHeroHudEffectObject must match the array length.
    /// </summary>
    int nHeroHudEffectIndex;

    GameObject[] vBonusMissileHudEffect;
    int nBonusMissileHudEffectIndex;
    
    /// <summary>
    /// Pool of 30 labels built from the same prefab as vHudEffect, kept separate so fairy damage
    /// numbers do not take slots from ordinary damage text.
    /// </summary>
    GameObject[] vBonusPlusMHEffect;
    int nBonusPlusMHEffectIndex;

    //보너스 미사일 이펙트 계산
    GameObject[] vBonusMissileEffect;
    /// <summary>
    /// Shared by GetBonusMissileEffectObject and GetMissileEffectObject, so a call to either one
    /// advances the same cursor over the same array.
    /// </summary>
    int nBonusMissileEffectIndex;


    /// <summary>
    /// Maps a unique skill to the HDStorageObject that supplies its effect instances; only FireBall
    /// is registered, in EffectPoolCreate, and PlayEffect looks it up with the indexer.
    /// </summary>
    public Dictionary<DefineEnum.UniqueSkillType, HDStorageObject>      vUniqueSkillEffectStorage;

    /// <summary>
    /// Lazy singleton: it returns the cached instance, otherwise the first EffectManager found in
    /// the scene, otherwise a new component on a fresh GameObject. A newly created one has no
    /// prefabs or pools until EffectInitialize is called on it.
    /// </summary>
    public static EffectManager instance 
	{
		get 
		{
			if( _instance == null )
			{
				// FindObjectOfType only finds active objects, so an EffectManager on a disabled
				// GameObject is not found and a second one is created.
				_instance = FindObjectOfType<EffectManager>();

				if( _instance == null )
				{
					// Reached only when the scene has no active EffectManager; the new object
					// starts with every prefab field null.
					var obj = new GameObject( "EffectManager" );
					_instance = obj.AddComponent<EffectManager>();
				}
			}

			return _instance;
		}
	}

    /// <summary>
    /// Must run before any other public method, because they all read the prefab fields, the two
    /// containers and the pools set here. Resources.Load returns null for a missing path, and the
    /// as-cast then leaves the field null; the failure only shows later, when Instantiate is called
    /// with that field.
    /// </summary>
    public void EffectInitialize()
    {
        GameDamageTextObject = Resources.Load("Prefab/Effect/HudEffect") as GameObject;
        BonusMissileDamageTextObject = Resources.Load("Prefab/Effect/BonusMissileHudEffect") as GameObject;
        HeroDamageTextObject = Resources.Load("Prefab/Effect/HeroHudEffect") as GameObject;
        HeroCriticalTextObject = Resources.Load("Prefab/Effect/HeroCriticalEffect") as GameObject;
        HeroDoubleAttackEffect = Resources.Load("Prefab/Effect/HeroDoubleAttackEffect") as GameObject;
        HeroDashTextObject = Resources.Load("Prefab/Effect/HeroDashEffect") as GameObject;
        HeroCrashTextObject = Resources.Load("Prefab/Effect/HeroCrashEffect") as GameObject;
        HeroMissEffect = Resources.Load("Prefab/Effect/HeroMissEffect") as GameObject;
        MonsterMissEffect = Resources.Load("Prefab/Effect/MonsterMissEffect") as GameObject;
        
        MonsterCriticalEffect = Resources.Load("Prefab/Effect/MonsterCriticalEffect") as GameObject;

        GameCriticalParticle = Resources.Load("Prefab/Effect/CriticalEffectParticle") as GameObject;
        GameHeroDust = Resources.Load("Prefab/Effect/RunDust") as GameObject;

        // GameObject.Find looks up by name among active objects only, so both containers must
        // exist and be active in the scene when this runs, or every later parenting step throws on
        // a null reference.
        DamageEffectPanel = GameObject.Find("DamageEffectPanel");
        CriticalEffectParent = GameObject.Find("ParticleParent");

        TreeMissileEffect = Resources.Load("Prefab/Effect/MissileEffect/TreeMissileEffect") as GameObject;
        CactusMissileEffect = Resources.Load("Prefab/Effect/MissileEffect/CactusMissileEffect") as GameObject;
        SuccubusMissileEffect = Resources.Load("Prefab/Effect/MissileEffect/SuccubusMissileEffect") as GameObject;

        SkillAttackUp = Resources.Load("Prefab/Effect/SkillEffect/AttackUp") as GameObject;
        SkillSuperAttack = Resources.Load("Prefab/Effect/SkillEffect/SuperAttack") as GameObject;
        SkillAttackSpeed = Resources.Load("Prefab/Effect/SkillEffect/AttackSpeed") as GameObject;
        SkillDefenceUp = Resources.Load("Prefab/Effect/SkillEffect/DefenceUp") as GameObject;
        SkillCriticalUp = Resources.Load("Prefab/Effect/SkillEffect/CriticalUp") as GameObject;
        SkillCriticalPercentUp = Resources.Load("Prefab/Effect/SkillEffect/CriticalPercentUp") as GameObject;
        SkillAreaOfEffectAttack = Resources.Load("Prefab/Effect/SkillEffect/AreaOfEffectAttack") as GameObject;
        SkillAngryFairy = Resources.Load("Prefab/Effect/SkillEffect/AngryFairy") as GameObject;
        SkillGoldGetUp = Resources.Load("Prefab/Effect/SkillEffect/GoldGetUp") as GameObject;

        HeroRevival = Resources.Load("Prefab/Effect/HeroRevival") as GameObject;

        HealEffect = Resources.Load("Prefab/Effect/HealEffect") as GameObject;

        MonsterSkillHealEffect = Resources.Load("Prefab/Effect/MonsterHealEffect") as GameObject;

        PosionEffect = Resources.Load("Prefab/Effect/PoisonEffect") as GameObject;

        MonsterShield = Resources.Load("Prefab/Effect/MonsterShield") as GameObject;
        MonsterRevival = Resources.Load("Prefab/Effect/MonsterRevival") as GameObject;
        MonsterSuperAttack = Resources.Load("Prefab/Effect/MonsterSuperAttack") as GameObject;
        MonstesrSuicideBombing = Resources.Load("Prefab/Effect/MonstesrSuicideBombing") as GameObject;


        CharacterUpgradeEffect = Resources.Load("Prefab/Effect/CharacterUpgradeEffect") as GameObject;
        SkillUseButtonEffect = Resources.Load("Prefab/Effect/SkillUseButtonEffect") as GameObject;
        EquipmentUpgrade = Resources.Load("Prefab/Effect/EquipmentUpgrade") as GameObject;

        PotionHeroEffect = Resources.Load("Prefab/Effect/PotionHeroEffect") as GameObject;
        PotionButtonEffect = Resources.Load("Prefab/Effect/PotionButtonEffect") as GameObject;

        MonsterInvinchibleEffect = Resources.Load("Prefab/Effect/MonsterInvinchibleEffect") as GameObject;

        FairyCriticalHudEffect = Resources.Load("Prefab/Effect/FairyCriticalHudEffect") as GameObject;

        CriticalParticle = Resources.Load("Prefab/Effect/CriticalParticle") as GameObject;

        SkillUseStartEffect = Resources.Load("Prefab/Effect/SkillUseStartEffect") as GameObject;

        FreezeEffect = Resources.Load("Prefab/Effect/FreezeEffect") as GameObject;

        ItemGetEffect = Resources.Load("Prefab/Effect/ItemGetEffect") as GameObject;

        KeyPressEffect = Resources.Load("Prefab/Effect/KeyPress") as GameObject;

        LevelUpEffect = Resources.Load("Prefab/Effect/LevelUpEffect") as GameObject;
        LevelUpEffect2 = Resources.Load("Prefab/Effect/HeroLevelUp") as GameObject;

        GameClearEffect = Resources.Load("Prefab/Effect/WaveClearEffect") as GameObject;

        BonusMissileEffect = Resources.Load("Prefab/Effect/BonusMissileEffect") as GameObject;

        // The dictionary must exist before EffectPoolCreate, which clears it and registers the
        // FireBall storage.
        vUniqueSkillEffectStorage = new Dictionary<DefineEnum.UniqueSkillType, HDStorageObject>();

        // Runs last because the pools clone prefabs loaded above and parent the clones to the
        // containers found above.
        EffectPoolCreate();
    }

    /// <summary>
    /// Builds fixed-size pools of inactive clones so frequent effects can be reused instead of
    /// created and destroyed each hit. Sizes: hero damage 30, hero miss 10, damage HUD 5, bonus
    /// missile HUD 30, fairy damage 30, bonus missile particle 30. Each size is repeated as a
    /// literal in the matching Get…Object method and must be changed in both places.
    /// </summary>
    void EffectPoolCreate()
    {
        vHeroDamageEffectList = new List<GameObject>();
        vHeroDamageEffectList.Clear();
        nHeroDamageEffectIndex = 0;
        // Each clone is created at (0, 0, 10), parented to the panel and deactivated, so nothing
        // shows until HudEffect activates and positions it.
        for (int i = 0; i < 30; i += 1)
        {
            GameObject temp = Instantiate(HeroDamageTextObject, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
            // Setting Transform.parent keeps the clone's world position; HudEffect later
            // overwrites localPosition when it uses the clone.
            temp.transform.parent = DamageEffectPanel.transform;
            temp.SetActive(false);
            vHeroDamageEffectList.Add(temp);
        }

        vHeroMissEffectList = new List<GameObject>();
        vHeroMissEffectList.Clear();
        nHeroMissEffectIndex = 0;
        for (int i = 0; i < 10; i += 1)
        {
            GameObject temp = Instantiate(HeroMissEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
            temp.transform.parent = DamageEffectPanel.transform;
            temp.SetActive(false);
            vHeroMissEffectList.Add(temp);
        }

        // Only 5 slots, so a sixth damage number within the 0.6 s display time takes the oldest
        // label while it is still showing.
        vHudEffect = new GameObject[5];
        nHeroHudEffectIndex = 0;
        for (int i = 0; i < vHudEffect.Length; i += 1)
        {
            vHudEffect[i] = Instantiate(GameDamageTextObject, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
            vHudEffect[i].transform.parent = DamageEffectPanel.transform;
            vHudEffect[i].SetActive(false);
        }

        vBonusMissileHudEffect = new GameObject[30];
        nBonusMissileHudEffectIndex = 0;
        for (int i = 0; i < vBonusMissileHudEffect.Length; i += 1)
        {
            vBonusMissileHudEffect[i] = Instantiate(BonusMissileDamageTextObject, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
            vBonusMissileHudEffect[i].transform.parent = DamageEffectPanel.transform;
            vBonusMissileHudEffect[i].SetActive(false);
        }

        // These clones use GameDamageTextObject, the same prefab as vHudEffect, but fill a
        // separate pool with its own cursor.
        vBonusPlusMHEffect = new GameObject[30];
        nBonusPlusMHEffectIndex = 0;
        for (int i = 0; i < vBonusPlusMHEffect.Length; i += 1)
        {
            vBonusPlusMHEffect[i] = Instantiate(GameDamageTextObject, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
            vBonusPlusMHEffect[i].transform.parent = DamageEffectPanel.transform;
            vBonusPlusMHEffect[i].SetActive(false);
        }

        // This pool is the only one parented to CriticalEffectParent, because PlayEffect positions
        // these particles in that container's local space.
        vBonusMissileEffect = new GameObject[30];
        nBonusMissileEffectIndex = 0;
        for (int i = 0; i < vBonusMissileEffect.Length; i += 1)
        {
            vBonusMissileEffect[i] = Instantiate(BonusMissileEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
            vBonusMissileEffect[i].transform.parent = CriticalEffectParent.transform;
            vBonusMissileEffect[i].SetActive(false);
        }

        {
            //유니크 스킬의 효과 구현!
            vUniqueSkillEffectStorage.Clear();

            HDStorageObject        tmpStorage;

            // The storage is added as another component on this manager's own GameObject, so it
            // shares this object's lifetime.
            tmpStorage      = base.gameObject.AddComponent<HDStorageObject>();
            // Arguments are the prefab path, the container its instances are parented to, and a
            // count of 5.
            tmpStorage.Initialize(/*string */"Prefab/Effect/FireBallEffect", /*Transform */CriticalEffectParent.transform, /*int */5);

            // Registration is skipped when the component is null; in that case the FireballEffect
            // case in PlayEffect throws KeyNotFoundException from the dictionary indexer.
            if (tmpStorage != null) {
                vUniqueSkillEffectStorage.Add(DefineEnum.UniqueSkillType.FireBall, tmpStorage);
            }
        }
    }

    /// <summary>
    /// Round-robin pick from the 30-slot hero damage pool. The cursor increments before the read
    /// and wraps at 30, so after creation the calls return slots 1, 2, …, 29, 0, 1, and slot 0 is
    /// first used on the 30th call. The returned object may still be showing an earlier number.
    /// </summary>
    GameObject GetHeroDamageEffectObject()
    {
        // Incrementing before the bounds check keeps the index in 0..29; moving the check after
        // the read would index slot 30 and throw.
        nHeroDamageEffectIndex += 1;
        if (nHeroDamageEffectIndex == 30)
            nHeroDamageEffectIndex = 0;

        return vHeroDamageEffectList[nHeroDamageEffectIndex];
    }

    /// <summary>
    /// Same ring scheme for the 10-slot miss pool: slots 1..9, then 0.
    /// </summary>
    GameObject GetHeroMissEffectObject()
    {
        nHeroMissEffectIndex += 1;
        if (nHeroMissEffectIndex == 10)
            nHeroMissEffectIndex = 0;

        return vHeroMissEffectList[nHeroMissEffectIndex];
    }

    /// <summary>
    /// Same ring scheme over the 5 vHudEffect slots: calls return 1, 2, 3, 4, 0, 1, …
    /// </summary>
    GameObject GetHeroHudEffectObject()
    {
        nHeroHudEffectIndex += 1;
        if (nHeroHudEffectIndex == 5)
            nHeroHudEffectIndex = 0;
        return vHudEffect[nHeroHudEffectIndex];
    }

    /// <summary>
    /// Same ring scheme over the 30 bonus missile HUD labels.
    /// </summary>
    GameObject GetBonusMissileHudEffectObject()
    {
        nBonusMissileHudEffectIndex += 1;
        if (nBonusMissileHudEffectIndex == 30)
            nBonusMissileHudEffectIndex = 0;
        return vBonusMissileHudEffect[nBonusMissileHudEffectIndex];
    }

    /// <summary>
    /// Same ring scheme over the 30 fairy damage labels in vBonusPlusMHEffect.
    /// </summary>
    GameObject GetBonusPlusMHEObject()
    {
        nBonusPlusMHEffectIndex += 1;
        if (nBonusPlusMHEffectIndex == 30)
            nBonusPlusMHEffectIndex = 0;
        return vBonusPlusMHEffect[nBonusPlusMHEffectIndex];
    }

    /// <summary>
    /// Same ring scheme over the 30 bonus missile particles; PlayEffect's BonusMissileEffect case
    /// is the caller shown here.
    /// </summary>
    GameObject GetBonusMissileEffectObject()
    {
        nBonusMissileEffectIndex += 1;
        if (nBonusMissileEffectIndex == 30)
            nBonusMissileEffectIndex = 0;

        return vBonusMissileEffect[nBonusMissileEffectIndex];
    }

    /// <summary>
    /// Reads the same array with the same cursor as GetBonusMissileEffectObject, so interleaved
    /// calls to the two never return the same slot back to back.
    /// </summary>
    GameObject GetMissileEffectObject()
    {
        nBonusMissileEffectIndex += 1;
        if (nBonusMissileEffectIndex == 30)
            nBonusMissileEffectIndex = 0;
        return vBonusMissileEffect[nBonusMissileEffectIndex];
    }

    /*
     * #Description: 파티클 이펙트
     * #Return: 오브젝트의 주소값을 반환해주어 호출한 곳에서 이펙트의 후처리가 가능하도록 구현
    */
    public GameObject PlayEffects(DefineEnum.EffectType type, Transform parent)
    {
        // Creates a new freeze prefab on the monster under parent, not a pooled object, and
        // parents it to CriticalEffectParent. The parent's local coordinates are copied into the
        // effect's local coordinates, so the two line up only if the monster's parent space
        // matches that container's.
        GameObject FreeEffect = Instantiate(FreezeEffect, new Vector3(0f, 0f, 10f), Quaternion.identity) as GameObject;
        FreeEffect.transform.parent = CriticalEffectParent.transform;
        // Scales the effect to the sprite's size, with 180 as the base height. Example:
        // SpriteHeight 360 gives Scale 2; with localScale.x 1 the effect sits 0.4 above the
        // monster and is scaled 0.6 × 0.6. parent must carry a MonsterObject component, or this
        // line throws.
        float Scale = parent.gameObject.GetComponent<MonsterObject>().SpriteHeight / 180.0f;
        // The y offset is 0.2 × monster scale × sprite factor; the same value is passed to the
        // follow coroutine so the effect keeps that offset while following.
        FreeEffect.transform.localPosition = new Vector3(parent.localPosition.x, parent.localPosition.y + (0.2f * parent.localScale.x * Scale), parent.localPosition.z);
        FreeEffect.transform.localScale = new Vector3(0.3f * parent.localScale.x * Scale, 0.3f * parent.localScale.x * Scale, 1.0f);

        // The effect lasts as long as hero skill entry 7's fSkillAbility, in seconds;
        // ObjectFreezeFollow removes it early once the monster's HP reaches 0.
        StartCoroutine(ObjectFreezeFollow(parent.gameObject.GetComponent<MonsterObject>(), FreeEffect, parent, DataManager.instance.m_vHeroSkillData[7].fSkillAbility, 0.2f * parent.localScale.x * Scale));
        
        return FreeEffect;
    }
    /// <summary>
    /// Dispatches on type to spawn an effect tied to a scene object. parent and Original are read
    /// differently by each case, so callers must pass whichever transforms that case reads; types
    /// with no case fall through and nothing happens.
    /// </summary>
    public void PlayEffect(DefineEnum.EffectType type, Transform parent, Transform Original)
    {
        switch (type)
        {
            case DefineEnum.EffectType.DamageText:
                {
                    // Instantiates a fresh damage text at twice its normal scale at the panel
                    // origin and activates it. This case starts no removal coroutine, unlike the
                    // pooled path in HudEffect.
                    DefineStruct.EffectInfo tempInfo = new DefineStruct.EffectInfo();
                    tempInfo.EffectObject = Instantiate(GameDamageTextObject, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    tempInfo.EffectObject.transform.parent = DamageEffectPanel.transform;
                    tempInfo.EffectObject.transform.localPosition = new Vector3(0.0f, 0.0f, 10f);
                    tempInfo.EffectObject.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                    tempInfo.EffectAnimator = tempInfo.EffectObject.GetComponent<Animator>();
                    tempInfo.EffectObject.SetActive(true);
                    tempInfo.EffectAnimator.gameObject.SetActive(true);
                }
                break;
            case DefineEnum.EffectType.HeroDamageText:
                {
                    DefineStruct.EffectInfo tempInfo = new DefineStruct.EffectInfo();
                    tempInfo.EffectObject = Instantiate(HeroDamageTextObject, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    tempInfo.EffectObject.transform.parent = DamageEffectPanel.transform;
                    tempInfo.EffectObject.transform.localPosition = new Vector3(0.0f, 0.0f, 10f);
                    tempInfo.EffectObject.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                    tempInfo.EffectAnimator = tempInfo.EffectObject.GetComponent<Animator>();
                    tempInfo.EffectObject.SetActive(true);
                    tempInfo.EffectAnimator.gameObject.SetActive(true);
                }
                break;

            case DefineEnum.EffectType.RunDust:
                {
                    // Run dust is a fresh instance destroyed after 1 s through CriticalText.
                    GameObject temp = Instantiate(GameHeroDust, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    // The parent's world position is used as the local position inside
                    // CriticalEffectParent, nudged 0.03 to the left; the Rotate call turns the
                    // particle to face the 2D view.
                    Vector3 pos = new Vector3(parent.position.x - 0.03f, parent.position.y, parent.position.z);
                    temp.transform.localPosition = pos;
                    temp.transform.localScale = new Vector3(0.15f, 0.15f, 1f);
                    temp.transform.Rotate(new Vector3(0, -90, 180));
                    StartCoroutine(CriticalText(temp, 1f));
                }
                break;

            case DefineEnum.EffectType.SuccubusMissileEffect:
                {
                    GameObject temp = Instantiate(SuccubusMissileEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    // x and y come from Original's local position, shifted 0.2 left and 0.1 up,
                    // while z comes from parent's world position.
                    Vector3 pos = new Vector3(Original.localPosition.x - 0.2f, Original.localPosition.y + 0.1f, parent.position.z);
                    temp.transform.localPosition = pos;
                    temp.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
                    StartCoroutine(CriticalText(temp, 0.5f));
                }
                break;

            case DefineEnum.EffectType.SkillAttackUp:
                {
                    // The skill buff cases share one pattern: a fresh instance 0.1 above Original,
                    // 0.001 to the right, with z from parent, destroyed by CriticalText after the
                    // listed seconds. AttackUp alone is scaled 0.01 instead of 0.1.
                    GameObject temp = Instantiate(SkillAttackUp, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    Vector3 pos = new Vector3(Original.localPosition.x + 0.001f, Original.localPosition.y + 0.1f, parent.position.z);
                    temp.transform.localPosition = pos;
                    temp.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
                    StartCoroutine(CriticalText(temp, 2f));
                }
                break;

            case DefineEnum.EffectType.SkillSuperAttack:
                {
                    GameObject temp = Instantiate(SkillSuperAttack, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.localPosition.x, Original.localPosition.y + 0.1f, parent.position.z);
                    temp.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
                    // Super attack stays for 3 s, longer than the 2 s of the other buff effects.
                    StartCoroutine(CriticalText(temp, 3f));
                }
                break;

            case DefineEnum.EffectType.SkillAttackSpeed:
                {
                    GameObject temp = Instantiate(SkillAttackSpeed, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.localPosition.x + 0.001f, Original.localPosition.y + 0.1f, parent.position.z);
                    temp.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
                    StartCoroutine(CriticalText(temp, 2f));
                }
                break;

            case DefineEnum.EffectType.SkillDefenceUp:
                {
                    GameObject temp = Instantiate(SkillDefenceUp, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.localPosition.x + 0.001f, Original.localPosition.y + 0.1f, parent.position.z);
                    temp.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
                    StartCoroutine(CriticalText(temp, 2f));
                }
                break;

            case DefineEnum.EffectType.SkillCriticalUp:
                {
                    GameObject temp = Instantiate(SkillCriticalUp, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.localPosition.x + 0.001f, Original.localPosition.y + 0.1f, parent.position.z);
                    temp.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
                    StartCoroutine(CriticalText(temp, 2f));
                }
                break;

            case DefineEnum.EffectType.SkillCriticalPercentUp:
                {
                    GameObject temp = Instantiate(SkillCriticalPercentUp, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.localPosition.x + 0.001f, Original.localPosition.y + 0.1f, parent.position.z);
                    temp.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
                    StartCoroutine(CriticalText(temp, 2f));
                }
                break;

            case DefineEnum.EffectType.MonsterShield:
                {
                    GameObject temp = Instantiate(MonsterShield, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.localPosition.x, Original.localPosition.y, Original.localPosition.z);
                    // ObjectFollow copies Original's local position into the shield every frame
                    // for 1 s with no y offset, then destroys it.
                    StartCoroutine(ObjectFollow(temp, Original, 1f));
                }
                break;

            case DefineEnum.EffectType.MonsterSuperInvinchibleEffect:
                {
                    GameObject temp = Instantiate(MonsterInvinchibleEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.localPosition.x, Original.localPosition.y, Original.localPosition.z);
                    // The invincibility effect follows the monster 0.1 above it for a duration
                    // taken from CommonHeader; the two invincibility cases differ only in which
                    // duration field they read.
                    StartCoroutine(ObjectFollow(temp, Original, CommonHeader.GetInstance().MonsterSuperInvinchibleTime,0.1f));
                }
                break;

            case DefineEnum.EffectType.MonsterInvinchibleEffect:
                {
                    GameObject temp = Instantiate(MonsterInvinchibleEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.localPosition.x, Original.localPosition.y, Original.localPosition.z);
                    StartCoroutine(ObjectFollow(temp, Original, CommonHeader.GetInstance().MosnterInvinchibleTime,0.1f));
                }
                break;

            case DefineEnum.EffectType.FreezeEffect:
                {
                    GameObject temp = Instantiate(FreezeEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    // Same size math as PlayEffects, but read from Original, and Original must
                    // carry a MonsterObject.
                    float Scale = Original.gameObject.GetComponent<MonsterObject>().SpriteHeight / 180.0f;
                    temp.transform.localPosition = new Vector3(Original.localPosition.x, Original.localPosition.y + (0.2f * Original.localScale.x * Scale), Original.localPosition.z);
                    temp.transform.localScale = new Vector3(0.3f * Original.localScale.x * Scale, 0.3f * Original.localScale.x * Scale, 1.0f);

                    // Unlike PlayEffects, this uses ObjectFollow, which does not check the
                    // monster's HP, so the effect lasts the full skill duration even if the
                    // monster dies.
                    StartCoroutine(ObjectFollow(temp, Original, DataManager.instance.m_vHeroSkillData[7].fSkillAbility, 0.2f * Original.localScale.x * Scale));
                }
                break;
            case DefineEnum.EffectType.BonusMissileEffect:
                {
                    // A pooled particle, not a new instance: the slot may still be playing for an
                    // earlier missile, and this call takes it over.
                    GameObject temp = GetBonusMissileEffectObject();
                    ParticleSystem temp2 = temp.GetComponent<ParticleSystem>();
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.localPosition.x, Original.localPosition.y + 0.05f, Original.localPosition.z);
                    temp.SetActive(true);
                    // Stop followed by Play restarts the particle system from its beginning, so a
                    // reused slot does not continue halfway through its previous burst.
                    temp2.Stop();
                    temp2.Play();
                    // ObjectFollow2 deactivates instead of destroying. The object is still
                    // referenced by vBonusMissileEffect, and destroying it would leave a dead
                    // entry that a later Get call hands out.
                    StartCoroutine(ObjectFollow2(temp, Original, 1f, 0.05f));
                }
                break;
            case DefineEnum.EffectType.FireballEffect:
                {
                    GameObject temp                     = null;
                    // Takes an instance from the FireBall storage registered in EffectPoolCreate;
                    // the indexer throws if that registration was skipped.
                    temp                                = vUniqueSkillEffectStorage[DefineEnum.UniqueSkillType.FireBall].GetStorageObject();
                    temp.transform.parent               = CriticalEffectParent.transform;
                    temp.transform.localPosition        = new Vector3(Original.localPosition.x, Original.localPosition.y + 0.05f, Original.localPosition.z);
                    temp.SetActive(true);

                    ParticleSystem      tmpParticle     = temp.GetComponent<ParticleSystem>();
                    tmpParticle.Stop();
                    tmpParticle.Play();

                    // Deactivated after 1 s rather than destroyed, because the instance came from
                    // the storage object.
                    StartCoroutine(ObjectFollow2(temp, Original, 1f, 0.05f));
                }
                break;
        }
    }

    /// <summary>
    /// Overload for effects placed at a point. Original is a local position inside
    /// CriticalEffectParent, or inside DamageEffectPanel for KeyPress and GameClearEffect. Every
    /// case makes a new instance and destroys it after a fixed delay through CriticalText.
    /// </summary>
    public void PlayEffect(DefineEnum.EffectType type, Vector3 Original)
    {
        switch (type)
        {
            case DefineEnum.EffectType.TreeMissileEffect:
                {
                    GameObject temp = Instantiate(TreeMissileEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    // Example: Original (1, 2, 0) puts the tree missile hit at (1.06, 2.12, 0),
                    // scaled 0.11.
                    Vector3 pos = new Vector3(Original.x + 0.06f, Original.y + 0.12f, Original.z);
                    temp.transform.localPosition = pos;
                    temp.transform.localScale = new Vector3(0.11f, 0.11f, 1f);
                    StartCoroutine(CriticalText(temp, 0.5f));
                }
                break;
            case DefineEnum.EffectType.CactusMissileEffect:
                {
                    GameObject temp = Instantiate(CactusMissileEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    Vector3 pos = new Vector3(Original.x, Original.y + 0.05f, Original.z);
                    temp.transform.localPosition = pos;
                    temp.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
                    StartCoroutine(CriticalText(temp, 0.5f));
                }
                break;

            case DefineEnum.EffectType.SkillAreaOfEffectAttack:
                {
                    // The area attack, angry fairy and gold boost effects sit exactly at Original,
                    // scaled 0.1, and last 2 s (1.5 s for gold).
                    GameObject temp = Instantiate(SkillAreaOfEffectAttack, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    temp.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
                    StartCoroutine(CriticalText(temp, 2f));
                }
                break;

            case DefineEnum.EffectType.SkillAreaOfEffectFreeze:
                {
                    GameObject temp = Instantiate(SkillAreaOfEffectAttack, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    temp.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
                    StartCoroutine(CriticalText(temp, 2f));
                }
                break;

            case DefineEnum.EffectType.SkillAngryFairy:
                {
                    GameObject temp = Instantiate(SkillAngryFairy, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    temp.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
                    StartCoroutine(CriticalText(temp, 2f));
                }
                break;

            case DefineEnum.EffectType.SkillGoldGetUp:
                {
                    GameObject temp = Instantiate(SkillGoldGetUp, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    temp.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;

            case DefineEnum.EffectType.HeroRevival:
                {
                    // These recovery and status effects keep the prefab's own scale and last 1.5 s
                    // at the given point.
                    GameObject temp = Instantiate(HeroRevival, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;

            case DefineEnum.EffectType.HealEffect:
                {
                    GameObject temp = Instantiate(HealEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;

            case DefineEnum.EffectType.MonsterSkill_Heal:
                {
                    GameObject temp = Instantiate(MonsterSkillHealEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;

            case DefineEnum.EffectType.Poison:
                {
                    GameObject temp = Instantiate(PosionEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;

            case DefineEnum.EffectType.MonsterRevival:
                {
                    GameObject temp = Instantiate(MonsterRevival, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;

            case DefineEnum.EffectType.MonsterSuperAttack:
                {
                    // Monster super attack, suicide bombing, potion, critical particle and key
                    // press are all raised 0.1 above Original.
                    GameObject temp = Instantiate(MonsterSuperAttack, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y + 0.1f, Original.z);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;
            case DefineEnum.EffectType.MonstesrSuicideBombing:
                {
                    GameObject temp = Instantiate(MonstesrSuicideBombing, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y + 0.1f, Original.z);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;
            case DefineEnum.EffectType.PotionHeroEffect:
                {
                    GameObject temp = Instantiate(PotionHeroEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y + 0.1f, Original.z);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;
            case DefineEnum.EffectType.CriticalParticle:
                {
                    GameObject temp = Instantiate(CriticalParticle, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y + 0.1f, Original.z);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;
            case DefineEnum.EffectType.KeyPress:
                {
                    // The key press effect is parented to the HUD panel rather than the particle
                    // container, so Original is read in the panel's space.
                    GameObject temp = Instantiate(KeyPressEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = DamageEffectPanel.transform;
                    temp.transform.localPosition = new Vector3(Original.x, Original.y + 0.1f, Original.z);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;
            case DefineEnum.EffectType.LevelUpEffect:
                {
                    GameObject temp = Instantiate(LevelUpEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = CriticalEffectParent.transform;
                    // The level-up particle is offset (0.010, 0.080) from Original.
                    temp.transform.localPosition = new Vector3(Original.x + 0.010f, Original.y + 0.080f, Original.z);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;
            case DefineEnum.EffectType.GameClearEffect:
                {
                    GameObject temp = Instantiate(GameClearEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = DamageEffectPanel.transform;
                    // The wave-clear effect is placed 0.1 below Original on the HUD panel and
                    // lasts 2.5 s, the longest of this overload.
                    temp.transform.localPosition = new Vector3(Original.x, Original.y - 0.1f, Original.z);
                    StartCoroutine(CriticalText(temp, 2.5f));
                }
                break;
        }
    }

    /// <summary>
    /// Places a button or UI effect as a child of the given UI transform at its local origin, so it
    /// moves with that widget; types other than the four handled do nothing.
    /// </summary>
    public void UIEffect(DefineEnum.EffectType type, Transform parent)
    {
        switch (type)
        {
            case DefineEnum.EffectType.CharacterUpgradeEffect:
                {
                    GameObject temp = Instantiate(CharacterUpgradeEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    // Parenting to the caller's transform means destroying that widget early also
                    // destroys the effect; CriticalText's later Destroy of the dead object then
                    // does nothing.
                    temp.transform.parent = parent;
                    temp.transform.localPosition = new Vector3(0, 0, 0);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;

            case DefineEnum.EffectType.SkillUseButtonEffect:
                {
                    GameObject temp = Instantiate(SkillUseButtonEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = parent;
                    temp.transform.localPosition = new Vector3(0, 0, 0);
                    StartCoroutine(CriticalText(temp, 1.5f));
                }
                break;

            case DefineEnum.EffectType.EquipmentUpgrade:
                {
                    GameObject temp = Instantiate(EquipmentUpgrade, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = parent;
                    temp.transform.localPosition = new Vector3(0, 0, 0);
                    // The equipment upgrade effect lasts 5 s; the other UI effects last 1.5 s, or
                    // 2 s for the potion button.
                    StartCoroutine(CriticalText(temp, 5f));
                }
                break;

            case DefineEnum.EffectType.PotionButtonEffect:
                {
                    GameObject temp = Instantiate(PotionButtonEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = parent;
                    temp.transform.localPosition = new Vector3(0, 0, 0);
                    StartCoroutine(CriticalText(temp, 2f));
                }
                break;
        }
    }

    /// <summary>
    /// Shows a localized floating label over parent when type is SkillUseStartEffect; text is a key
    /// passed to TextManager.GetText, not the text shown.
    /// </summary>
    public void SkillUseTextEffect(DefineEnum.EffectType type, Transform parent, string text, bool Critical=false)
    {
        switch (type)
        {
            case DefineEnum.EffectType.SkillUseStartEffect:
                {
                    GameObject temp = Instantiate(SkillUseStartEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                    temp.transform.parent = DamageEffectPanel.transform;
                    // The parent's world position is passed through Util.UbpToUsp to get the
                    // label's local position on the panel; the same conversion is used for all HUD
                    // text below.
                    Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x,  parent.position.y, parent.position.z));
                    temp.GetComponentInChildren<UILabel>().text = HDTextLanguage.TextManager.instance.GetText(text);
                    // The font is set after the text, through the same TextManager, on the first
                    // UILabel under the instance.
                    HDTextLanguage.TextManager.instance.SetFont( temp.GetComponentInChildren<UILabel>() );
                    temp.transform.localPosition = Original;
                    temp.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                    // Destroyed after 0.6 s through DamageText.
                    StartCoroutine(DamageText(temp, 0.6f));
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Floating "x&lt;count&gt;" pickup label 0.25 above parent. ItemIndex 0–3 picks one of four
    /// sprite names; any other index leaves the prefab's own sprite.
    /// </summary>
    public void ItemGetHudEffect(Transform parent, int ItemIndex, int count)
    {
        GameObject temp = Instantiate(ItemGetEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
        temp.transform.parent = DamageEffectPanel.transform;
        Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.25f, parent.position.z));
        switch (ItemIndex)
        {
            case 0:
            {
                temp.GetComponentInChildren<UISprite>().spriteName = "equipment_ui_11";
                break;
            }
            case 1:
            {
                temp.GetComponentInChildren<UISprite>().spriteName = "equipment_ui_12";
                break;
            }
            case 2:
            {
                temp.GetComponentInChildren<UISprite>().spriteName = "equipment_ui_13";
                break;
            }
            case 3:
            {
                temp.GetComponentInChildren<UISprite>().spriteName = "equipment_ui_14";
                break;
            }
        }
        // Example: count 3 shows "x3".
        temp.GetComponentInChildren<UILabel>().text  = "x" + count.ToString();
        temp.transform.localPosition = Original;
        temp.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
        // The fade waits 0.2 s and then runs 0.4 s, ending at 0.6 s, the same time DamageText
        // destroys the object.
        temp.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
        temp.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
        temp.GetComponentInChildren<TweenAlpha>().Play(true);
        temp.GetComponentInChildren<TweenPosition>().duration = 0.4f;
        temp.GetComponentInChildren<TweenPosition>().Play(true);
        StartCoroutine(DamageText(temp, 0.6f));
    }

    /// <summary>
    /// Same as ItemGetHudEffect, but the icon is chosen by rune type; a rune type without a case
    /// keeps the prefab sprite.
    /// </summary>
    public void RuneGetHudEffect(Transform parent, DefineEnum.RuneType ItemIndex, int count)
    {
        GameObject temp = Instantiate(ItemGetEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
        temp.transform.parent = DamageEffectPanel.transform;
        Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.25f, parent.position.z));
        switch (ItemIndex)
        {
            case DefineEnum.RuneType.Speed:
            {
                temp.GetComponentInChildren<UISprite>().spriteName = "ui_runic_1";
                break;
            }
            case DefineEnum.RuneType.Critical:
                {
                    temp.GetComponentInChildren<UISprite>().spriteName = "ui_runic_5";
                    break;
                }
            case DefineEnum.RuneType.Escape:
                {
                    temp.GetComponentInChildren<UISprite>().spriteName = "ui_runic_2";
                    break;
                }
            case DefineEnum.RuneType.Attack:
                {
                    temp.GetComponentInChildren<UISprite>().spriteName = "ui_runic_3";
                    break;
                }
            case DefineEnum.RuneType.Heal:
            {
                temp.GetComponentInChildren<UISprite>().spriteName = "ui_runic_4";
                break;
            }
        }
        temp.GetComponentInChildren<UILabel>().text = "x" + count.ToString();
        temp.transform.localPosition = Original;
        temp.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
        temp.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
        temp.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
        temp.GetComponentInChildren<TweenAlpha>().Play(true);
        temp.GetComponentInChildren<TweenPosition>().duration = 0.4f;
        temp.GetComponentInChildren<TweenPosition>().Play(true);
        StartCoroutine(DamageText(temp, 0.6f));
    }

    /// <summary>
    /// Dispatches HUD number and text effects over parent. Damage is shown negated for monster-side
    /// numbers and as is for hero numbers; Critical is not read by any case shown. Pooled cases
    /// reuse objects and hide them with ReuseDamageText, while the other cases instantiate and
    /// destroy.
    /// </summary>
    public void HudEffect(DefineEnum.EffectType type, Transform parent, int Damage = 0, bool Critical=false)
    {
        switch (type)
        {
            case DefineEnum.EffectType.DamageText:
            {
                // Pooled from the 5-slot ring; SetActive comes first so the components fetched
                // next belong to an active object.
                GameObject temp = GetHeroHudEffectObject();
                temp.SetActive(true);
                // The label is placed 0.08 above the target in world units before the conversion
                // to panel space.
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.08f, parent.position.z));
                // Hands the target object to HudEffectScript before the label is positioned.
                temp.GetComponent<HudEffectScript>().SetParentObject(parent.gameObject);
                // Damage is negated for display: 120 becomes "-120", and the default 0 shows "0".
                temp.GetComponentInChildren<UILabel>().text = (-Damage).ToString();
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // ResetToBeginning is needed because a reused label's tweens have already
                // finished; without it the label would stay faded out at its end position.
                temp.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
                temp.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                temp.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                temp.GetComponentInChildren<TweenAlpha>().Play(true);
                temp.GetComponentInChildren<TweenPosition>().ResetToBeginning();
                temp.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                temp.GetComponentInChildren<TweenPosition>().Play(true);
                // Each use starts its own hide timer, and timers from an earlier use of the same
                // slot still run, so a slot reused within 0.6 s is hidden when the earliest timer
                // fires.
                StartCoroutine(ReuseDamageText(temp, 0.6f));
            }
            break;

            case DefineEnum.EffectType.BonusMissileEffect:
            {
                GameObject temp = GetBonusMissileHudEffectObject();
                temp.SetActive(true);
                // Bonus missile numbers use cached TA and TP tweens on HudEffectScript and run at
                // half the usual timing: fade 0.2 s after a 0.1 s delay, ending at 0.3 s while the
                // label stays active until 0.6 s.
                HudEffectScript Eff = temp.GetComponent<HudEffectScript>();
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.08f, parent.position.z));
                Eff.SetParentObject(parent.gameObject);
                temp.GetComponentInChildren<UILabel>().text = (-Damage).ToString();
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                Eff.TA.ResetToBeginning();
                Eff.TA.duration = 0.2f;
                Eff.TA.delay = 0.1f;
                Eff.TA.Play(true);
                Eff.TP.ResetToBeginning();
                Eff.TP.duration = 0.2f;
                Eff.TP.Play(true);
                // The position tween's target is set to 20 units up on y.
                Eff.TP.to = new Vector3(0.0f, 20f);
                StartCoroutine(ReuseDamageText(temp, 0.6f));
            }
            break;

            case DefineEnum.EffectType.LevelUpEffect:
            {
                // Level-up text uses the LevelUpEffect2 prefab, 0.02 right and 0.15 above parent,
                // and is destroyed after 0.6 s.
                GameObject temp = Instantiate(LevelUpEffect2, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                temp.transform.parent = DamageEffectPanel.transform;
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x + 0.02f, parent.position.y + 0.15f, parent.position.z));
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                temp.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                temp.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                temp.GetComponentInChildren<TweenAlpha>().Play(true);
                temp.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                temp.GetComponentInChildren<TweenPosition>().Play(true);
                StartCoroutine(DamageText(temp, 0.6f));
            }
            break;

            case DefineEnum.EffectType.SkillUpEffect:
            {
                GameObject temp = Instantiate(LevelUpEffect2, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                temp.transform.parent = DamageEffectPanel.transform;
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x + 0.02f, parent.position.y + 0.15f, parent.position.z));
                // Same prefab as the level-up case with its label text replaced.
                temp.GetComponentInChildren<UILabel>().text = "Skil Up";
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                temp.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                temp.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                temp.GetComponentInChildren<TweenAlpha>().Play(true);
                temp.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                temp.GetComponentInChildren<TweenPosition>().Play(true);
                StartCoroutine(DamageText(temp, 0.6f));
            }
            break;

            case DefineEnum.EffectType.MonsterFairyDamageText:
            {
                // Fairy damage uses its own 30-slot pool with the same short tween timing as the
                // bonus missile case.
                GameObject temp = GetBonusPlusMHEObject();
                temp.SetActive(true);
                HudEffectScript Eff = temp.GetComponent<HudEffectScript>();
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.08f, parent.position.z));
                Eff.SetParentObject(parent.gameObject);
                temp.GetComponentInChildren<UILabel>().text = (-Damage).ToString();
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                Eff.TA.ResetToBeginning();
                Eff.TA.duration = 0.2f;
                Eff.TA.delay = 0.1f;
                Eff.TA.Play(true);
                Eff.TP.ResetToBeginning();
                Eff.TP.duration = 0.2f;
                Eff.TP.Play(true);
                Eff.TP.to = new Vector3(0.0f, 20f);
                StartCoroutine(ReuseDamageText(temp, 0.6f));
            }
            break;

            case DefineEnum.EffectType.MonsterFairyCriticalEffect:
            {
                // The fairy critical text is a fresh instance, destroyed rather than pooled.
                GameObject temp = Instantiate(FairyCriticalHudEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                temp.transform.parent = DamageEffectPanel.transform;
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.08f, parent.position.z));
                temp.GetComponent<HudEffectScript>().SetParentObject(parent.gameObject);
                temp.GetComponentInChildren<UILabel>().text = (-Damage).ToString();
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                temp.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                temp.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                temp.GetComponentInChildren<TweenAlpha>().Play(true);
                temp.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                temp.GetComponentInChildren<TweenPosition>().Play(true);
                StartCoroutine(DamageText(temp, 0.6f));
            }
            break;

            case DefineEnum.EffectType.HeroCriticalEffect:
            {
                // Hero critical text sits 0.21 above parent at 0.75 scale; no tween is configured
                // here, so the prefab's own animation runs until the 0.6 s destroy.
                GameObject temp = Instantiate(HeroCriticalTextObject, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                temp.transform.parent = DamageEffectPanel.transform;
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.21f, parent.position.z));
                temp.GetComponentInChildren<UILabel>().text = (-Damage).ToString();
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
                StartCoroutine(DamageText(temp, 0.6f));
            }
            break;

            case DefineEnum.EffectType.HeroDoubleAttackEffect:
            {
                GameObject temp = Instantiate(HeroDoubleAttackEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                temp.transform.parent = DamageEffectPanel.transform;
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.21f, parent.position.z));
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
                StartCoroutine(DamageText(temp, 0.6f));
            }
            break;

            case DefineEnum.EffectType.HeroDashEffect:
            {
                // Dash and crash text sit 0.18 above parent and differ only in prefab and scale
                // (0.78 and 0.8).
                GameObject temp = Instantiate(HeroDashTextObject, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                temp.transform.parent = DamageEffectPanel.transform;
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.18f, parent.position.z));
                temp.GetComponentInChildren<UILabel>().text = (-Damage).ToString();
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(0.78f, 0.78f, 1.0f);
                temp.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                temp.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                temp.GetComponentInChildren<TweenAlpha>().Play(true);
                temp.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                temp.GetComponentInChildren<TweenPosition>().Play(true);
                StartCoroutine(DamageText(temp, 0.6f));
            }
            break;


            case DefineEnum.EffectType.HeroCrashEffect:
            {
                GameObject temp = Instantiate(HeroCrashTextObject, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                temp.transform.parent = DamageEffectPanel.transform;
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.18f, parent.position.z));
                temp.GetComponentInChildren<UILabel>().text = (-Damage).ToString();
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                temp.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                temp.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                temp.GetComponentInChildren<TweenAlpha>().Play(true);
                temp.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                temp.GetComponentInChildren<TweenPosition>().Play(true);
                StartCoroutine(DamageText(temp, 0.6f));
            }
            break;

            case DefineEnum.EffectType.MonsterMissEffect:
            {
                // The monster miss label is a new instance with no number, linked to its target
                // through HudEffectScript.
                GameObject temp = Instantiate(MonsterMissEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                temp.transform.parent = DamageEffectPanel.transform;
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.08f, parent.position.z));
                temp.GetComponent<HudEffectScript>().SetParentObject(parent.gameObject);
                temp.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                temp.transform.localPosition = Original;
                temp.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                temp.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                temp.GetComponentInChildren<TweenAlpha>().Play(true);
                temp.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                temp.GetComponentInChildren<TweenPosition>().Play(true);
                StartCoroutine(DamageText(temp, 0.6f));
            }
            break;

            case DefineEnum.EffectType.HeroDamageText:
            {
                // Hero damage is pooled from 30 slots and shows Damage unnegated, e.g. 45 shows
                // "45".
                GameObject temp = GetHeroDamageEffectObject();
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.15f, parent.position.z));
                // Reset is called before the object is activated, so the pooled label starts its
                // display from its initial state rather than where its last use ended.
                temp.GetComponent<HeroHudEffectScript>().Reset();
                temp.SetActive(true);
                // Re-parenting on every use keeps the pooled label under the panel even if
                // something else moved it.
                temp.transform.parent = DamageEffectPanel.transform;
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
                temp.GetComponentInChildren<UILabel>().text = Damage.ToString();
                // Hidden after 0.5 s, 0.1 s sooner than the monster-side pooled text.
                StartCoroutine(ReuseDamageText(temp, 0.5f));
            }
            break;
            
            case DefineEnum.EffectType.MonsterCriticalEffect:
            {
                GameObject temp = Instantiate(MonsterCriticalEffect, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                temp.transform.parent = DamageEffectPanel.transform;
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.15f, parent.position.z));
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                temp.GetComponentInChildren<UILabel>().text = Damage.ToString();
                StartCoroutine(DamageText(temp, 0.5f));
            }
            break;

            case DefineEnum.EffectType.HeroMissEffect:
            {
                // The miss pool is 10 slots with the same Reset-then-activate order as hero
                // damage.
                GameObject temp = GetHeroMissEffectObject();
                temp.GetComponent<HeroHudEffectScript>().Reset();
                temp.SetActive(true);
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.15f, parent.position.z));
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                StartCoroutine(ReuseDamageText(temp, 0.5f));
            }
            break;

            case DefineEnum.EffectType.HealText:
            {
                // Heal numbers reuse the monster damage text prefab but are recolored green and
                // shown with a plus sign, e.g. "+30".
                GameObject temp = Instantiate(GameDamageTextObject, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                temp.transform.parent = DamageEffectPanel.transform;
                Vector3 Original = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.1f, parent.position.z));
                temp.GetComponentInChildren<UILabel>().text = "+" + Damage.ToString();
                temp.GetComponentInChildren<UILabel>().color = Color.green;
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
                temp.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                temp.GetComponentInChildren<TweenAlpha>().Play(true);
                temp.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                temp.GetComponentInChildren<TweenPosition>().Play(true);
                // The lifetime is read back from the tween duration just set (0.4 s), so changing
                // the fade length also changes when the label is destroyed.
                StartCoroutine(DamageText(temp, temp.GetComponentInChildren<TweenAlpha>().duration));
            }
            break;

            case DefineEnum.EffectType.CriticalText:
            {
                GameObject temp = Instantiate(GameCriticalParticle, new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
                temp.transform.parent = CriticalEffectParent.transform;
                // The parent's world position is used as the local position in
                // CriticalEffectParent, without the UbpToUsp conversion the HUD text cases use.
                Vector3 Original = new Vector3(parent.position.x, parent.position.y + 0.05f, parent.position.z);
                temp.transform.localPosition = Original;
                temp.transform.localScale = new Vector3(0.15f, 0.15f, 1.0f);
                StartCoroutine(CriticalText(temp, 0.5f));
            }
            break;
        }
    }
    
    /// <summary>
    /// Destroys the object after time seconds; WaitForSeconds is scaled by Time.timeScale, so the
    /// delay stretches when the game is slowed.
    /// </summary>
    IEnumerator DamageText(GameObject effectObject, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(effectObject);
    }

    /// <summary>
    /// Deactivates instead of destroying, which returns pooled text to its ring for reuse.
    /// </summary>
    IEnumerator ReuseDamageText(GameObject effectObject, float time)
    {
        yield return new WaitForSeconds(time);
        effectObject.SetActive(false);
    }

    /// <summary>
    /// Same behavior as DamageText: wait, then destroy. Particle and one-shot effects use this one.
    /// </summary>
    IEnumerator CriticalText(GameObject effectObject, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(effectObject);
    }

    /// <summary>
    /// Moves the effect to its target's local position, raised by Y, every frame until time seconds
    /// of scaled deltaTime have passed, then destroys it. Example: time 1 at 60 fps is about 60
    /// frames.
    /// </summary>
    IEnumerator ObjectFollow(GameObject effectObject, Transform parentTrans, float time, float Y=0.0f)
    {
        float alphaTime = 0f;
        while (alphaTime < time)
        {
            alphaTime += Time.deltaTime;
            // Unity's null check is also true for destroyed objects. If the target dies first, the
            // effect stops following and stays where it was until the time runs out.
            if (effectObject != null && parentTrans != null)
                effectObject.transform.localPosition = new Vector3(parentTrans.localPosition.x, parentTrans.localPosition.y + Y, parentTrans.localPosition.z);
            yield return null;
        }
        // The check avoids calling Destroy on an effect already removed by someone else.
        if (effectObject != null)
            Destroy(effectObject);
    }

    /// <summary>
    /// Like ObjectFollow, but it also ends as soon as the monster's HP is 0 or less, so a freeze
    /// effect vanishes on the frame its monster dies.
    /// </summary>
    IEnumerator ObjectFreezeFollow(MonsterObject monsterObject, GameObject effectObject, Transform parentTrans, float time, float Y=0.0f)
    {
        float alphaTime = 0f;
        while (alphaTime < time)
        {
            alphaTime += Time.deltaTime;
            // The HP check runs before the position update, so the effect is not moved on the
            // frame it is removed.
            if (monsterObject.Stat.HP <= 0)
                break;
            if (effectObject != null && parentTrans != null)
                effectObject.transform.localPosition = new Vector3(parentTrans.localPosition.x, parentTrans.localPosition.y + Y, parentTrans.localPosition.z);
            yield return null;
        }
        if (effectObject != null)
            Destroy(effectObject);
    }

    /// <summary>
    /// Same following loop as ObjectFollow, but it ends by deactivating, for pooled or stored
    /// objects that must stay alive to be handed out again.
    /// </summary>
    IEnumerator ObjectFollow2(GameObject effectObject, Transform parentTrans, float time, float Y = 0.0f)
    {
        float alphaTime = 0f;
        while (alphaTime < time)
        {
            alphaTime += Time.deltaTime;
            if (effectObject != null && parentTrans != null)
                effectObject.transform.localPosition = new Vector3(parentTrans.localPosition.x, parentTrans.localPosition.y + Y, parentTrans.localPosition.z);
            yield return null;
        }
        if (effectObject != null)
            effectObject.SetActive(false);
    }

    /// <summary>
    /// Waits time seconds, then fades the renderer's colour alpha linearly from 1 to 0 over one
    /// second and destroys the object. Example: 0.25 s into the fade, alpha is 0.75.
    /// </summary>
    IEnumerator FadeOutFinish(GameObject effectObject, float time)
    {
        yield return new WaitForSeconds(time);
        float alphaTime = 0f;
        while (alphaTime < 1.0f)
        {
            alphaTime += Time.deltaTime;
            // Renderer.material gives this renderer its own material instance, so the fade does
            // not change the shared material; the object needs a Renderer component, or this
            // throws.
            effectObject.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1.0f - alphaTime / 1.0f);
            yield return null;
        }
        Destroy(effectObject);
    }

    /// <summary>
    /// Instantiates one copy of every prefab in the list at the panel origin, each destroyed after
    /// 0.3 s. Any prefab that failed to load is null, and Instantiate then throws
    /// ArgumentException, which stops the loop at that entry.
    /// </summary>
    public void PlayAllEffect()
    {
        List<GameObject> itemList = new List<GameObject>();
        itemList.Add(GameDamageTextObject);
        itemList.Add(BonusMissileDamageTextObject);
        itemList.Add(HeroDamageTextObject);
        itemList.Add(HeroCriticalTextObject);
        itemList.Add(HeroDashTextObject);
        itemList.Add(HeroCrashTextObject);
        itemList.Add(HeroMissEffect);
        itemList.Add(MonsterMissEffect);
        itemList.Add(FairyCriticalHudEffect);
        itemList.Add(GameHeroDust);
        // The two scene containers are in the list too, so brief copies of them, with their
        // children, are created under the panel.
        itemList.Add(DamageEffectPanel);
        itemList.Add(CriticalEffectParent);
        itemList.Add(TreeMissileEffect);
        itemList.Add(CactusMissileEffect);
        itemList.Add(SuccubusMissileEffect);
        itemList.Add(SkillAttackUp);
        itemList.Add(SkillSuperAttack);
        itemList.Add(SkillAttackSpeed);
        itemList.Add(SkillDefenceUp);
        itemList.Add(SkillCriticalUp);
        itemList.Add(SkillCriticalPercentUp);
        itemList.Add(SkillAreaOfEffectAttack);
        itemList.Add(SkillAngryFairy);
        itemList.Add(SkillGoldGetUp);
        itemList.Add(HeroRevival);
        itemList.Add(HealEffect);
        itemList.Add(MonsterSkillHealEffect);
        itemList.Add(PosionEffect);

        itemList.Add(MonsterShield);
        itemList.Add(MonsterRevival);
        itemList.Add(MonsterSuperAttack);
        itemList.Add(MonstesrSuicideBombing);
        itemList.Add(CharacterUpgradeEffect);
        itemList.Add(SkillUseButtonEffect);
        itemList.Add(EquipmentUpgrade);
        itemList.Add(PotionHeroEffect);
        itemList.Add(PotionButtonEffect);
        itemList.Add(MonsterInvinchibleEffect);
        itemList.Add(MonsterCriticalEffect);

        itemList.Add(BonusMissileEffect);

        itemList.Add(CriticalParticle);

        itemList.Add(SkillUseStartEffect);

        itemList.Add(FreezeEffect);

        itemList.Add(ItemGetEffect);

        itemList.Add(KeyPressEffect);

        itemList.Add(LevelUpEffect);
        itemList.Add(LevelUpEffect2);

        itemList.Add(GameClearEffect);
        for (int i = 0; i < itemList.Count; i++)
        {
            GameObject temp = Instantiate(itemList[i], new Vector3(0.0f, 0.0f, 10f), Quaternion.identity) as GameObject;
            temp.transform.parent = DamageEffectPanel.transform;
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // A fixed 0.3 s lifetime for every copy, whatever the prefab's own animation length.
            StartCoroutine(CriticalText(temp, 0.3f));
        }
        itemList.Clear();
    }
}
