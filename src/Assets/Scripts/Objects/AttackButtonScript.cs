/*
 * Handles presses on the attack button, which Unity reports as true on press and false on release.
 * On a press that meets every combat condition, it fires fairy bonus missiles and resets their
 * cooldown. It then sets the shared touch state in DataManager, taking account of whether the heal
 * button is also held.
 */
using DefineEnum;
using UnityEngine;

public class AttackButtonScript : MonoBehaviour
{
	private void OnPress(bool flag)
	{
		DataManager.instance.m_bAttackButtonFlag = flag;
		// A missile fires only while the game speed is 1 or more, monsters exist, the state is
		// PLAY, and the first hero is alive and not dying. The auto-missile timer must also have
		// passed its threshold.
		if (flag && DataManager.instance.GameSpeed >= 1.0 && DataManager.instance.MonsterManager.Count > 0 && DataManager.instance.m_eGameState == GameState.PLAY && DataManager.instance.HeroManager[0].Stat.HP > 0 && DataManager.instance.HeroManager[0].Stat.CharacterState != CharacterState.DYING && DataManager.instance.HeroManager[0].Stat.CharacterState != CharacterState.DIE && DataManager.instance.GM.AutoBonusMissileTime > CommonHeader.GetInstance().AIAutoBonusMissileTime)
		{
			int missileCount = 0;
			// Only a speed of exactly 2 gives two missiles. For example, a speed of 1.5 gives one.
			if (DataManager.instance.GameSpeed == 2f)
			{
				missileCount = 2;
			}
			else
			{
				missileCount = 1;
			}
			for (int i = 0; i < missileCount; i++)
			{
				DataManager.instance.CreateBonusMissile(new Vector3(DataManager.instance.GM.AttackerFairy.transform.localPosition.x + 0.01f, DataManager.instance.GM.AttackerFairy.transform.localPosition.y + 0.04f, 0f));
				DataManager.instance.mFairySuperAttack++;
			}
			DataManager.instance.GM.AutoBonusMissileTime = 0f;
		}
		if (flag && !DataManager.instance.m_bHealButtonFlag)
		{
			DataManager.instance.m_bAttackButtonFlag = flag;
			DataManager.instance.m_eGameTouchState = GameTouchState.Attack;
		}
		else
		{
			// A press while heal is held leaves the touch state as it is.
			if (flag)
			{
				return;
			}
			DataManager.instance.m_bAttackButtonFlag = flag;
			// On release, an Attack state falls back to Heal if heal is still held. Any other case
			// clears it to None.
			if (DataManager.instance.m_eGameTouchState == GameTouchState.Attack && DataManager.instance.m_bHealButtonFlag)
			{
				DataManager.instance.m_eGameTouchState = GameTouchState.Heal;
			}
			else
			{
				DataManager.instance.m_eGameTouchState = GameTouchState.None;
			}
		}
	}
}
