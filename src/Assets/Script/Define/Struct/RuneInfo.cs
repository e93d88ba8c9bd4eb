/*
 * Holds two integers, a rune level and value, with no behavior.
 */
using UnityEngine;

namespace DefineStruct {
    public class RuneInfo {
        public int nRuneLevel;
        public int nRuneValue;
    }
}
