/*
 * Keeps the parsed SideLauncherRow entries in load order and finds one by name, taking a name's
 * position in rowNames as its index into Rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace GoogleFu
{
	public class SideLauncher : GoogleFuComponentBase {

		public string[] rowNames = new string[] {
		};

		public List<SideLauncherRow> Rows = new List<SideLauncherRow>();
		#region IGoogleFuComponent

		/// <summary>
		/// Uses the first six cells in constructor order; a shorter list throws from the list
		/// indexer.
		/// </summary>
		public override void AddRowGeneric(List<string> input){
			Rows.Add (new SideLauncherRow(input[0], input[1], input[2], input[3], input[4], input[5]));		}
		public override void Clear(){
			Rows.Clear ();
		}

		#endregion IGoogleFuComponent
		/// <summary>
		/// Gets the row.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowString">Row name.</param>
		public SideLauncherRow GetRow(string rowString){
			SideLauncherRow ret = null;
			// An unknown name gives -1, and that or an index past the end of Rows returns null.
			int index = Array.IndexOf(rowNames, rowString);
			if(index >= 0 && index < Rows.Count){
				ret = Rows[index];
			}
			return ret;
		}


	}

}
