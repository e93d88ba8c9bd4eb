/*
 * Plain data holder for a current mission index and completion value.
 */
using UnityEngine;

namespace DefineStruct {
    public class SpecialMissionData {
        public int nNowMissionIndex;
        public int nNowMissionCompleteValue;
    }
}
