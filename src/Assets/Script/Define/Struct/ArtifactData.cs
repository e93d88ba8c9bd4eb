using UnityEngine;
using System.Collections.Generic;

namespace DefineStruct {
    public class UseArtifactData {
        public int mIndex;
        public DefineEnum.ArtifactType eType;
        public DefineEnum.ArtifactGradeType mGrade;
        public bool mOpenFlag; // false면 잠겨있음. true면 Owned에서 열림.
    }

    public class ArtifactDataChild {
        public DefineEnum.ArtifactType eType = DefineEnum.ArtifactType.None;
        public int mLevel;         // 아티팩트 강화
        public float mAbilityValue; // 아티팩트 능력치.
        public bool mUseFlag;       // 장착 여부
        public bool mOpenFlag;      // true면 Owned(잠김X), false면 잠김
        public DefineEnum.ArtifactGradeType mGrade; // 등급.
    }

    public class ArtifactData {
        public Dictionary<DefineEnum.ArtifactGradeType, ArtifactDataChild> vData;
    }

    public class ArtifactAbilityData {
        public float mAbilityValue;   // 능력치 값
        public float mConditionValue; // 발현 조건 값
    }
}
