using System;

/// <summary> 완료한 업그레이드 한 건. SaveLoadManager 가 public 필드를 JSON 으로 옮긴다. </summary>
[Serializable]
public class UpgradeInfo {

	public string Name = string.Empty;
	public bool Done = false;
}
