/*
 * Builds a gunship with a PartsControl, two PartsSlots, their PartsLevels and hidden Parts, then
 * drives them through either lobby UI prefabs or battle start. Scene must run first, because Slot,
 * Level and Part hang their objects off mShip and register with mControl. Lobby then adds the
 * prefab chain the trigger opens: icon, change-parts dialog, part detail and detail dialog, each
 * held in a field of the one before. The tests judge buying and equipping by the credits and
 * parts-set keys in SaveLoadManager and by which part objects are active.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static SceneObjects;

// Ship parts. A gunship with an engine slot (two levels of one engine part, bought with TP) and an armour
// slot (one part bought with SherRayn); in the lobby its trigger, icons and dialogs buy, equip and upgrade them,
// and in battle Unit.Start applies the equipped part.
public class PartsTests
{
	/// <summary>
	/// Filled again for each test by Scene, and by Lobby for the prefabs and trigger; xUnit makes a
	/// new instance per test, so nothing carries over.
	/// </summary>
	UnitValue mShip;
	PartsControl mControl;
	PartsSlot mEngineSlot, mArmorSlot;
	PartsLevel mEngine;
	Parts mLv1, mLv2, mArmor;
	SpriteRenderer mBooster;
	UnitSelectTrigger mTrigger;
	GameObject mIconPrefab, mChangePrefab, mDialogPrefab;

	/// <summary>
	/// The data path is emptied and the save data reloaded before the ship spawns, so no earlier
	/// test's credits or parts leak in; the tests pick lobby or battle behaviour only through
	/// sceneName.
	/// </summary>
	void Scene(string sceneName)
	{
		SaveLoadTests.FreshDataPath();
		BattleScene.Build();
		UnityEngine.SceneManagement.SceneManager.activeSceneName = sceneName;
		SaveLoadManager.Instance.LoadSaveData(null);
		mShip = BattleScene.Spawn(BattleScene.Gunship, Vector3.zero);
		mControl = mShip.gameObject.AddComponent<PartsControl>();
		mControl.Description = "ID_GUNSHIP_DESC";
		mControl.ToZoom = 5;
		mEngineSlot = Slot("EngineSlot", PartsSlotCategory.Booster, 0.5f);
		// Category None: the lobby trigger still gives this slot an icon (two icons in the first
		// test), while the ship upgrade dialog shows none for it.
		mArmorSlot = Slot("ArmorSlot", PartsSlotCategory.None, -0.5f);
		mEngine = Level(mEngineSlot, "Engine");
		mLv1 = Part(mEngine, "Engine_LV1", 100, MoneyKind.TechnicalPoint);
		mLv1.MaxSpeed = 2;
		// Lv2 carries every value the battle test checks (move type, speed 3, both adds, defence
		// 4); RotateSpeed is left unset, and the ship's own rotate speed is expected to stay.
		mLv2 = Part(mEngine, "Engine_LV2", 300, MoneyKind.TechnicalPoint);
		mLv2.MoveType = Movement.MOVE.FowardNonStopMove;
		mLv2.MaxSpeed = 3;
		mLv2.MaxSpeedAdd = 0.5f;
		mLv2.AccelerationAdd = 0.2f;
		mLv2.DefenceAdd = 4;
		mBooster = Child(mLv2.gameObject, "boost").AddComponent<SpriteRenderer>();
		mLv2.BoostRendererList.Add(mBooster);
		// Priced in SherRayn, so the credit test can hold plenty of TP and still fail to buy it.
		mArmor = Part(Level(mArmorSlot, "Armor"), "Armor_SR", 2, MoneyKind.Sherrayn);
	}

	void Lobby()
	{
		Scene("Loby2");
		new GameObject("LobyUI").AddComponent<LobyUI>();
		GameObject faraway = new GameObject("FarawayField");
		faraway.AddComponent<FieldScroll>();
		faraway.AddComponent<Zoom>();
		GameObject alert = EngineHost.CreatePrefab("InfoAlert");
		alert.AddComponent<InfoAlert>();
		Label(Child(alert, "Frame"), "Text");
		// Registered under this resource path so code that loads the alert by path finds it; the
		// upgrade test expects exactly one after upgrading.
		EngineHost.RegisterResource("Prefabs/UI/InfoAlert", alert);

		mDialogPrefab = Ui<PartsDetailDialog>("PartsDetailDialog").gameObject;
		PartsDetailDialog dialog = mDialogPrefab.GetComponent<PartsDetailDialog>();
		// Specific is set by hand and then filled on its own, so its rows (Level, MaxSpeed and so
		// on) get the Prev/Next labels that Row reads.
		dialog.Specific = Child(mDialogPrefab, "Specific").AddComponent<SpecificationTable>();
		dialog.Specific.gameObject.AddComponent<UITable>();
		Fill(dialog.Specific);
		PartDetail detail = Ui<PartDetail>("PartDetail");
		detail.PartsDetailDialogUI = mDialogPrefab;
		ChangePartsDialog change = Ui<ChangePartsDialog>("ChangePartsDialog");
		change.PartsDetailPrefab = detail.gameObject;
		mChangePrefab = change.gameObject;
		PartIconUI icon = Ui<PartIconUI>("PartIcon");
		icon.ChangePartsDialogUI = mChangePrefab;
		// Maps the Booster category to the name key the first test matches to pick out the engine
		// icon.
		icon.PartUI_InfoList.Add(new PartUI_Info { PartName = "ID_PARTS_ENGINE", Category = PartsSlotCategory.Booster, Icon = new Sprite() });
		mIconPrefab = icon.gameObject;

		GameObject info = EngineHost.CreatePrefab("UnitInfo");
		Label(info, "Title");
		Label(info, "Description");
		Label(info, "UnitStatus");
		mTrigger = Child(mShip.gameObject, "Trigger").AddComponent<UnitSelectTrigger>();
		mTrigger.PartIconUI = mIconPrefab;
		mTrigger.UnitInfoUI = info;
		// One step so the new components' Awake and Start run before a test clicks anything.
		EngineHost.Step();
	}

	PartsSlot Slot(string name, PartsSlotCategory category, float anchorX)
	{
		PartsSlot slot = Child(mShip.gameObject, name).AddComponent<PartsSlot>();
		slot.Category = category;
		slot.AnchorX_InUI = anchorX;
		// Engine is added before armour, so PartsSlotList keeps that order.
		mControl.PartsSlotList.Add(slot);
		return slot;
	}

	static PartsLevel Level(PartsSlot slot, string name)
	{
		PartsLevel level = Child(slot.gameObject, name).AddComponent<PartsLevel>();
		slot.PartsLevelList.Add(level);
		return level;
	}

	// a part as the prefab keeps it: hidden until its slot shows the equipped one
	static Parts Part(PartsLevel level, string name, int value, MoneyKind credit)
	{
		GameObject go = Child(level.gameObject, name);
		go.SetActive(false);
		Parts parts = go.AddComponent<Parts>();
		// Underscores become spaces for display ("Engine_LV1" shows as "Engine LV1"), while the
		// object name keeps them for the save keys.
		parts.Name = name.Replace('_', ' ');
		parts.Description = "ID_" + name;
		parts.DetailDescription = "ID_" + name + "_DETAIL";
		parts.Value = value;
		parts.Credit = credit;
		level.PartsList.Add(parts);
		return parts;
	}

	// a UI prefab whose widget fields are children of its own (a GameObject field gets Prev/Next labels)
	static T Ui<T>(string name) where T : Component
	{
		T ui = EngineHost.CreatePrefab(name).AddComponent<T>();
		Fill(ui);
		return ui;
	}

	/// <summary>
	/// Goes over the component's public fields; types other than the four handled are left alone,
	/// so prefab links such as PartsDetailDialogUI are set by hand afterwards.
	/// </summary>
	static void Fill(Component ui)
	{
		// The generic AddComponent is closed over each field's type at run time, since that type
		// is only known through reflection.
		MethodInfo add = typeof(GameObject).GetMethod("AddComponent");
		foreach (FieldInfo field in ui.GetType().GetFields())
		{
			if (field.FieldType == typeof(UILabel) || field.FieldType == typeof(UI2DSprite) || field.FieldType == typeof(UITable))
				field.SetValue(ui, add.MakeGenericMethod(field.FieldType).Invoke(Child(ui.gameObject, field.Name), null));
			else if (field.FieldType == typeof(GameObject))
			{
				GameObject row = Child(ui.gameObject, field.Name);
				Label(row, "Prev");
				Label(row, "Next");
				field.SetValue(ui, row);
			}
		}
	}

	/// <summary>
	/// Builds the save key "&lt;unit name&gt;_&lt;slot object&gt;_&lt;level object&gt;"; the battle
	/// test writes the same keys by hand.
	/// </summary>
	static string LevelUID(PartsSlot slot, PartsLevel level) { return slot.OwnUnit.unitValue.UnitName + "_" + slot.name + "_" + level.name; }

	static string Row(SpecificationTable table, string row, string side)
	{
		// For example Row(table, "Level", "Prev") reads the text of Level/Prev, which is "LV1"
		// after buying.
		return table.transform.FindChild(row).FindChild(side).GetComponent<UILabel>().text;
	}

	[Fact]
	public void InTheLobbyAPartIsBoughtEquippedAndUpgradedThroughItsIconAndDialog()
	{
		Lobby();
		// 150 TP: enough for LV1 at 100, leaving 50, which is short of LV2's 300.
		SaveLoadManager.addTechnicalPoint(150);

		// RequireReceiver makes the call fail if no component on the trigger handles OnClick.
		mTrigger.gameObject.SendMessage("OnClick", null, SendMessageOptions.RequireReceiver);
		EngineHost.Run(2);
		Zoom zoom = GameObject.Find("FarawayField").GetComponent<Zoom>();
		Assert.Equal(mControl.ToZoom, zoom.ToOrthoSize);
		Transform info = GameObject.Find("UnitInfo(Clone)").transform;
		Assert.Equal("PlayerGunship", info.FindChild("Title").GetComponent<UILabel>().text);
		Assert.Equal("ID_GUNSHIP_DESC", info.FindChild("Description").GetComponent<UILabel>().text);
		Assert.StartsWith("HP : 120\n", info.FindChild("UnitStatus").GetComponent<UILabel>().text);
		PartIconUI[] icons = UnityEngine.Object.FindObjectsOfType<PartIconUI>();
		Assert.Equal(2, icons.Length);
		PartIconUI engineIcon = icons.Single(i => i.PartCategoryName.text == Localization.Get("ID_PARTS_ENGINE"));
		Assert.Same(engineIcon, mEngineSlot.PartIconUI_Instance);

		// the icon opens the slot's parts, a part opens its dialog: not bought yet
		engineIcon.onClick();
		PartDetail detail = UnityEngine.Object.FindObjectOfType<PartDetail>();
		Assert.Equal("Engine LV1", detail.Name.text);
		detail.onClick();
		PartsDetailDialog dialog = UnityEngine.Object.FindObjectOfType<PartsDetailDialog>();
		Assert.True(dialog.BuyButton.activeSelf);
		Assert.False(dialog.EquipButton.activeSelf);
		Assert.Equal("100", dialog.Value.text);

		// buy (the buy button's graph: canPurchase, consumeResource, setEquip)
		Assert.True(dialog.canPurchase());
		// Buying is split as the button graph calls it: consumeResource takes the credit, and
		// setEquip shows the part and records it.
		dialog.consumeResource();
		dialog.setEquip();
		Assert.Equal(50, SaveLoadManager.getTechnicalPoint());
		Assert.True(mLv1.isBuyed() && mLv1.isEquiped());
		Assert.True(mLv1.gameObject.activeSelf);
		Assert.False(mLv2.gameObject.activeSelf);
		// The level key maps to the level key plus "_" and the part's object name.
		Assert.Equal(LevelUID(mEngineSlot, mEngine) + "_Engine_LV1", SaveLoadManager.getPartsSetInfo(LevelUID(mEngineSlot, mEngine)));
		Assert.False(dialog.BuyButton.activeSelf);
		Assert.True(dialog.UpgradeButton.activeSelf && dialog.RightArrow.activeSelf);
		Assert.Equal("300", dialog.Value.text);
		// One second of frames before the table rows are read.
		EngineHost.Run(1);
		Assert.Equal("LV1", Row(dialog.Specific, "Level", "Prev"));
		Assert.Equal("LV2", Row(dialog.Specific, "Level", "Next"));
		Assert.Equal("2", Row(dialog.Specific, "MaxSpeed", "Prev"));
		Assert.Equal("3", Row(dialog.Specific, "MaxSpeed", "Next"));
		Assert.True(dialog.Specific.MaxSpeed.activeSelf);

		// upgrade needs 300 TP
		Assert.False(dialog.canUpgrade());
		// 50 + 300 = 350 TP; the upgrade takes 300, leaving 50 again.
		SaveLoadManager.addTechnicalPoint(300);
		Assert.True(dialog.canUpgrade());
		dialog.consumeResourceForUpgrade();
		dialog.upgrade();
		Assert.Equal(50, SaveLoadManager.getTechnicalPoint());
		Assert.True(mLv2.isEquiped());
		Assert.False(mLv1.gameObject.activeSelf);
		Assert.True(mLv2.gameObject.activeSelf);
		Assert.False(dialog.UpgradeButton.activeSelf || dialog.Value.gameObject.activeSelf);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<InfoAlert>());
		EngineHost.Step();
		Assert.Equal("Engine LV2", UnityEngine.Object.FindObjectOfType<PartDetail>().Name.text);    // the list shows the new level
	}

	[Fact]
	public void APartIsBoughtOnlyWithEnoughOfItsOwnCredit()
	{
		Lobby();
		// The dialog is made straight from its prefab and set to the armour, skipping the icon
		// chain.
		PartsDetailDialog dialog = NGUITools.AddChild(LobyUI.Instance.gameObject, mDialogPrefab).GetComponent<PartsDetailDialog>();
		dialog.set(mArmor);
		SaveLoadManager.addTechnicalPoint(1000);
		SaveLoadManager.addSherRayn(1);
		Assert.False(dialog.canPurchase());      // 1000 TP, but it costs 2 SherRayn

		SaveLoadManager.addSherRayn(1);
		Assert.True(dialog.canPurchase());
		dialog.consumeResource();
		Assert.Equal(0, SaveLoadManager.getSherRayn());
		Assert.Equal(1000, SaveLoadManager.getTechnicalPoint());
	}

	[Fact]
	public void TheSpecificationTableShowsOnlyTheRowsOfTheLastPartShown()
	{
		Lobby();
		PartsDetailDialog dialog = NGUITools.AddChild(LobyUI.Instance.gameObject, mDialogPrefab).GetComponent<PartsDetailDialog>();
		dialog.set(mLv1);                 // an engine: its speed
		EngineHost.Run(1);
		Assert.True(dialog.Specific.MaxSpeed.activeSelf);

		// The same dialog is set twice; the speed row must hide for a part without speed.
		dialog.set(mArmor);               // armour: no speed
		EngineHost.Run(1);
		Assert.False(dialog.Specific.MaxSpeed.activeSelf);
	}

	[Fact]
	public void TheUpgradeListOpensTheShipDialogWithAnIconPerPartSlot()
	{
		Lobby();
		UpgradeItemInfo item = Ui<UpgradeItemInfo>("UpgradeItem");
		ShipUpgradeDialog ship = Ui<ShipUpgradeDialog>("ShipUpgradeDialog");
		ship.LeftPartUI = ship.RightPartUI = mIconPrefab;
		ship.ChangePartsDialogPrefab = mChangePrefab;
		item.ShipUpgradeDialog = ship.gameObject;
		GameObject list = new GameObject("UpgradeAndResearch");
		// The list object stays inactive until its item list and prefab are set, so whatever it
		// does on enabling sees them.
		list.SetActive(false);
		UpgradeAndResearchUI ui = list.AddComponent<UpgradeAndResearchUI>();
		ui.UpgradeItemTable = Child(list, "Table").AddComponent<UITable>();
		ui.ItemPrefab = item.gameObject;
		ui.UpgradeItemList.Add(new UpgradeItem { Unit = mControl });
		list.SetActive(true);

		UpgradeItemInfo shown = ui.UpgradeItemTable.GetComponentInChildren<UpgradeItemInfo>();
		shown.onClick();
		ShipUpgradeDialog dialog = UnityEngine.Object.FindObjectOfType<ShipUpgradeDialog>();
		Assert.Equal(mShip.UnitName, dialog.ShipName.text);
		PartIconUI icon = dialog.ShipSprite.GetComponentInChildren<PartIconUI>();
		Assert.Single(UnityEngine.Object.FindObjectsOfType<PartIconUI>());      // the None slot has none
		Assert.Same(icon, mEngineSlot.PartIconUI_Instance);

		dialog.ShowChangePartsDialog(mEngineSlot);
		Assert.Same(UnityEngine.Object.FindObjectOfType<ChangePartsDialog>(), ChangePartsDialog.ShowingChangePartsDialog);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<PartDetail>());
	}

	[Fact]
	public void AtBattleStartTheShipFollowsItsEquippedPart()
	{
		Scene("Battle");
		string slotUID = mShip.UnitName + "_EngineSlot";
		// Slot maps to level and level maps to part; both are written before any step so the
		// ship's start reads LV2 as equipped.
		SaveLoadManager.setParts(slotUID, slotUID + "_Engine");
		SaveLoadManager.setParts(slotUID + "_Engine", slotUID + "_Engine_Engine_LV2");
		// Defence and rotate speed are taken before the part is applied, as the baseline for the
		// adds.
		float defence = mShip.Defence, rotate = mShip.unit.movement.RotateSpeed;
		Movement movement = mShip.unit.movement;

		EngineHost.Step(5);

		Assert.False(mLv1.gameObject.activeSelf);
		Assert.True(mLv2.gameObject.activeSelf);
		Assert.Equal(Movement.MOVE.FowardNonStopMove, movement.CurrentMove);
		Assert.Equal(3, movement.MoveSpeed);
		Assert.Equal(0.5f, movement.MoveSpeedAdd);
		Assert.Equal(rotate, movement.RotateSpeed);          // -1: the ship's own
		Assert.Equal(0.2f, movement.AccelerationAdd);
		Assert.Equal(defence + 4, mShip.Defence);
		Assert.True(mBooster.enabled);                        // moving: the booster shows

		// Halting makes the ship stop moving, and the booster must hide.
		mShip.unit.IsHalt = true;
		EngineHost.Step();
		Assert.False(mBooster.enabled);
		mLv2.gameObject.SetActive(false);                     // a lost part takes its defence with it
		Assert.Equal(defence, mShip.Defence);
	}
}
