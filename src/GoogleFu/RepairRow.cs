/*
 * Holds one row of the repair sheet as typed fields, parsed from 13 cell strings in a fixed column
 * order. Floats fall back to 0, the bool to false and the cure effect scale to a zero vector when
 * a cell does not parse, so a bad number never stops construction. GetStringDataByIndex,
 * GetStringData and ToString read the fields back as text in that same column order. The column
 * order differs from ProximityAttackRow, with the fire bone second and damage third, so indexes
 * cannot be swapped between the two.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GoogleFu
{
	[System.Serializable]
	public class RepairRow
	{
		public float _ATTACKRANGE;
		public string _FIREBONE;
		public float _DAMAGE;
		public string _CUREEFFECT;
		public Vector3 _CUREEFFECTSCALE;
		public string _HITEFFECT;
		public float _HITEFFECTSCALE;
		public bool _HITEFFECTROATETODIRECTION;
		public string _HITSOUND;
		public float _RECHARGETIME;
		public float _KEEPUPTIME;
		public float _REPAIRDELAY;
		public float _REPAIREFFECTHEIGHT;
#region colname hashtable
		private static Dictionary<string, int> colNameHashtable;
#endregion

		/// <summary>
		/// 13 columns, matching the constructor parameters and indexes 0 to 12.
		/// </summary>
		public int Length{
			get{
				return 13;}
		}
		public string this[int i] {
			get{ 
				return GetStringDataByIndex (i);}
		}
		/// <summary>
		/// Parameter order is the sheet's column order; Repair.AddRowGeneric passes input[0]
		/// through input[12] in this order.
		/// </summary>
		public RepairRow(string __ATTACKRANGE, string __FIREBONE, string __DAMAGE, string __CUREEFFECT, string __CUREEFFECTSCALE, string __HITEFFECT, string __HITEFFECTSCALE, string __HITEFFECTROATETODIRECTION, string __HITSOUND, string __RECHARGETIME, string __KEEPUPTIME, string __REPAIRDELAY, string __REPAIREFFECTHEIGHT){
			float tmp_ATTACKRANGE;
			// A cell that float.TryParse cannot read gives 0 rather than an error.
			if(float.TryParse(__ATTACKRANGE, out tmp_ATTACKRANGE))
				_ATTACKRANGE = tmp_ATTACKRANGE;
			else
				_ATTACKRANGE = 0.0f;

			_FIREBONE = __FIREBONE;
			float tmp_DAMAGE;
			if(float.TryParse(__DAMAGE, out tmp_DAMAGE))
				_DAMAGE = tmp_DAMAGE;
			else
				_DAMAGE = 0.0f;

			_CUREEFFECT = __CUREEFFECT;
			// Commas and spaces separate the parts, so "1, 1, 1" gives (1, 1, 1). A null cell
			// throws on Split.
			string[] tmp_CUREEFFECTSCALE = __CUREEFFECTSCALE.Split (", ".ToCharArray (), StringSplitOptions.RemoveEmptyEntries);
			// Anything other than three parts yields (0, 0, 0); a single "2" does not become (2,
			// 2, 2).
			if(tmp_CUREEFFECTSCALE.Length != 3)
			{
				_CUREEFFECTSCALE.x = 0.0f;
				_CUREEFFECTSCALE.y = 0.0f;
				_CUREEFFECTSCALE.z = 0.0f;
			}
			else
			{
				// Parts that fail to parse stay 0 from the new array, so "2, a, 2" gives (2, 0,
				// 2).
				float[]	xyz = new float[tmp_CUREEFFECTSCALE.Length];
				for(int i = 0; i < tmp_CUREEFFECTSCALE.Length; ++i)
				{
					float tmp;
					if (float.TryParse(tmp_CUREEFFECTSCALE[i], out tmp))
					{
						xyz[i] = tmp;
					}
				}
				_CUREEFFECTSCALE.x = xyz[0];
				_CUREEFFECTSCALE.y = xyz[1];
				_CUREEFFECTSCALE.z = xyz[2];
			}

			_HITEFFECT = __HITEFFECT;
			float tmp_HITEFFECTSCALE;
			if(float.TryParse(__HITEFFECTSCALE, out tmp_HITEFFECTSCALE))
				_HITEFFECTSCALE = tmp_HITEFFECTSCALE;
			else
				_HITEFFECTSCALE = 0.0f;

			bool tmp_HITEFFECTROATETODIRECTION;
			// Only "true" or "false", in any letter case, parse; other text gives false.
			if(bool.TryParse(__HITEFFECTROATETODIRECTION, out tmp_HITEFFECTROATETODIRECTION))
				_HITEFFECTROATETODIRECTION = tmp_HITEFFECTROATETODIRECTION;
			else
				_HITEFFECTROATETODIRECTION = false;

			_HITSOUND = __HITSOUND;
			float tmp_RECHARGETIME;
			if(float.TryParse(__RECHARGETIME, out tmp_RECHARGETIME))
				_RECHARGETIME = tmp_RECHARGETIME;
			else
				_RECHARGETIME = 0.0f;

			float tmp_KEEPUPTIME;
			if(float.TryParse(__KEEPUPTIME, out tmp_KEEPUPTIME))
				_KEEPUPTIME = tmp_KEEPUPTIME;
			else
				_KEEPUPTIME = 0.0f;

			float tmp_REPAIRDELAY;
			if(float.TryParse(__REPAIRDELAY, out tmp_REPAIRDELAY))
				_REPAIRDELAY = tmp_REPAIRDELAY;
			else
				_REPAIRDELAY = 0.0f;

			float tmp_REPAIREFFECTHEIGHT;
			if(float.TryParse(__REPAIREFFECTHEIGHT, out tmp_REPAIREFFECTHEIGHT))
				_REPAIREFFECTHEIGHT = tmp_REPAIREFFECTHEIGHT;
			else
				_REPAIREFFECTHEIGHT = 0.0f;

		}

		/// <summary>
		/// Gets the data by index.
		/// </summary>
		/// <returns>The data as string.</returns>
		/// <param name="index">Column index.</param>
		public string GetStringDataByIndex(int index){
			// An index outside 0 to 12 returns this empty starting value.
			string ret = string.Empty;
			switch (index) {
			case 0:
				ret = _ATTACKRANGE.ToString();
				break;
			case 1:
				ret = _FIREBONE.ToString();
				break;
			case 2:
				ret = _DAMAGE.ToString();
				break;
			case 3:
				ret = _CUREEFFECT.ToString();
				break;
			case 4:
				ret = _CUREEFFECTSCALE.ToString();
				break;
			case 5:
				ret = _HITEFFECT.ToString();
				break;
			case 6:
				ret = _HITEFFECTSCALE.ToString();
				break;
			case 7:
				ret = _HITEFFECTROATETODIRECTION.ToString();
				break;
			case 8:
				ret = _HITSOUND.ToString();
				break;
			case 9:
				ret = _RECHARGETIME.ToString();
				break;
			case 10:
				ret = _KEEPUPTIME.ToString();
				break;
			case 11:
				ret = _REPAIRDELAY.ToString();
				break;
			case 12:
				ret = _REPAIREFFECTHEIGHT.ToString();
				break;
			default:
				break;
			}
			return ret;
		}
		public string GetStringData(string colID){
			string ret = string.Empty;
			// Matches the column name case-insensitively through ToUpper; an unknown name returns
			// an empty string.
			switch(colID.ToUpper()){
			case "ATTACKRANGE":
				ret = _ATTACKRANGE.ToString();
				break;
			case "FIREBONE":
				ret = _FIREBONE.ToString();
				break;
			case "DAMAGE":
				ret = _DAMAGE.ToString();
				break;
			case "CUREEFFECT":
				ret = _CUREEFFECT.ToString();
				break;
			case "CUREEFFECTSCALE":
				ret = _CUREEFFECTSCALE.ToString();
				break;
			case "HITEFFECT":
				ret = _HITEFFECT.ToString();
				break;
			case "HITEFFECTSCALE":
				ret = _HITEFFECTSCALE.ToString();
				break;
			case "HITEFFECTROATETODIRECTION":
				ret = _HITEFFECTROATETODIRECTION.ToString();
				break;
			case "HITSOUND":
				ret = _HITSOUND.ToString();
				break;
			case "RECHARGETIME":
				ret = _RECHARGETIME.ToString();
				break;
			case "KEEPUPTIME":
				ret = _KEEPUPTIME.ToString();
				break;
			case "REPAIRDELAY":
				ret = _REPAIRDELAY.ToString();
				break;
			case "REPAIREFFECTHEIGHT":
				ret = _REPAIREFFECTHEIGHT.ToString();
				break;
			default:
				break;
			}
			return ret;
		}
		public override string ToString()
		{
			// Concatenates "{NAME : value} " for every column in index order.
			string ret = string.Empty;
			ret += "{ATTACKRANGE : " + _ATTACKRANGE.ToString() + "} ";
			ret += "{FIREBONE : " + _FIREBONE.ToString() + "} ";
			ret += "{DAMAGE : " + _DAMAGE.ToString() + "} ";
			ret += "{CUREEFFECT : " + _CUREEFFECT.ToString() + "} ";
			ret += "{CUREEFFECTSCALE : " + _CUREEFFECTSCALE.ToString() + "} ";
			ret += "{HITEFFECT : " + _HITEFFECT.ToString() + "} ";
			ret += "{HITEFFECTSCALE : " + _HITEFFECTSCALE.ToString() + "} ";
			ret += "{HITEFFECTROATETODIRECTION : " + _HITEFFECTROATETODIRECTION.ToString() + "} ";
			ret += "{HITSOUND : " + _HITSOUND.ToString() + "} ";
			ret += "{RECHARGETIME : " + _RECHARGETIME.ToString() + "} ";
			ret += "{KEEPUPTIME : " + _KEEPUPTIME.ToString() + "} ";
			ret += "{REPAIRDELAY : " + _REPAIRDELAY.ToString() + "} ";
			ret += "{REPAIREFFECTHEIGHT : " + _REPAIREFFECTHEIGHT.ToString() + "} ";
			return ret;
		}
	}

}
