/*
 * Represents one upgrade tier of a ship part, owned by a PartsLevel whose PartsList orders the
 * tiers so the next index is the upgrade. setLevel must run first because almost every method
 * reads that level. Equipping saves a flag under the part's unique ID and tells the level. While
 * the part's object is active, its DefenceAdd is added to the owning unit's defence, and it is
 * removed when the object turns off. applyPartsAbility copies movement values onto the owning
 * unit, and getPartsStatus builds the part's display text.
 */
using UnityEngine;
using System.Collections.Generic;

public class Parts : MonoBehaviour
{
    public Movement.MOVE MoveType = Movement.MOVE.FowardMove;
    public Sprite Icon;
    public string Name;
    public string Description;
    public string DetailDescription;

    //강화가격
    public int Value;
    public MoneyKind Credit;

    /// <summary>
    /// A value of -1 means not set: applyPartsAbility overwrites the unit's value only when a field
    /// is 0 or more. The Add fields below are always added.
    /// </summary>
    public float MaxSpeed = -1;
    public float RotateSpeed = -1;
    public float Acceleration = -1;
    public float Deceleration = -1;
    public float MaxSpeedAdd = 0;
    public float RotateSpeedAdd = 0;
    public float AccelerationAdd = 0;
    public float DecelerationAdd = 0;

    //가산형 방어력 부품의 경우 값을 기입.
    public float DefenceAdd = 0;
    public bool DefenceSubWhenDisable = false;

    //엔진 스파트의 경우 기본 부품에 붙으므로. AwakeOrder 개념을 도입함. 유닛/Parts에 붙어있는 SpriteRenderer만 적용.
    private bool hasBeenAdjustOrder = false;

    PartsLevel mLevel;

    /// <summary>
    /// Cached by getUniqueID on first use.
    /// </summary>
    string mUniqueID = null;

    public List<SpriteRenderer> BoostRendererList = new List<SpriteRenderer>();

    public void setLevel(PartsLevel level)
    {
        mLevel = level;
    }

    public void setEquip()
    {
        // The flag is stored under the unique ID. Its value "true" is longer than one character,
        // so isBuyed later reports this part as bought.
        SaveLoadManager.setParts(getUniqueID(), "true");
        mLevel.setEquip(this);
    }

    //setEquip에서 처리하지 않고, Parts의 activeSelf가 변경될 때 처리를 하도록 하여, 부품이 손실/파괴 될때 정상 동작하도록 변경.
    void OnEnable()
    {
        // Parts without a positive DefenceAdd leave the unit's defence alone. OnDisable uses the
        // same check, so every add is matched by a subtract.
        if (this.DefenceAdd <= 0)
        {
            return;
        }

        var ownUnit = mLevel.getOwnUnit();
        ownUnit.unitValue.Defence += this.DefenceAdd;
    }

    void OnDisable()
    {
        if (this.DefenceAdd <= 0)
        {
            return;
        }

        var ownUnit = mLevel.getOwnUnit();
        ownUnit.unitValue.Defence -= this.DefenceAdd;
    }

    public bool isBuyed()
    {
        string partsSetInfo = SaveLoadManager.getPartsSetInfo(getUniqueID());
        // Any saved text longer than one character counts as bought.
        if (partsSetInfo.Length > 1) return true;
        return false;
    }

    public bool isEquiped()
    {
        return mLevel.isEquiped();
    }

    public bool canUpgrade()
    {
        // A part can upgrade only when it is in the list and is not the last entry. In a list of
        // three tiers, indexes 0 and 1 can upgrade and 2 cannot.
        int index = mLevel.PartsList.IndexOf(this);
        if (index < 0 || index >= (mLevel.PartsList.Count - 1))
        {
            return false;
        }

        return true;
    }

    public void upgrade()
    {
        // Equips the next tier directly. A next entry must exist, which is what canUpgrade checks.
        int nextIndex = mLevel.PartsList.IndexOf(this) + 1;
        mLevel.PartsList[nextIndex].setEquip();
    }

    public int getUpgradeValue()
    {
        int nextIndex = mLevel.PartsList.IndexOf(this) + 1;
        return mLevel.PartsList[nextIndex].Value;
    }

    public Parts getUpgradeParts()
    {
        if (canUpgrade())
        {
            int nextIndex = mLevel.PartsList.IndexOf(this) + 1;
            return mLevel.PartsList[nextIndex];
        }

        return null;
    }

    public void applySpriteOrder(int order)
    {
        // The flag makes the shift happen once. With order 5, a renderer at 2 becomes 7, and later
        // calls leave it there.
        if (!this.hasBeenAdjustOrder)
        {
            this.hasBeenAdjustOrder = true;
            SpriteRenderer[] renList = this.transform.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer item in renList)
            {
                item.sortingOrder = item.sortingOrder + order;
            }
        }
    }

    public void applyPartsAbility()
    {
        Unit unit = mLevel.getOwnUnit();

        if (unit != null)
        {
            unit.movement.CurrentMove = MoveType;

            // The Add values accumulate on the unit's movement, so each call adds them again. The
            // plain values replace the unit's values instead.
            unit.movement.MoveSpeedAdd += MaxSpeedAdd;

            if (MaxSpeed >= 0)
            {
                unit.movement.MoveSpeed = MaxSpeed;
            }

            if (RotateSpeed >= 0)
            {
                unit.movement.RotateSpeed = RotateSpeed;
            }

            unit.movement.RotateSpeedAdd += RotateSpeedAdd;

            if (Acceleration >= 0)
            {
                unit.movement.Acceleration = Acceleration;
            }

            unit.movement.AccelerationAdd += AccelerationAdd;

            if (Deceleration >= 0)
            {
                unit.movement.Deceleration = Deceleration;
            }

            unit.movement.DecelerationAdd += DecelerationAdd;

            // Boost renderers are handed to the movement only for parts in a Booster slot.
            if (mLevel.getSlotCategory() == PartsSlotCategory.Booster)
            {
                foreach (SpriteRenderer item in this.BoostRendererList)
                {
                    unit.movement.addBoostRenderer(item);
                }
            }
        }
    }

    public string getUniqueID()
    {
        if (mUniqueID == null)
        {
            // Joins the level's ID and this object's name with an underscore, so level ID L and
            // object Engine give L_Engine.
            mUniqueID = mLevel.getUniqueID() + "_" + gameObject.name;
        }
        return mUniqueID;
    }

    public PartsSlot getSlot()
    {
        return mLevel.getSlot();
    }

    public string getPartsStatus()
    {
        // The first of these components found decides the text, checked in this order. Only a part
        // with none of them lists its own movement and defence values.
        NormalWeapon weapon_standard = GetComponent<NormalWeapon>();
        if (weapon_standard != null)
        {
            return weapon_standard.getStatus();
        }

        LaserWeapon weapon_laser = GetComponent<LaserWeapon>();
        if (weapon_laser != null)
        {
            return weapon_laser.getStatus();
        }

        LauncherWeapon weapon_launcher = GetComponent<LauncherWeapon>();
        if (weapon_launcher != null)
        {
            return weapon_launcher.getStatus();
        }

        FighterCommandPost fighterCommandPost = GetComponent<FighterCommandPost>();
        if (fighterCommandPost != null)
        {
            return fighterCommandPost.getStatus();
        }

        RepairBeam repairBeam = GetComponent<RepairBeam>();
        if (repairBeam != null)
        {
            return repairBeam.getStatus();
        }

        WarpRegion warpModule = GetComponent<WarpRegion>();
        if (warpModule != null)
        {
            return warpModule.getStatus();
        }

        string result = string.Empty;
        // Only positive values are listed, each on its own line.
        if (MaxSpeed > 0)
        {
            result += Localization.Get("ID_PARTS_MAXSPEED") + " : " + MaxSpeed;
        }

        if (RotateSpeed > 0)
        {
            result += "\n" + Localization.Get("ID_PARTS_ROTATIONSPEED") + " : " + RotateSpeed;
        }

        if (Acceleration > 0)
        {
            result += "\n" + Localization.Get("ID_PARTS_ACCELERATION") + " : " + Acceleration;
        }

        if (Deceleration > 0)
        {
            result += "\n" + Localization.Get("ID_PARTS_DECELERATION") + " : " + Deceleration;
        }

        if (DefenceAdd > 0)
        {
            result += "\n" + Localization.Get("ID_PARTS_DEFENCE") + " : " + DefenceAdd;
        }

        return result;
    }
}
