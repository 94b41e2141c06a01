/*
 * Holds the parsed rows of the repair sheet and returns one by enum id or by name, in the same way
 * as the proximity attack component. AddRowGeneric appends a RepairRow built from 13 cell strings.
 * Both GetRow overloads index Rows by the enum value and return null when the row is missing or
 * the name is unknown. Rows must be added in rowIds order for an id to reach the intended row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
#pragma warning disable 0168
#pragma warning disable 0219
namespace GoogleFu
{
	public class Repair : GoogleFuComponentBase {

		public string[] rowNames = new string[] {
			"P01_Repair_1",
			"P01_Repair_2",
			"P01_Repair_Flag_DEF_LV02_01",
			"P01_Repair_Flag_DEF_LV02_02",
			"P01_Repair_Flag_DEF_LV03_01",
			"P01_Repair_Flag_DEF_LV03_02",
		};


		public enum rowIds{
			P01_Repair_1, 
			P01_Repair_2, 
			P01_Repair_Flag_DEF_LV02_01, 
			P01_Repair_Flag_DEF_LV02_02, 
			P01_Repair_Flag_DEF_LV03_01, 
			P01_Repair_Flag_DEF_LV03_02, 
		}

		public List<RepairRow> Rows = new List<RepairRow>();
		#region IGoogleFuComponent

		public override void AddRowGeneric(List<string> input){
			// Needs at least 13 cells, or the list indexer throws; input[0] is the attack range
			// and input[12] the repair effect height.
			Rows.Add (new RepairRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8], input[9], input[10], input[11], input[12]));		}
		public override void Clear(){
			Rows.Clear ();
		}

		#endregion IGoogleFuComponent
		/// <summary>
		/// Gets the row.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowID">Row ID.</param>
		public RepairRow GetRow(rowIds rowID){
			RepairRow ret = null;
			try{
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
		public RepairRow GetRow(string rowString){
			RepairRow ret = null;
			try{
				ret =  Rows[(int)Enum.Parse(typeof(rowIds), rowString)];
			}catch(ArgumentException ae){
			}
			return ret;
		}


	}

}
