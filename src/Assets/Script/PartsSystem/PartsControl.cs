/*
 * Per-unit parts setup: the slots a ship offers, plus zoom and info-text position for the UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartsControl : MonoBehaviour {
    public string Description;
    public List<PartsSlot> PartsSlotList = new List<PartsSlot>();
    public float ToZoom = 2f;
    public Vector2 UnitInfoTextPos = new Vector2(200,500);
}
