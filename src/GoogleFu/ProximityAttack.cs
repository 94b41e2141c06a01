/*
 * Holds the parsed rows of the proximity attack sheet and lets callers fetch one by enum id or by
 * name. AddRowGeneric turns each list of 21 cell strings into a ProximityAttackRow and appends it
 * to Rows, so a row's position in Rows comes only from the order in which rows are added. Both
 * GetRow overloads read Rows by that position, so rows must be added in rowIds order for a lookup
 * to return the intended row. Clear empties Rows, and after that every lookup returns null until
 * rows are added again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
#pragma warning disable 0168
#pragma warning disable 0219
namespace GoogleFu
{
	public class ProximityAttack : GoogleFuComponentBase {

		/// <summary>
		/// Listed in the same order as rowIds, so rowNames[i] is the name of the member whose value
		/// is i.
		/// </summary>
		public string[] rowNames = new string[] {
			"P01_Torpedo_V2_ATKer_Proximity",
			"P01_Torpedo_V2_AllFire_Proximity",
			"P01_Torpedo_V2_DD_Proximity",
			"P01_Torpedo_V2_BB_Proximity",
			"P01_Torpedo_Flag_ATK_LV01_Proximity",
			"P01_Torpedo_Flag_ATK_LV02_Proximity",
			"P01_Torpedo_Flag_ATK_LV03_Proximity",
			"P01_NBoom_Proximity",
			"P01_Torpedo_SP_V2_Proximity",
			"P01_Stun_V2_Proximity",
			"P01_missile_V2_Proximity",
			"P01_missile_Flag_ATK_LV02_Proximity",
			"P01_missile_Flag_ATK_LV03_Proximity",
			"P01_Homong_Wiz_LV03_Proximity",
			"P01_Mine_Proximity",
			"P01_Torpedo_beam_H_Proximity",
			"P01_Torpedo_beam_Proximity",
			"P01_Torpedo_STUN_EMPWAVE_LV01_Proximity",
			"P01_Torpedo_STUN_Proximity",
			"P01_fight_boomer_T_LV01_Proximity",
			"P01_CBoom_Proximity",
			"E01_needle_lv01_Proximity",
			"E01_Teeth_LV01_Proximity",
			"E01_Teeth_LV02_Proximity",
			"E01_needlefly_Proximity_LV01",
			"E01_needlefly_Proximity_LV02",
			"E01_Zneedlefly_Proximity",
			"E01_Gas_LV01_Proximity",
			"E01_DeathS_LV01_Proximity",
			"E01_Stun_Proximity",
			"E02_Torpedo_LV01_Proximity",
			"E02_Torpedo_LV02_Proximity",
			"E02_Torpedo_LV03_Proximity",
			"E02_Torpedo_LV04_Proximity",
			"E02_Torpedo_LV05_Proximity",
			"E02_Torpedo_LV06_Proximity",
			"E02_missile_LV01_Proximity",
			"E02_missile_LV02_Proximity",
			"E02_missile_LV03_Proximity",
			"E02_missile_LV04_Proximity",
			"E02_missile_LV05_Proximity",
			"E02_missile_LV06_Proximity",
		};


		/// <summary>
		/// Member values run from 0 upward in declaration order and are used as indexes into Rows;
		/// for example, P01_Torpedo_V2_DD_Proximity is 2 and reads Rows[2].
		/// </summary>
		public enum rowIds{
			P01_Torpedo_V2_ATKer_Proximity, 
			P01_Torpedo_V2_AllFire_Proximity, 
			P01_Torpedo_V2_DD_Proximity, 
			P01_Torpedo_V2_BB_Proximity, 
			P01_Torpedo_Flag_ATK_LV01_Proximity, 
			P01_Torpedo_Flag_ATK_LV02_Proximity, 
			P01_Torpedo_Flag_ATK_LV03_Proximity, 
			P01_NBoom_Proximity, 
			P01_Torpedo_SP_V2_Proximity, 
			P01_Stun_V2_Proximity, 
			P01_missile_V2_Proximity, 
			P01_missile_Flag_ATK_LV02_Proximity, 
			P01_missile_Flag_ATK_LV03_Proximity, 
			P01_Homong_Wiz_LV03_Proximity, 
			P01_Mine_Proximity, 
			P01_Torpedo_beam_H_Proximity, 
			P01_Torpedo_beam_Proximity, 
			P01_Torpedo_STUN_EMPWAVE_LV01_Proximity, 
			P01_Torpedo_STUN_Proximity, 
			P01_fight_boomer_T_LV01_Proximity, 
			P01_CBoom_Proximity, 
			E01_needle_lv01_Proximity, 
			E01_Teeth_LV01_Proximity, 
			E01_Teeth_LV02_Proximity, 
			E01_needlefly_Proximity_LV01, 
			E01_needlefly_Proximity_LV02, 
			E01_Zneedlefly_Proximity, 
			E01_Gas_LV01_Proximity, 
			E01_DeathS_LV01_Proximity, 
			E01_Stun_Proximity, 
			E02_Torpedo_LV01_Proximity, 
			E02_Torpedo_LV02_Proximity, 
			E02_Torpedo_LV03_Proximity, 
			E02_Torpedo_LV04_Proximity, 
			E02_Torpedo_LV05_Proximity, 
			E02_Torpedo_LV06_Proximity, 
			E02_missile_LV01_Proximity, 
			E02_missile_LV02_Proximity, 
			E02_missile_LV03_Proximity, 
			E02_missile_LV04_Proximity, 
			E02_missile_LV05_Proximity, 
			E02_missile_LV06_Proximity, 
		}

		public List<ProximityAttackRow> Rows = new List<ProximityAttackRow>();
		#region IGoogleFuComponent

		public override void AddRowGeneric(List<string> input){
			// Cells are passed by position, so input[0] becomes the attack range and input[20] the
			// piercing value. A list with fewer than 21 entries throws ArgumentOutOfRangeException
			// from the list indexer, and nothing is added.
			Rows.Add (new ProximityAttackRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8], input[9], input[10], input[11], input[12], input[13], input[14], input[15], input[16], input[17], input[18], input[19], input[20]));		}
		public override void Clear(){
			Rows.Clear ();
		}

		#endregion IGoogleFuComponent
		/// <summary>
		/// Gets the row.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowID">Row ID.</param>
		public ProximityAttackRow GetRow(rowIds rowID){
			ProximityAttackRow ret = null;
			try{
				// If fewer rows have been added than the id's value, the indexer throws and the
				// catch leaves ret null, so callers must check for null.
				ret = Rows[(int)rowID];
			}catch(ArgumentOutOfRangeException e){
			}
			return ret;
		}

		/// <summary>
		/// Gets the row.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowString">Row name.</param>
		public ProximityAttackRow GetRow(string rowString){
			ProximityAttackRow ret = null;
			try{
				// Enum.Parse matches member names case-sensitively, and a numeric string such as
				// "3" also parses and reads Rows[3]. An unknown or null name throws an
				// ArgumentException subtype. An index past the end throws
				// ArgumentOutOfRangeException, which also derives from ArgumentException, so each
				// of these cases ends with null.
				ret =  Rows[(int)Enum.Parse(typeof(rowIds), rowString)];
			}catch(ArgumentException ae){
			}
			return ret;
		}


	}

}
