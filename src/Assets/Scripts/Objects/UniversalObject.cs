/*
 * Holds a Status together with index and sprite fields, and the constructor always creates stat.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class UniversalObject
{

    public Status stat;
    public int UniversalIndex;
    public int ImageIndex;
    public string SpriteName;
    public UniversalObject()
    {
        stat = new Status();
    }
}
