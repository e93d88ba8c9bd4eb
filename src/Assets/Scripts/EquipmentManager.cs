using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

// Keeps the equipment the hero wears (one sprite per equipment type) and shows it on the hero's skeleton: the slot
// of each type takes the equipment's alpha (the skeleton data here has no attachments to swap).
public class EquipmentManager
{
	private static EquipmentManager _instance = null;

	public static EquipmentManager GetInstance()
	{
		if (_instance == null)
			_instance = new EquipmentManager();
		return _instance;
	}

	private class EquipInfo
	{
		public string strSpriteName;
		public int nIndex;
		public int nGrade;
		public float fAlpha;
		public Color color;
	}

	// The hero skeleton's slot of each equipment type (Weapon, Helmet, Armor, Shield).
	private static readonly string[] SlotNames = { "weapon1", "head", "body", "shield" };

	private SkeletonAnimation m_HeroAnimation;
	private Dictionary<DefineEnum.EquipmentType, EquipInfo> m_vEquip = new Dictionary<DefineEnum.EquipmentType, EquipInfo>();

	public void HeroEquipmentInitailize(SkeletonAnimation heroAnimation)
	{
		m_HeroAnimation = heroAnimation;
		foreach (KeyValuePair<DefineEnum.EquipmentType, EquipInfo> pair in m_vEquip)
			Apply(pair.Key, pair.Value);
	}

	// Puts on equipment (sprite = the attachment's name); a color other than default sets the slot's alpha with it.
	public void EquipmentChangeEx(DefineEnum.EquipmentType type, string spriteName, int index, int grade, float alpha, Color color)
	{
		EquipInfo info = new EquipInfo();
		info.strSpriteName = spriteName;
		info.nIndex = index;
		info.nGrade = grade;
		info.fAlpha = alpha;
		info.color = color;
		m_vEquip[type] = info;
		Apply(type, info);
	}

	private void Apply(DefineEnum.EquipmentType type, EquipInfo info)
	{
		if (m_HeroAnimation == null || m_HeroAnimation.skeleton == null || string.IsNullOrEmpty(info.strSpriteName))
			return;
		int t = (int)type;
		if (t < 0 || t >= SlotNames.Length)
			return;
		Spine.Slot slot = m_HeroAnimation.skeleton.FindSlot(SlotNames[t]);
		if (slot == null)
			return;
		slot.a = info.color != default(Color) ? info.color.a * info.fAlpha : info.fAlpha;
	}
}
