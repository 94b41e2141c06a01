/*
 * Holds one row that describes a ship range circle: a bone name, a color, a radius, a line width
 * and a segment count, parsed from five cell strings. The constructor falls back to zero values
 * for cells that do not parse. The three getters read the fields back as text in the same column
 * order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GoogleFu
{
	[System.Serializable]
	public class ShipRangeCircleRow
	{
		public string _BONE;
		public Color _COLOR;
		public float _RADIUS;
		public float _LINEWIDTH;
		public int _SEGMENTS;
#region colname hashtable
		private static Dictionary<string, int> colNameHashtable;
#endregion

		public int Length{
			get{
				return 5;}
		}
		public string this[int i] {
			get{ 
				return GetStringDataByIndex (i);}
		}
		public ShipRangeCircleRow(string __BONE, string __COLOR, string __RADIUS, string __LINEWIDTH, string __SEGMENTS){
			_BONE = __BONE;
			// Splits on commas and spaces, so "1, 0.5, 0" gives three parts and "1, 0.5, 0, 0.3"
			// gives four, with the fourth being alpha.
			string[] tmp_COLOR = __COLOR.Split (", ".ToCharArray (), StringSplitOptions.RemoveEmptyEntries);
			// With any other count, only r, g and b are set to 0. Alpha keeps the field's default
			// of 0, so the color ends up fully transparent black.
			if(tmp_COLOR.Length != 3 && tmp_COLOR.Length != 4)
			{
				_COLOR.r = 0.0f;
				_COLOR.g = 0.0f;
				_COLOR.b = 0.0f;
			}
			else
			{
				// The array is sized to the part count, so a fourth slot exists only when alpha
				// was given; parts that fail to parse stay 0.
				float[]	xyz = new float[tmp_COLOR.Length];
				for(int i = 0; i < tmp_COLOR.Length; ++i)
				{
					float tmp;
					if (float.TryParse(tmp_COLOR[i], out tmp))
					{
						xyz[i] = tmp;
					}
				}
				_COLOR.r = xyz[0];
				_COLOR.g = xyz[1];
				_COLOR.b = xyz[2];
				// Three parts mean an opaque color: "1, 0.5, 0" becomes (1, 0.5, 0, 1).
				if(tmp_COLOR.Length == 4)
					_COLOR.a = xyz[3];
				else
					_COLOR.a = 1.0f;
			}

			float tmp_RADIUS;
			if(float.TryParse(__RADIUS, out tmp_RADIUS))
				_RADIUS = tmp_RADIUS;
			else
				_RADIUS = 0.0f;

			float tmp_LINEWIDTH;
			if(float.TryParse(__LINEWIDTH, out tmp_LINEWIDTH))
				_LINEWIDTH = tmp_LINEWIDTH;
			else
				_LINEWIDTH = 0.0f;

			int tmp_SEGMENTS;
			// int.TryParse rejects decimals, so "32.5" or "32.0" gives 0 segments.
			if(int.TryParse(__SEGMENTS, out tmp_SEGMENTS))
				_SEGMENTS = tmp_SEGMENTS;
			else
				_SEGMENTS = 0;


		}

		/// <summary>
		/// Gets the data by index.
		/// </summary>
		/// <returns>The data as string.</returns>
		/// <param name="index">Column index.</param>
		public string GetStringDataByIndex(int index){
			// Indexes 0 to 4 map to bone, color, radius, line width and segments; any other index
			// returns an empty string.
			string ret = string.Empty;
			switch (index) {
			case 0:
				ret = _BONE.ToString();
				break;
			case 1:
				ret = _COLOR.ToString();
				break;
			case 2:
				ret = _RADIUS.ToString();
				break;
			case 3:
				ret = _LINEWIDTH.ToString();
				break;
			case 4:
				ret = _SEGMENTS.ToString();
				break;
			default:
				break;
			}
			return ret;
		}
		public string GetStringData(string colID){
			string ret = string.Empty;
			switch(colID.ToUpper()){
			case "BONE":
				ret = _BONE.ToString();
				break;
			case "COLOR":
				ret = _COLOR.ToString();
				break;
			case "RADIUS":
				ret = _RADIUS.ToString();
				break;
			case "LINEWIDTH":
				ret = _LINEWIDTH.ToString();
				break;
			case "SEGMENTS":
				ret = _SEGMENTS.ToString();
				break;
			default:
				break;
			}
			return ret;
		}
		public override string ToString()
		{
			string ret = string.Empty;
			ret += "{BONE : " + _BONE.ToString() + "} ";
			ret += "{COLOR : " + _COLOR.ToString() + "} ";
			ret += "{RADIUS : " + _RADIUS.ToString() + "} ";
			ret += "{LINEWIDTH : " + _LINEWIDTH.ToString() + "} ";
			ret += "{SEGMENTS : " + _SEGMENTS.ToString() + "} ";
			return ret;
		}
	}

}
