/*
 * Declares a callback type that receives a single boolean result flag.
 */
using UnityEngine;

namespace HDNetwork
{
    public delegate void NetworkCallBack(bool bResult);
}// : HDNetwork
