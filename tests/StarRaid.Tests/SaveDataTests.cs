/*
 * Round-trips SaveLoadManager's save formats: an upgrade list through its JSON helpers, and a
 * SaveData through the private string serializer and back, reached by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Save data: the upgrade list's JSON form and the cloud string (STARRAID + compressed base64).
public class SaveDataTests
{
	public SaveDataTests()
	{
		EngineHost.Reset();
	}

	[Fact]
	public void UpgradeListRoundTripsThroughJson()
	{
		List<UpgradeInfo> list = new List<UpgradeInfo>();
		list.Add(new UpgradeInfo { Name = "Laser", Done = true });
		// A non-ASCII name with embedded quotes checks that escaping survives the round trip.
		list.Add(new UpgradeInfo { Name = "실드 \"Mk2\"", Done = false });

		string json = SaveLoadManager.makeJsonStringFromObjectArray(list);
		List<UpgradeInfo> back = SaveLoadManager.makeObjectListFromJsonString<UpgradeInfo>(json);

		Assert.Equal(2, back.Count);
		Assert.Equal("Laser", back[0].Name);
		Assert.True(back[0].Done);
		Assert.Equal("실드 \"Mk2\"", back[1].Name);
		Assert.False(back[1].Done);
	}

	[Fact]
	public void CloudStringRoundTripsThroughCompression()
	{
		SaveData data = new SaveData();
		data.SherRayn = 7;
		data.TechnicalPoint = 2200;
		data.VersionCode = 3;
		data.ClearMissionList.Add("Mission01");
		data.PartsSetInfo["Cruiser"] = "Engine02";

		// Both methods are private statics; SerializeToString is generic, so it is closed over
		// SaveData, while DeserializeFromString is called as it stands.
		MethodInfo serialize = typeof(SaveLoadManager).GetMethod("SerializeToString", BindingFlags.NonPublic | BindingFlags.Static);
		MethodInfo deserialize = typeof(SaveLoadManager).GetMethod("DeserializeFromString", BindingFlags.NonPublic | BindingFlags.Static);
		string text = (string)serialize.MakeGenericMethod(typeof(SaveData)).Invoke(null, new object[] { data });
		// DeserializeFromString answers an empty SaveData on any failure, so every value is checked
		SaveData back = (SaveData)deserialize.Invoke(null, new object[] { text });

		// The serialized string carries this prefix ahead of the compressed body.
		Assert.StartsWith("STARRAID", text);
		Assert.Equal(7, back.SherRayn);
		Assert.Equal(2200, back.TechnicalPoint);
		Assert.Equal(3, back.VersionCode);
		Assert.Equal(new List<string> { "Mission01" }, back.ClearMissionList);
		Assert.Equal("Engine02", back.PartsSetInfo["Cruiser"]);
	}
}
