using UnityEngine;
using System.Collections.Generic;
using System;
namespace GoogleFu
{
	public class NormalAttack : GoogleFuComponentBase {

		public string[] rowNames = new string[] {
		};

		public List<NormalAttackRow> Rows = new List<NormalAttackRow>();
		#region IGoogleFuComponent

		public override void AddRowGeneric(List<string> input){
			Rows.Add (new NormalAttackRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8], input[9], input[10], input[11], input[12], input[13], input[14], input[15], input[16], input[17], input[18]));		}
		public override void Clear(){
			Rows.Clear ();
		}

		#endregion IGoogleFuComponent
		/// <summary>
		/// Gets the row.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowString">Row name.</param>
		public NormalAttackRow GetRow(string rowString){
			NormalAttackRow ret = null;
			int index = Array.IndexOf(rowNames, rowString);
			if(index >= 0 && index < Rows.Count){
				ret = Rows[index];
			}
			return ret;
		}


	}

}
