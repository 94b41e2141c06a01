/*
 * Holds one row of the proximity attack sheet as typed fields, built from 21 cell strings. The
 * constructor parses each cell by its field's type and falls back to zero, false or a zero vector
 * when a cell does not parse, so a bad cell never stops the row from being built. Column position
 * ties together the constructor parameters, the GetStringDataByIndex cases and the input list
 * positions used by AddRowGeneric; reordering one without the others shifts every later column.
 * GetStringData and ToString give the same values by column name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GoogleFu
{
	/// <summary>
	/// Lets Unity serialize instances of this class, for example inside the component's Rows list,
	/// through their public fields.
	/// </summary>
	[System.Serializable]
	public class ProximityAttackRow
	{
		public float _ATTACKRANGE;
		public float _DAMAGE;
		public bool _ISSPLASH;
		public float _SPLASHRANGE;
		public string _FIREBONE;
		public Vector3 _COLLISIONBOUNDCENTER;
		public Vector3 _COLLISIONBOUNDEXTEND;
		public string _FIREEFFECT;
		public float _FIREEFFECTSCALE;
		public string _FIRESOUND;
		public string _HITEFFECT;
		public float _HITEFFECTSCALE;
		public string _HITSOUND;
		public bool _HITEFFECTROATETODIRECTION;
		public string _CANATTACKTARGET;
		public bool _CANATTACKLAUNCHVEHICLE;
		public bool _CANATTACKSHIP;
		public bool _ISSELFDESTRUCTION;
		public float _STUNTIME;
		public string _STUNEFFECT;
		public float _PIERCING;
#region colname hashtable
		private static Dictionary<string, int> colNameHashtable;
#endregion

		/// <summary>
		/// Fixed at 21, the number of columns the constructor takes and one more than the highest
		/// index the indexer answers.
		/// </summary>
		public int Length{
			get{
				return 21;}
		}
		/// <summary>
		/// Read-only. It returns the same text as GetStringDataByIndex, so an index outside 0 to 20
		/// yields an empty string rather than an exception.
		/// </summary>
		public string this[int i] {
			get{ 
				return GetStringDataByIndex (i);}
		}
		public ProximityAttackRow(string __ATTACKRANGE, string __DAMAGE, string __ISSPLASH, string __SPLASHRANGE, string __FIREBONE, string __COLLISIONBOUNDCENTER, string __COLLISIONBOUNDEXTEND, string __FIREEFFECT, string __FIREEFFECTSCALE, string __FIRESOUND, string __HITEFFECT, string __HITEFFECTSCALE, string __HITSOUND, string __HITEFFECTROATETODIRECTION, string __CANATTACKTARGET, string __CANATTACKLAUNCHVEHICLE, string __CANATTACKSHIP, string __ISSELFDESTRUCTION, string __STUNTIME, string __STUNEFFECT, string __PIERCING){
			float tmp_ATTACKRANGE;
			// float.TryParse uses the current culture's number format, and a blank or non-numeric
			// cell leaves the field at 0.
			if(float.TryParse(__ATTACKRANGE, out tmp_ATTACKRANGE))
				_ATTACKRANGE = tmp_ATTACKRANGE;
			else
				_ATTACKRANGE = 0.0f;

			float tmp_DAMAGE;
			if(float.TryParse(__DAMAGE, out tmp_DAMAGE))
				_DAMAGE = tmp_DAMAGE;
			else
				_DAMAGE = 0.0f;

			bool tmp_ISSPLASH;
			// bool.TryParse accepts "true" or "false" in any letter case; anything else, including
			// "1" or "yes", gives false.
			if(bool.TryParse(__ISSPLASH, out tmp_ISSPLASH))
				_ISSPLASH = tmp_ISSPLASH;
			else
				_ISSPLASH = false;

			float tmp_SPLASHRANGE;
			if(float.TryParse(__SPLASHRANGE, out tmp_SPLASHRANGE))
				_SPLASHRANGE = tmp_SPLASHRANGE;
			else
				_SPLASHRANGE = 0.0f;

			// String cells are stored as given, with no trimming and no null check.
			_FIREBONE = __FIREBONE;
			// Splits on commas and spaces and drops empty pieces, so "0, 1.5, -2" gives three
			// parts and the vector (0, 1.5, -2). A null cell throws here because Split is called
			// on it.
			string[] tmp_COLLISIONBOUNDCENTER = __COLLISIONBOUNDCENTER.Split (", ".ToCharArray (), StringSplitOptions.RemoveEmptyEntries);
			// Any count other than three, such as an empty cell or "1, 2", leaves the whole vector
			// at zero.
			if(tmp_COLLISIONBOUNDCENTER.Length != 3)
			{
				_COLLISIONBOUNDCENTER.x = 0.0f;
				_COLLISIONBOUNDCENTER.y = 0.0f;
				_COLLISIONBOUNDCENTER.z = 0.0f;
			}
			else
			{
				// A new float array starts at zeros, so a part that fails to parse becomes 0 while
				// the others keep their values: "1, x, 3" gives (1, 0, 3).
				float[]	xyz = new float[tmp_COLLISIONBOUNDCENTER.Length];
				for(int i = 0; i < tmp_COLLISIONBOUNDCENTER.Length; ++i)
				{
					float tmp;
					if (float.TryParse(tmp_COLLISIONBOUNDCENTER[i], out tmp))
					{
						xyz[i] = tmp;
					}
				}
				_COLLISIONBOUNDCENTER.x = xyz[0];
				_COLLISIONBOUNDCENTER.y = xyz[1];
				_COLLISIONBOUNDCENTER.z = xyz[2];
			}

			// Same rules as the center: exactly three comma- or space-separated numbers, otherwise
			// a zero vector.
			string[] tmp_COLLISIONBOUNDEXTEND = __COLLISIONBOUNDEXTEND.Split (", ".ToCharArray (), StringSplitOptions.RemoveEmptyEntries);
			if(tmp_COLLISIONBOUNDEXTEND.Length != 3)
			{
				_COLLISIONBOUNDEXTEND.x = 0.0f;
				_COLLISIONBOUNDEXTEND.y = 0.0f;
				_COLLISIONBOUNDEXTEND.z = 0.0f;
			}
			else
			{
				float[]	xyz = new float[tmp_COLLISIONBOUNDEXTEND.Length];
				for(int i = 0; i < tmp_COLLISIONBOUNDEXTEND.Length; ++i)
				{
					float tmp;
					if (float.TryParse(tmp_COLLISIONBOUNDEXTEND[i], out tmp))
					{
						xyz[i] = tmp;
					}
				}
				_COLLISIONBOUNDEXTEND.x = xyz[0];
				_COLLISIONBOUNDEXTEND.y = xyz[1];
				_COLLISIONBOUNDEXTEND.z = xyz[2];
			}

			_FIREEFFECT = __FIREEFFECT;
			float tmp_FIREEFFECTSCALE;
			if(float.TryParse(__FIREEFFECTSCALE, out tmp_FIREEFFECTSCALE))
				_FIREEFFECTSCALE = tmp_FIREEFFECTSCALE;
			else
				_FIREEFFECTSCALE = 0.0f;

			_FIRESOUND = __FIRESOUND;
			_HITEFFECT = __HITEFFECT;
			float tmp_HITEFFECTSCALE;
			if(float.TryParse(__HITEFFECTSCALE, out tmp_HITEFFECTSCALE))
				_HITEFFECTSCALE = tmp_HITEFFECTSCALE;
			else
				_HITEFFECTSCALE = 0.0f;

			_HITSOUND = __HITSOUND;
			bool tmp_HITEFFECTROATETODIRECTION;
			if(bool.TryParse(__HITEFFECTROATETODIRECTION, out tmp_HITEFFECTROATETODIRECTION))
				_HITEFFECTROATETODIRECTION = tmp_HITEFFECTROATETODIRECTION;
			else
				_HITEFFECTROATETODIRECTION = false;

			// Kept as raw text; it is not parsed into any set of targets here.
			_CANATTACKTARGET = __CANATTACKTARGET;
			bool tmp_CANATTACKLAUNCHVEHICLE;
			if(bool.TryParse(__CANATTACKLAUNCHVEHICLE, out tmp_CANATTACKLAUNCHVEHICLE))
				_CANATTACKLAUNCHVEHICLE = tmp_CANATTACKLAUNCHVEHICLE;
			else
				_CANATTACKLAUNCHVEHICLE = false;

			bool tmp_CANATTACKSHIP;
			if(bool.TryParse(__CANATTACKSHIP, out tmp_CANATTACKSHIP))
				_CANATTACKSHIP = tmp_CANATTACKSHIP;
			else
				_CANATTACKSHIP = false;

			bool tmp_ISSELFDESTRUCTION;
			if(bool.TryParse(__ISSELFDESTRUCTION, out tmp_ISSELFDESTRUCTION))
				_ISSELFDESTRUCTION = tmp_ISSELFDESTRUCTION;
			else
				_ISSELFDESTRUCTION = false;

			// Same fallback as the other floats: an empty stun time cell yields 0.
			float tmp_STUNTIME;
			if(float.TryParse(__STUNTIME, out tmp_STUNTIME))
				_STUNTIME = tmp_STUNTIME;
			else
				_STUNTIME = 0.0f;

			_STUNEFFECT = __STUNEFFECT;
			float tmp_PIERCING;
			if(float.TryParse(__PIERCING, out tmp_PIERCING))
				_PIERCING = tmp_PIERCING;
			else
				_PIERCING = 0.0f;

		}

		/// <summary>
		/// Gets the data by index.
		/// </summary>
		/// <returns>The data as string.</returns>
		/// <param name="index">Column index.</param>
		public string GetStringDataByIndex(int index){
			// Starts empty so that an index outside 0 to 20 returns an empty string.
			string ret = string.Empty;
			// Case numbers follow the constructor parameter order, so case i returns the value
			// built from input[i].
			switch (index) {
			case 0:
				ret = _ATTACKRANGE.ToString();
				break;
			case 1:
				ret = _DAMAGE.ToString();
				break;
			case 2:
				ret = _ISSPLASH.ToString();
				break;
			case 3:
				ret = _SPLASHRANGE.ToString();
				break;
			case 4:
				ret = _FIREBONE.ToString();
				break;
			case 5:
				ret = _COLLISIONBOUNDCENTER.ToString();
				break;
			case 6:
				ret = _COLLISIONBOUNDEXTEND.ToString();
				break;
			case 7:
				ret = _FIREEFFECT.ToString();
				break;
			case 8:
				ret = _FIREEFFECTSCALE.ToString();
				break;
			case 9:
				ret = _FIRESOUND.ToString();
				break;
			case 10:
				ret = _HITEFFECT.ToString();
				break;
			case 11:
				ret = _HITEFFECTSCALE.ToString();
				break;
			case 12:
				ret = _HITSOUND.ToString();
				break;
			case 13:
				ret = _HITEFFECTROATETODIRECTION.ToString();
				break;
			case 14:
				ret = _CANATTACKTARGET.ToString();
				break;
			case 15:
				ret = _CANATTACKLAUNCHVEHICLE.ToString();
				break;
			case 16:
				ret = _CANATTACKSHIP.ToString();
				break;
			case 17:
				ret = _ISSELFDESTRUCTION.ToString();
				break;
			case 18:
				ret = _STUNTIME.ToString();
				break;
			case 19:
				ret = _STUNEFFECT.ToString();
				break;
			case 20:
				ret = _PIERCING.ToString();
				break;
			default:
				break;
			}
			return ret;
		}
		public string GetStringData(string colID){
			string ret = string.Empty;
			// ToUpper makes the column name match case-insensitively, so "damage" and "Damage"
			// both reach DAMAGE. An unknown name returns an empty string, and a null name throws.
			switch(colID.ToUpper()){
			case "ATTACKRANGE":
				ret = _ATTACKRANGE.ToString();
				break;
			case "DAMAGE":
				ret = _DAMAGE.ToString();
				break;
			case "ISSPLASH":
				ret = _ISSPLASH.ToString();
				break;
			case "SPLASHRANGE":
				ret = _SPLASHRANGE.ToString();
				break;
			case "FIREBONE":
				ret = _FIREBONE.ToString();
				break;
			case "COLLISIONBOUNDCENTER":
				ret = _COLLISIONBOUNDCENTER.ToString();
				break;
			case "COLLISIONBOUNDEXTEND":
				ret = _COLLISIONBOUNDEXTEND.ToString();
				break;
			case "FIREEFFECT":
				ret = _FIREEFFECT.ToString();
				break;
			case "FIREEFFECTSCALE":
				ret = _FIREEFFECTSCALE.ToString();
				break;
			case "FIRESOUND":
				ret = _FIRESOUND.ToString();
				break;
			case "HITEFFECT":
				ret = _HITEFFECT.ToString();
				break;
			case "HITEFFECTSCALE":
				ret = _HITEFFECTSCALE.ToString();
				break;
			case "HITSOUND":
				ret = _HITSOUND.ToString();
				break;
			case "HITEFFECTROATETODIRECTION":
				ret = _HITEFFECTROATETODIRECTION.ToString();
				break;
			case "CANATTACKTARGET":
				ret = _CANATTACKTARGET.ToString();
				break;
			case "CANATTACKLAUNCHVEHICLE":
				ret = _CANATTACKLAUNCHVEHICLE.ToString();
				break;
			case "CANATTACKSHIP":
				ret = _CANATTACKSHIP.ToString();
				break;
			case "ISSELFDESTRUCTION":
				ret = _ISSELFDESTRUCTION.ToString();
				break;
			case "STUNTIME":
				ret = _STUNTIME.ToString();
				break;
			case "STUNEFFECT":
				ret = _STUNEFFECT.ToString();
				break;
			case "PIERCING":
				ret = _PIERCING.ToString();
				break;
			default:
				break;
			}
			return ret;
		}
		/// <summary>
		/// Builds one line of "{NAME : value} " pairs for all 21 columns in index order, ending
		/// with a trailing space.
		/// </summary>
		public override string ToString()
		{
			string ret = string.Empty;
			ret += "{ATTACKRANGE : " + _ATTACKRANGE.ToString() + "} ";
			ret += "{DAMAGE : " + _DAMAGE.ToString() + "} ";
			ret += "{ISSPLASH : " + _ISSPLASH.ToString() + "} ";
			ret += "{SPLASHRANGE : " + _SPLASHRANGE.ToString() + "} ";
			ret += "{FIREBONE : " + _FIREBONE.ToString() + "} ";
			ret += "{COLLISIONBOUNDCENTER : " + _COLLISIONBOUNDCENTER.ToString() + "} ";
			ret += "{COLLISIONBOUNDEXTEND : " + _COLLISIONBOUNDEXTEND.ToString() + "} ";
			ret += "{FIREEFFECT : " + _FIREEFFECT.ToString() + "} ";
			ret += "{FIREEFFECTSCALE : " + _FIREEFFECTSCALE.ToString() + "} ";
			ret += "{FIRESOUND : " + _FIRESOUND.ToString() + "} ";
			ret += "{HITEFFECT : " + _HITEFFECT.ToString() + "} ";
			ret += "{HITEFFECTSCALE : " + _HITEFFECTSCALE.ToString() + "} ";
			ret += "{HITSOUND : " + _HITSOUND.ToString() + "} ";
			ret += "{HITEFFECTROATETODIRECTION : " + _HITEFFECTROATETODIRECTION.ToString() + "} ";
			ret += "{CANATTACKTARGET : " + _CANATTACKTARGET.ToString() + "} ";
			ret += "{CANATTACKLAUNCHVEHICLE : " + _CANATTACKLAUNCHVEHICLE.ToString() + "} ";
			ret += "{CANATTACKSHIP : " + _CANATTACKSHIP.ToString() + "} ";
			ret += "{ISSELFDESTRUCTION : " + _ISSELFDESTRUCTION.ToString() + "} ";
			ret += "{STUNTIME : " + _STUNTIME.ToString() + "} ";
			ret += "{STUNEFFECT : " + _STUNEFFECT.ToString() + "} ";
			ret += "{PIERCING : " + _PIERCING.ToString() + "} ";
			return ret;
		}
	}

}
