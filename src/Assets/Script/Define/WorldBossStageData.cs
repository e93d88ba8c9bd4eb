/*
 * Holds a long best score, an int best step and a clear flag.
 */
using UnityEngine;

namespace DefineStruct {
    public class WorldBossStageData {
        public long nBestScore;
        public int nBestStep;
        public bool bStageClearFlag;
    }
}
