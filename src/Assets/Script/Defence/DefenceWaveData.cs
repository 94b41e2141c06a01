/*
 * Holds an inspector-editable list of defence waves, each giving an enemy level, a delay and a TP
 * value.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WaveData
{
    public int EnemyLevel;
    public float Delay;
    public int TP;
}

public class DefenceWaveData : MonoBehaviour {

    public List<WaveData> WaveDataList = new List<WaveData>();
}
