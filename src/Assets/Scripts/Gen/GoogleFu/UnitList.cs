/*
 * Keeps an ordered list of UnitListRow records. AddRowGeneric appends one record built from a
 * 51-string list, and Clear empties the list. GetRow finds a name's position in rowNames and
 * returns the row at that same position, so the two collections must stay in the same order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace GoogleFu
{
	public class UnitList : GoogleFuComponentBase {

		public string[] rowNames = new string[] {
		};

		public List<UnitListRow> Rows = new List<UnitListRow>();
		#region IGoogleFuComponent

		public override void AddRowGeneric(List<string> input){
			// Reads input[0] through input[50] by position, so a list with fewer than 51 items
			// throws ArgumentOutOfRangeException.
			Rows.Add (new UnitListRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8], input[9], input[10], input[11], input[12], input[13], input[14], input[15], input[16], input[17], input[18], input[19], input[20], input[21], input[22], input[23], input[24], input[25], input[26], input[27], input[28], input[29], input[30], input[31], input[32], input[33], input[34], input[35], input[36], input[37], input[38], input[39], input[40], input[41], input[42], input[43], input[44], input[45], input[46], input[47], input[48], input[49], input[50]));		}
		public override void Clear(){
			Rows.Clear ();
		}

		#endregion IGoogleFuComponent
		/// <summary>
		/// Gets the row.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowString">Row name.</param>
		public UnitListRow GetRow(string rowString){
			UnitListRow ret = null;
			int index = Array.IndexOf(rowNames, rowString);
			// Returns null when the name is absent (IndexOf gives -1) or when its position lies
			// beyond the rows added.
			if(index >= 0 && index < Rows.Count){
				ret = Rows[index];
			}
			return ret;
		}


	}

}
