using UnityEngine;

namespace HDSound
{
    public enum eSound
    {
        None = -1,
        TitleBGM,   //타이틀 BGM
        GameBGM,    //게임 BGM
        GameBGM2,   //게임 BGM2
        ButtonClick, //버튼 클릭

        hero_attack1, //용사 검 휘두르는 소리 1
        hero_attack2, //용사 검 휘두르는 소리 2
        hero_rightrun, //용자 오른쪽으로 가는 소리
        hero_leftrun, //용자 왼쪽으로 가는 소리

        Monster_damage1, //몬스터 데미지 입을 때 소리 1
        Monster_damage2, //몬스터 데미지 입을 때 소리 2
        hero_die, //용사 죽는 소리
        item_drop, //아이템 떨어지는 소리

        item_get, //아이템 먹는 소리
        gold_big,
        gold_small,
        gold_get,

        achievement_complete,//업적 달성
        reward_get,
        SFX_Buff_01,
        SFX_Buff_02,

        SFX_Button_Press,
        SFX_DaggerAttack_01,
        SFX_Explode_09,
        SFX_Hit_09,

        SFX_PickItem_03,
        SFX_Recovery_02,
        SFX_Song_02,
        SFX_Spawn_01,

        SFX_Buff_03,
        SFX_Charge_02,

        SFX_Explode_10,
        SFX_Explode_11,
        SFX_Boost_01,

        Count,
        FiaryAttackSound2,
        
        Max,
    }
} // : HDSound
