/*
 * Holds one character's combat, drop and movement stats. Most numbers sit in SecValueInt32,
 * SecValueInt64 or SecValueFloat wrapper fields, and each public property just reads or writes
 * that wrapper's Value. The properties do no range checks and have no side effects, so callers
 * enforce every rule, such as keeping HP within HPMax. The names, cooldown flags, origin position,
 * state and move method are ordinary fields. The constructor runs Init, which builds and zeroes
 * every wrapper, so a new instance needs no further setup.
 */
using EvriRen;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Status
{
    /// <summary>
    /// Each level counter is stored apart from the stat beside it (m_nAttLevel beside m_fAtt,
    /// m_nDefLevel beside m_fDef). Nothing in this class links a level to its value, so changing
    /// one never updates the other.
    /// </summary>
    protected SecValueInt32 m_nHpLevel;
    /// <summary>
    /// m_fHP, m_fHPMax and m_fAtt are 64-bit wrappers exposed as long properties. These three can
    /// therefore hold values beyond the int range that limits the level, coin and drop fields.
    /// </summary>
    protected SecValueInt64 m_fHP;
    protected SecValueInt64 m_fHPMax;
    protected SecValueFloat m_fMP;
    /// <summary>
    /// Coin is an int, so it is capped at int.MaxValue. The setter accepts negative values because
    /// it does no checking.
    /// </summary>
    protected SecValueInt32 m_nCoin;
    protected SecValueFloat m_fCoolTime;
    protected SecValueFloat m_fNowCoolTime;
    protected SecValueInt32 m_nAttLevel;
    protected SecValueInt64 m_fAtt;
    protected SecValueFloat m_fSwordEnergyAtt;
    protected SecValueFloat m_fAttSpeed;
    protected SecValueInt32 m_nDefLevel;
    protected SecValueFloat m_fDef;
    protected SecValueFloat m_fMoveSpeed;
    protected SecValueFloat m_fMoveTimeSpeed;
    protected SecValueInt32 m_nCriticalLevel;
    protected SecValueFloat m_fCritical;
    protected SecValueFloat m_fCriticalPercent;
    protected SecValueFloat m_fDex;
    protected SecValueInt32 m_nDropItemIndex;
    protected SecValueInt32 m_nDropItemCount;
    protected SecValueFloat m_fDropItemPercent;
    /// <summary>
    /// These two hold ints despite their prefix. Nothing here requires DropGoldMin &lt;=
    /// DropGoldMax, so any code that picks a value between them must handle reversed bounds.
    /// </summary>
    protected SecValueInt32 m_fDropGoldMin;
    protected SecValueInt32 m_fDropGoldMax;
    /// <summary>
    /// Both strings stay unwrapped, and Init never assigns them. A new instance therefore returns
    /// null from CharacterName and MissileName until a caller sets them.
    /// </summary>
    protected string m_strCharacterName;
    protected string m_MissilePrefabName;
    protected SecValueInt32 m_nRecoveryLevel;
    protected SecValueFloat m_fRecovery;

    protected bool m_bCoolStop;
    
    /// <summary>
    /// Init does not set this either, so it keeps Vector2's default of (0, 0) until it is assigned.
    /// </summary>
    protected Vector2 m_OriginPosition;
    protected DefineEnum.CharacterState m_eCharacterState;
    protected bool m_bCoolTimeComplete;
    protected DefineEnum.MoveMethod m_eCharacterMoveMethod;


    /// <summary>
    /// Init is private, so within this class the constructor is its only caller. No public reset
    /// exists, and a fresh zeroed status needs a new instance.
    /// </summary>
    public Status()
    {
        Init();
    }

    public int HpLevel
    {
        get
        {
            return m_nHpLevel.Value;
        }
        set
        {
            m_nHpLevel.Value = value;
        }
    }


    /// <summary>
    /// The setter stores the value as given. HP may go negative or above HPMax, for example HP =
    /// 120 with HPMax = 100 stays 120.
    /// </summary>
    public long HP
    {
        get
        {
            return m_fHP.Value;
        }
        set
        {
            m_fHP.Value = value;
        }
    }

    public long HPMax
    {
        get
        {
            return m_fHPMax.Value;
        }
        set
        {
            m_fHPMax.Value = value;
        }
    }

    public float MP
    {
        get
        {
            return m_fMP.Value;
        }
        set
        {
            m_fMP.Value = value;
        }
    }

    public int Coin
    {
        get
        {
            return m_nCoin.Value;
        }
        set
        {
            m_nCoin.Value = value;
        }
    }

    /// <summary>
    /// CoolTime and NowCoolTime are independent values. Nothing here advances NowCoolTime, compares
    /// it with CoolTime, or sets CoolTimeComplete, so that logic lives with the callers.
    /// </summary>
    public float CoolTime
    {
        get
        {
            return m_fCoolTime.Value;
        }
        set
        {
            m_fCoolTime.Value = value;
        }
    }

    public float NowCoolTime
    {
        get
        {
            return m_fNowCoolTime.Value;
        }
        set
        {
            m_fNowCoolTime.Value = value;
        }
    }

    public int AttLevel
    {
        get
        {
            return m_nAttLevel.Value;
        }
        set
        {
            m_nAttLevel.Value = value;
        }
    }

    public long Att
    {
        get
        {
            return m_fAtt.Value;
        }
        set
        {
            m_fAtt.Value = value;
        }
    }

    public float SwordEnergyAtt
    {
        get
        {
            return m_fSwordEnergyAtt.Value;
        }
        set
        {
            m_fSwordEnergyAtt.Value = value;
        }
    }

    public float AttSpeed
    {
        get
        {
            return m_fAttSpeed.Value;
        }
        set
        {
            m_fAttSpeed.Value = value;
        }
    }

    public int DefLevel
    {
        get
        {
            return m_nDefLevel.Value;
        }
        set
        {
            m_nDefLevel.Value = value;
        }
    }

    public float Def
    {
        get
        {
            return m_fDef.Value;
        }
        set
        {
            m_fDef.Value = value;
        }
    }

    public float MoveSpeed
    {
        get
        {
            return m_fMoveSpeed.Value;
        }
        set
        {
            m_fMoveSpeed.Value = value;
        }
    }

    public float MoveTimeSpeed
    {
        get
        {
            return m_fMoveTimeSpeed.Value;
        }
        set
        {
            m_fMoveTimeSpeed.Value = value;
        }
    }

    public int CriticalLevel
    {
        get
        {
            return m_nCriticalLevel.Value;
        }
        set
        {
            m_nCriticalLevel.Value = value;
        }
    }

    public float Critical
    {
        get
        {
            return m_fCritical.Value;
        }
        set
        {
            m_fCritical.Value = value;
        }
    }

    /// <summary>
    /// Critical and CriticalPercent are separate floats. This class does not derive either from
    /// CriticalLevel or from the other.
    /// </summary>
    public float CriticalPercent
    {
        get
        {
            return m_fCriticalPercent.Value;
        }
        set
        {
            m_fCriticalPercent.Value = value;
        }
    }

    public float Dex
    {
        get
        {
            return m_fDex.Value;
        }
        set
        {
            m_fDex.Value = value;
        }
    }

    public int DropItemIndex
    {
        get
        {
            return m_nDropItemIndex.Value;
        }
        set
        {
            m_nDropItemIndex.Value = value;
        }
    }

    public int DropItemCount
    {
        get
        {
            return m_nDropItemCount.Value;
        }
        set
        {
            m_nDropItemCount.Value = value;
        }
    }

    /// <summary>
    /// The setter does no range checking, so this float is stored exactly as passed.
    /// </summary>
    public float DropItemPercent
    {
        get
        {
            return m_fDropItemPercent.Value;
        }
        set
        {
            m_fDropItemPercent.Value = value;
        }
    }

    /// <summary>
    /// The property is int even though the backing field is named with an f prefix.
    /// </summary>
    public int DropGoldMin
    {
        get
        {
            return m_fDropGoldMin.Value;
        }
        set
        {
            m_fDropGoldMin.Value = value;
        }
    }


    public int DropGoldMax
    {
        get
        {
            return m_fDropGoldMax.Value;
        }
        set
        {
            m_fDropGoldMax.Value = value;
        }
    }

    public string CharacterName
    {
        get
        {
            return m_strCharacterName;
        }
        set
        {
            m_strCharacterName = value;
        }
    }

    public string MissileName
    {
        get
        {
            return m_MissilePrefabName;
        }
        set
        {
            m_MissilePrefabName = value;
        }
    }

    public int RecoveryLevel
    {
        get
        {
            return m_nRecoveryLevel.Value;
        }
        set
        {
            m_nRecoveryLevel.Value = value;
        }
    }

    public float Recovery
    {
        get
        {
            return m_fRecovery.Value;
        }
        set
        {
            m_fRecovery.Value = value;
        }
    }

    /// <summary>
    /// CoolStop is a plain bool with no wrapper, so setting it only records the flag and does not
    /// touch NowCoolTime.
    /// </summary>
    public bool CoolStop
    {
        get
        {
            return m_bCoolStop;
        }
        set
        {
            m_bCoolStop = value;
        }
    }

    public Vector2 OriginPosition
    {
        get
        {
            return m_OriginPosition;
        }
        set
        {
            m_OriginPosition = value;
        }
    }
    /// <summary>
    /// The setter stores any enum value without transition checks, so moving between states is
    /// entirely up to the caller.
    /// </summary>
    public DefineEnum.CharacterState CharacterState
    {
        get
        {
            return m_eCharacterState;
        }
        set
        {
            m_eCharacterState = value;
        }
    }
    public bool CoolTimeComplete
    {
        get
        {
            return m_bCoolTimeComplete;
        }
        set
        {
            m_bCoolTimeComplete = value;
        }
    }

    public DefineEnum.MoveMethod CharacterMoveMethod
    {
        get
        {
            return m_eCharacterMoveMethod;
        }
        set
        {
            m_eCharacterMoveMethod = value;
        }
    }

    /// <summary>
    /// Each wrapper is built before its property is assigned, because the setter writes through the
    /// field's Value. Reordering a pair would make the setter write to a wrapper that has not been
    /// created yet. The Int32 and Int64 wrappers are built with the argument 5, and the float
    /// wrappers use the parameterless constructor.
    /// </summary>
    void Init()
    {
        m_nHpLevel = new SecValueInt32(5);
        HpLevel = 0;
        m_fHP = new SecValueInt64(5);
        HP = 0;
        m_fHPMax = new SecValueInt64(5);
        HPMax = 0;
        m_fMP = new SecValueFloat();
        MP = 0.0f;
        m_nCoin = new SecValueInt32(5);
        Coin = 0;
        m_fCoolTime = new SecValueFloat();
        CoolTime = 0.0f;
        m_fNowCoolTime = new SecValueFloat();
        NowCoolTime = 0.0f;
        m_nAttLevel = new SecValueInt32(5);
        AttLevel = 0;
        m_fAtt = new SecValueInt64(5);
        Att = 0;
        m_fSwordEnergyAtt = new SecValueFloat();
        SwordEnergyAtt = 0.0f;
        m_fAttSpeed = new SecValueFloat();
        AttSpeed = 0.0f;
        m_nDefLevel = new SecValueInt32(5);
        DefLevel = 0;
        m_fDef = new SecValueFloat();
        // The integer literal 0 converts implicitly to float here, so Def gets the same 0.0f as
        // the other float stats.
        Def = 0;
        m_fMoveSpeed = new SecValueFloat();
        MoveSpeed = 0.0f;
        m_fMoveTimeSpeed = new SecValueFloat();
        MoveTimeSpeed = 0.0f;
        m_nCriticalLevel = new SecValueInt32(5);
        CriticalLevel = 0;
        m_fCritical = new SecValueFloat();
        Critical = 0.0f;
        m_fCriticalPercent = new SecValueFloat();
        CriticalPercent = 0.0f;
        m_fDex = new SecValueFloat();
        Dex = 0.0f;
        m_nDropItemIndex = new SecValueInt32(5);
        DropItemIndex = 0;
        m_nDropItemCount = new SecValueInt32(5);
        DropItemCount = 0;
        m_fDropItemPercent = new SecValueFloat();
        DropItemPercent = 0.0f;
        m_fDropGoldMin = new SecValueInt32(5);
        DropGoldMin = 0;
        m_fDropGoldMax = new SecValueInt32(5);
        DropGoldMax = 0;
        m_nRecoveryLevel = new SecValueInt32(5);
        RecoveryLevel = 0;
        m_fRecovery = new SecValueFloat();
        Recovery = 0.0f;

        // CoolStop starts false, and the cooldown fields above start at 0.
        CoolStop = false;

        // These three are written directly to their fields rather than through properties. The
        // result is the same because those properties have no extra logic. A fresh character
        // starts in the NONE state with TimeBase movement and no finished cooldown.
        m_bCoolTimeComplete = false;
        m_eCharacterState = DefineEnum.CharacterState.NONE;
        m_eCharacterMoveMethod = DefineEnum.MoveMethod.TimeBase;
    }
}
