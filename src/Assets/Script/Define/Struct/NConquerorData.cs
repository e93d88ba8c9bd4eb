/*
 * ConquerorUpgradeChild maps int keys to ConquerorUpgradeInfo entries. ConquerorData holds a type,
 * current and evolution levels, two float abilities, a float cooldown and an unlock flag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DefineStruct {
	public class ConquerorUpgradeChild {
		public Dictionary<int, ConquerorUpgradeInfo> vData;
	}

	public class ConquerorData {
		public DefineEnum.ConquerorType eConquerorType;
		public int nConquerorNowLevel;
		public int nConquerorEvolutionLevel;
		public float nConquerorAbility;
		public float fConquerorEvolutionAbility;
		public float nConquerorCoolTime;
		public bool bConquerorUnlockFlag;
	}
}
