///
/// Save/Load data (Serializable)
///

using System;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Serializable marks the class for .NET serializers. Every field is public and starts at zero or
/// empty.
/// </summary>
[Serializable]
public class SaveData
{
    public int SherRayn = 0;
    public int TechnicalPoint = 0;
    public List<string> ClearMissionList = new List<string>();
    public Dictionary<string, string> PartsSetInfo = new Dictionary<string, string>();
    public int VersionCode = 0;
}
