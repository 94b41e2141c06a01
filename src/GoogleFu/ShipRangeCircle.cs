/*
 * Keeps the parsed ShipRangeCircleRow entries in load order and finds one by name, taking a name's
 * position in rowNames as its index into Rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace GoogleFu
{
	public class ShipRangeCircle : GoogleFuComponentBase {

		public string[] rowNames = new string[] {
		};

		public List<ShipRangeCircleRow> Rows = new List<ShipRangeCircleRow>();
		#region IGoogleFuComponent

		/// <summary>
		/// Uses the first five cells in constructor order; a shorter list throws from the list
		/// indexer.
		/// </summary>
		public override void AddRowGeneric(List<string> input){
			Rows.Add (new ShipRangeCircleRow(input[0], input[1], input[2], input[3], input[4]));		}
		public override void Clear(){
			Rows.Clear ();
		}

		#endregion IGoogleFuComponent
		/// <summary>
		/// Gets the row.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowString">Row name.</param>
		public ShipRangeCircleRow GetRow(string rowString){
			ShipRangeCircleRow ret = null;
			// An unknown name gives -1, and that or an index past the end of Rows returns null.
			int index = Array.IndexOf(rowNames, rowString);
			if(index >= 0 && index < Rows.Count){
				ret = Rows[index];
			}
			return ret;
		}


	}

}
