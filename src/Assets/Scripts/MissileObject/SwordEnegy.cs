/*
 * Moves a spinning projectile to the right and damages each living monster its trigger touches.
 * Once it passes the boundary it returns to the first hero and switches itself off, ready to be
 * reused.
 */
using UnityEngine;

public class SwordEnegy : MonoBehaviour {

    private Transform m_transform;
    Vector3 WhatPosition;
    public SpriteRenderer spriteRenderer;
    private float AccRotate;

    public GameObject SuperEffect;
    public bool SuperAttackEffectFlag;

    private void Awake()
    {
        m_transform = transform;
        // The right-hand boundary is worked out once from user position x 1280.
        WhatPosition = Util.instance.UserToUnityPosition(new Vector3(1280,0,0));
    }

    public void SuperSetting()
    {
        // Copies the shared flag and shows SuperEffect only when it is set.
        SuperAttackEffectFlag = DataManager.instance.SuperAttackDevilFlag;
        SuperEffect.SetActive(SuperAttackEffectFlag);
    }

    void Update () {

        // Travel is 1.3 units per second and spin is 1000 degrees per second, both scaled by
        // GameSpeed. At GameSpeed 2 that is 2.6 units and 2000 degrees per second.
        float Move = 1.3f * DataManager.instance.GameSpeed * Time.deltaTime;
        AccRotate += (DataManager.instance.GameSpeed * Time.deltaTime) * 1000f;

        m_transform.localPosition = new Vector3(m_transform.localPosition.x +Move ,m_transform.localPosition.y  ,m_transform.localPosition.z);
        m_transform.localRotation = Quaternion.Euler(0f, 0f, AccRotate);


        if (m_transform.localPosition.x > WhatPosition.x)
        {
            // Moves back to 0.02 above the first hero before deactivating, so the next activation
            // starts from there.
            transform.localPosition = new Vector3(DataManager.instance.HeroManager[0].transform.localPosition.x, DataManager.instance.HeroManager[0].transform.localPosition.y + 0.02f, 0);
            gameObject.SetActive(false);
        }

    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Monster")
        {
            MonsterObject enemy = other.gameObject.GetComponent<MonsterObject>();
            // Monsters that are already DYING or DIE are skipped, so they take no further hits.
            if (enemy.Stat.CharacterState != DefineEnum.CharacterState.DYING && enemy.Stat.CharacterState != DefineEnum.CharacterState.DIE)
            {
                DataManager.instance.AttackMonster(enemy);
            }
        }
    }
}
