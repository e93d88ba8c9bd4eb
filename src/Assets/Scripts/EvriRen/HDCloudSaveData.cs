/*
 * Enumerates the possible results of cloud save and load operations.
 */
using UnityEngine;


namespace EvriRen
{
    public enum CloudSaveResult
    {
        SaveSuccess,
        SaveFailed,
        StillWorking,
        LoadSuccess,
        LoadFailed,
        LessPlayTime,
        NotCompatible
    }

}
