/*
 * Pairs a scene GameObject with a use flag; it has no behavior.
 */
using UnityEngine;

namespace DefineStruct {
    public class MonsterPoolObject {
        public bool bUseFlag;
        public GameObject mObject;
    }
}
