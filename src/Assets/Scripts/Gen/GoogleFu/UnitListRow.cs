/*
 * Holds one unit record of 51 typed columns and builds it from 51 strings given in a fixed column
 * order. The constructor copies text columns as they are and parses int, float and bool columns
 * with TryParse, falling back to zero or false. It reads each Color column from three or four
 * numbers separated by commas or spaces. Length, the integer indexer, GetStringDataByIndex,
 * GetStringData and ToString turn the stored values back into text, either by position 0 to 50 or
 * by uppercase column name. Column order must agree across the constructor parameters, the index
 * switch and whoever supplies the strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace GoogleFu
{
	#region Row's class -UnitListRow-
	/// <summary>
	/// Marked serializable so that Unity can store these public fields when rows sit in a
	/// component's list, such as UnitList.Rows.
	/// </summary>
	[System.Serializable]
	public class UnitListRow
	{
		// --------------------------------------------------------
		/// <summary>
		/// UNITNAME
		/// </summary>
		public string _UNITNAME;
		/// <summary>
		/// GRADE
		/// </summary>
		public string _GRADE;
		/// <summary>
		/// SIDE
		/// </summary>
		public int _SIDE;
		/// <summary>
		/// DESTROYRECOVERTIME
		/// </summary>
		public float _DESTROYRECOVERTIME;
		/// <summary>
		/// BUILDNEEDRESOURCE
		/// </summary>
		public float _BUILDNEEDRESOURCE;
		/// <summary>
		/// BUILDTIME
		/// </summary>
		public float _BUILDTIME;
		/// <summary>
		/// NEEDENERGYFORWARP
		/// </summary>
		public float _NEEDENERGYFORWARP;
		/// <summary>
		/// WARPEFFECTSCALE
		/// </summary>
		public float _WARPEFFECTSCALE;
		/// <summary>
		/// DESTROYEFFECTSCALE
		/// </summary>
		public float _DESTROYEFFECTSCALE;
		/// <summary>
		/// DESTROYDELAYFROMEFFECT
		/// </summary>
		public float _DESTROYDELAYFROMEFFECT;
		/// <summary>
		/// DESTROYEFFECT
		/// </summary>
		public string _DESTROYEFFECT;
		/// <summary>
		/// HITEFFECTSCALE
		/// </summary>
		public float _HITEFFECTSCALE;
		/// <summary>
		/// HEALTHPOINT
		/// </summary>
		public float _HEALTHPOINT;
		/// <summary>
		/// MAXHEALTHPOINT
		/// </summary>
		public float _MAXHEALTHPOINT;
		/// <summary>
		/// SHIELDPOINT
		/// </summary>
		public float _SHIELDPOINT;
		/// <summary>
		/// MAXSHIELDPOINT
		/// </summary>
		public float _MAXSHIELDPOINT;
		/// <summary>
		/// SHIELDGENAMOUNT
		/// </summary>
		public float _SHIELDGENAMOUNT;
		/// <summary>
		/// DEFENCE
		/// </summary>
		public float _DEFENCE;
		/// <summary>
		/// AVOIDRATE
		/// </summary>
		public float _AVOIDRATE;
		/// <summary>
		/// MAXENERGYPOINT
		/// </summary>
		public float _MAXENERGYPOINT;
		/// <summary>
		/// ENERGYREGENPOINTPERTICK
		/// </summary>
		public float _ENERGYREGENPOINTPERTICK;
		/// <summary>
		/// SEEKRANGE
		/// </summary>
		public float _SEEKRANGE;
		/// <summary>
		/// INDIRECTDAMAGE
		/// </summary>
		public bool _INDIRECTDAMAGE;
		/// <summary>
		/// SHIPRANGECIRCLELINK
		/// </summary>
		public string _SHIPRANGECIRCLELINK;
		/// <summary>
		/// MOVESPEED
		/// </summary>
		public float _MOVESPEED;
		/// <summary>
		/// ROTATESPEED
		/// </summary>
		public float _ROTATESPEED;
		/// <summary>
		/// ACCELERATION
		/// </summary>
		public float _ACCELERATION;
		/// <summary>
		/// DECELERATION
		/// </summary>
		public float _DECELERATION;
		/// <summary>
		/// INITMOVETYPE
		/// </summary>
		public int _INITMOVETYPE;
		/// <summary>
		/// TOUCHMULTIPLY
		/// </summary>
		public float _TOUCHMULTIPLY;
		/// <summary>
		/// SHIPCONTROLTYPE
		/// </summary>
		public int _SHIPCONTROLTYPE;
		/// <summary>
		/// ISCHECKSKILLTAB
		/// </summary>
		public bool _ISCHECKSKILLTAB;
		/// <summary>
		/// HULLMINALPHAHPPERCENT
		/// </summary>
		public float _HULLMINALPHAHPPERCENT;
		/// <summary>
		/// HPBARLINESCALE
		/// </summary>
		public float _HPBARLINESCALE;
		/// <summary>
		/// HPBARLINECOLOR
		/// </summary>
		public Color _HPBARLINECOLOR;
		/// <summary>
		/// HPBARLINECOLORINCOMBAT
		/// </summary>
		public Color _HPBARLINECOLORINCOMBAT;
		/// <summary>
		/// HPBARFILLCOLOR
		/// </summary>
		public Color _HPBARFILLCOLOR;
		/// <summary>
		/// HPBARALPHA
		/// </summary>
		public float _HPBARALPHA;
		/// <summary>
		/// SHIELDGAGEFILLCOLOR
		/// </summary>
		public Color _SHIELDGAGEFILLCOLOR;
		/// <summary>
		/// ENERGYGAGEFILLCOLOR
		/// </summary>
		public Color _ENERGYGAGEFILLCOLOR;
		/// <summary>
		/// DAMAGENUMBERSHOWDURATION
		/// </summary>
		public float _DAMAGENUMBERSHOWDURATION;
		/// <summary>
		/// NORMALHITDAMAGENUMBERCOLOR
		/// </summary>
		public Color _NORMALHITDAMAGENUMBERCOLOR;
		/// <summary>
		/// SHIELDHITDAMAGENUMBERCOLOR
		/// </summary>
		public Color _SHIELDHITDAMAGENUMBERCOLOR;
		/// <summary>
		/// SKILLLINK
		/// </summary>
		public string _SKILLLINK;
		/// <summary>
		/// NORMALATTACKLINK
		/// </summary>
		public string _NORMALATTACKLINK;
		/// <summary>
		/// LASERATTACKLINK
		/// </summary>
		public string _LASERATTACKLINK;
		/// <summary>
		/// LAUNCHERATTACKLINK
		/// </summary>
		public string _LAUNCHERATTACKLINK;
		/// <summary>
		/// PROXIMITYATTACKLINK
		/// </summary>
		public string _PROXIMITYATTACKLINK;
		/// <summary>
		/// FIGHTERCONTROLLINK
		/// </summary>
		public string _FIGHTERCONTROLLINK;
		/// <summary>
		/// REPAIRLINK
		/// </summary>
		public string _REPAIRLINK;
		/// <summary>
		/// PREFABPATH
		/// </summary>
		public string _PREFABPATH;
		// --------------------------------------------------------

		public UnitListRow(string __UNITNAME, string __GRADE, string __SIDE, string __DESTROYRECOVERTIME, string __BUILDNEEDRESOURCE, string __BUILDTIME, string __NEEDENERGYFORWARP, string __WARPEFFECTSCALE, string __DESTROYEFFECTSCALE, string __DESTROYDELAYFROMEFFECT, string __DESTROYEFFECT, string __HITEFFECTSCALE, string __HEALTHPOINT, string __MAXHEALTHPOINT, string __SHIELDPOINT, string __MAXSHIELDPOINT, string __SHIELDGENAMOUNT, string __DEFENCE, string __AVOIDRATE, string __MAXENERGYPOINT, string __ENERGYREGENPOINTPERTICK, string __SEEKRANGE, string __INDIRECTDAMAGE, string __SHIPRANGECIRCLELINK, string __MOVESPEED, string __ROTATESPEED, string __ACCELERATION, string __DECELERATION, string __INITMOVETYPE, string __TOUCHMULTIPLY, string __SHIPCONTROLTYPE, string __ISCHECKSKILLTAB, string __HULLMINALPHAHPPERCENT, string __HPBARLINESCALE, string __HPBARLINECOLOR, string __HPBARLINECOLORINCOMBAT, string __HPBARFILLCOLOR, string __HPBARALPHA, string __SHIELDGAGEFILLCOLOR, string __ENERGYGAGEFILLCOLOR, string __DAMAGENUMBERSHOWDURATION, string __NORMALHITDAMAGENUMBERCOLOR, string __SHIELDHITDAMAGENUMBERCOLOR, string __SKILLLINK, string __NORMALATTACKLINK, string __LASERATTACKLINK, string __LAUNCHERATTACKLINK, string __PROXIMITYATTACKLINK, string __FIGHTERCONTROLLINK, string __REPAIRLINK, string __PREFABPATH)
		{
			// Text columns are stored with no trimming or checks, so an empty or null cell stays
			// empty or null.
			_UNITNAME = __UNITNAME;
			_GRADE = __GRADE;
{
// Each column is parsed inside its own brace block, which keeps the temporary local. Empty,
// non-numeric or out-of-range text leaves SIDE at 0. For example, "2" gives 2 but "2.5" gives 0,
// because int.TryParse takes whole numbers only.
int int_SIDE = 0;
			if (int.TryParse(__SIDE, out int_SIDE))
			{
				_SIDE = int_SIDE;
			}
			else
			{
				// The explicit fallback matches what TryParse already leaves in the out value on
				// failure, so either way a bad cell reads as 0.
				_SIDE = 0;
			}
}
{
// Float columns parse with the current culture's number format. A culture with a period decimal
// separator reads "1.5" as 1.5, but one using a comma may fail or read it differently. A failure
// stores 0f.
float float_DESTROYRECOVERTIME = 0;
			if (float.TryParse(__DESTROYRECOVERTIME, out float_DESTROYRECOVERTIME))
			{
				_DESTROYRECOVERTIME = float_DESTROYRECOVERTIME;
			}
			else
			{
				_DESTROYRECOVERTIME = 0f;
			}
}
{
float float_BUILDNEEDRESOURCE = 0;
			// No range check is applied, so a negative cell such as "-10" is stored as given.
			if (float.TryParse(__BUILDNEEDRESOURCE, out float_BUILDNEEDRESOURCE))
			{
				_BUILDNEEDRESOURCE = float_BUILDNEEDRESOURCE;
			}
			else
			{
				_BUILDNEEDRESOURCE = 0f;
			}
}
{
float float_BUILDTIME = 0;
			// The default float style accepts surrounding whitespace and thousands separators, so
			// " 3 " gives 3, and "1,000" gives 1000 under an English culture.
			if (float.TryParse(__BUILDTIME, out float_BUILDTIME))
			{
				_BUILDTIME = float_BUILDTIME;
			}
			else
			{
				_BUILDTIME = 0f;
			}
}
{
float float_NEEDENERGYFORWARP = 0;
			if (float.TryParse(__NEEDENERGYFORWARP, out float_NEEDENERGYFORWARP))
			{
				_NEEDENERGYFORWARP = float_NEEDENERGYFORWARP;
			}
			else
			{
				_NEEDENERGYFORWARP = 0f;
			}
}
{
float float_WARPEFFECTSCALE = 0;
			// A cell of "0" and an unparsable cell both end as 0f, so the stored value cannot tell
			// them apart.
			if (float.TryParse(__WARPEFFECTSCALE, out float_WARPEFFECTSCALE))
			{
				_WARPEFFECTSCALE = float_WARPEFFECTSCALE;
			}
			else
			{
				_WARPEFFECTSCALE = 0f;
			}
}
{
float float_DESTROYEFFECTSCALE = 0;
			if (float.TryParse(__DESTROYEFFECTSCALE, out float_DESTROYEFFECTSCALE))
			{
				_DESTROYEFFECTSCALE = float_DESTROYEFFECTSCALE;
			}
			else
			{
				_DESTROYEFFECTSCALE = 0f;
			}
}
{
float float_DESTROYDELAYFROMEFFECT = 0;
			// Parsed independently of DESTROYEFFECT, the text column that follows.
			if (float.TryParse(__DESTROYDELAYFROMEFFECT, out float_DESTROYDELAYFROMEFFECT))
			{
				_DESTROYDELAYFROMEFFECT = float_DESTROYDELAYFROMEFFECT;
			}
			else
			{
				_DESTROYDELAYFROMEFFECT = 0f;
			}
}
			// Column 10 is copied as raw text between two parsed float columns, which keeps the
			// constructor's order aligned with the parameter list.
			_DESTROYEFFECT = __DESTROYEFFECT;
{
float float_HITEFFECTSCALE = 0;
			if (float.TryParse(__HITEFFECTSCALE, out float_HITEFFECTSCALE))
			{
				_HITEFFECTSCALE = float_HITEFFECTSCALE;
			}
			else
			{
				_HITEFFECTSCALE = 0f;
			}
}
{
float float_HEALTHPOINT = 0;
			// HEALTHPOINT and MAXHEALTHPOINT are parsed separately, and nothing here checks that
			// one is at most the other.
			if (float.TryParse(__HEALTHPOINT, out float_HEALTHPOINT))
			{
				_HEALTHPOINT = float_HEALTHPOINT;
			}
			else
			{
				_HEALTHPOINT = 0f;
			}
}
{
float float_MAXHEALTHPOINT = 0;
			if (float.TryParse(__MAXHEALTHPOINT, out float_MAXHEALTHPOINT))
			{
				_MAXHEALTHPOINT = float_MAXHEALTHPOINT;
			}
			else
			{
				_MAXHEALTHPOINT = 0f;
			}
}
{
float float_SHIELDPOINT = 0;
			// The same holds for SHIELDPOINT and MAXSHIELDPOINT: each keeps its own parsed value
			// with no comparison.
			if (float.TryParse(__SHIELDPOINT, out float_SHIELDPOINT))
			{
				_SHIELDPOINT = float_SHIELDPOINT;
			}
			else
			{
				_SHIELDPOINT = 0f;
			}
}
{
float float_MAXSHIELDPOINT = 0;
			if (float.TryParse(__MAXSHIELDPOINT, out float_MAXSHIELDPOINT))
			{
				_MAXSHIELDPOINT = float_MAXSHIELDPOINT;
			}
			else
			{
				_MAXSHIELDPOINT = 0f;
			}
}
{
float float_SHIELDGENAMOUNT = 0;
			if (float.TryParse(__SHIELDGENAMOUNT, out float_SHIELDGENAMOUNT))
			{
				_SHIELDGENAMOUNT = float_SHIELDGENAMOUNT;
			}
			else
			{
				_SHIELDGENAMOUNT = 0f;
			}
}
{
float float_DEFENCE = 0;
			if (float.TryParse(__DEFENCE, out float_DEFENCE))
			{
				_DEFENCE = float_DEFENCE;
			}
			else
			{
				_DEFENCE = 0f;
			}
}
{
float float_AVOIDRATE = 0;
			// No scaling is applied, so "0.3" stays 0.3 and "30" stays 30.
			if (float.TryParse(__AVOIDRATE, out float_AVOIDRATE))
			{
				_AVOIDRATE = float_AVOIDRATE;
			}
			else
			{
				_AVOIDRATE = 0f;
			}
}
{
float float_MAXENERGYPOINT = 0;
			if (float.TryParse(__MAXENERGYPOINT, out float_MAXENERGYPOINT))
			{
				_MAXENERGYPOINT = float_MAXENERGYPOINT;
			}
			else
			{
				_MAXENERGYPOINT = 0f;
			}
}
{
float float_ENERGYREGENPOINTPERTICK = 0;
			if (float.TryParse(__ENERGYREGENPOINTPERTICK, out float_ENERGYREGENPOINTPERTICK))
			{
				_ENERGYREGENPOINTPERTICK = float_ENERGYREGENPOINTPERTICK;
			}
			else
			{
				_ENERGYREGENPOINTPERTICK = 0f;
			}
}
{
float float_SEEKRANGE = 0;
			// The float style also allows exponents, so "1e3" parses to 1000.
			if (float.TryParse(__SEEKRANGE, out float_SEEKRANGE))
			{
				_SEEKRANGE = float_SEEKRANGE;
			}
			else
			{
				_SEEKRANGE = 0f;
			}
}
{
bool bool_INDIRECTDAMAGE = false;
			// bool.TryParse accepts only "True" or "False" in any letter case, with surrounding
			// whitespace. Cells like "1", "yes" or an empty cell give false.
			if (bool.TryParse(__INDIRECTDAMAGE, out bool_INDIRECTDAMAGE))
			{
				_INDIRECTDAMAGE = bool_INDIRECTDAMAGE;
			}
			else
			{
				_INDIRECTDAMAGE = false;
			}
}
			// Column 23 is copied as raw text.
			_SHIPRANGECIRCLELINK = __SHIPRANGECIRCLELINK;
{
float float_MOVESPEED = 0;
			if (float.TryParse(__MOVESPEED, out float_MOVESPEED))
			{
				_MOVESPEED = float_MOVESPEED;
			}
			else
			{
				_MOVESPEED = 0f;
			}
}
{
float float_ROTATESPEED = 0;
			if (float.TryParse(__ROTATESPEED, out float_ROTATESPEED))
			{
				_ROTATESPEED = float_ROTATESPEED;
			}
			else
			{
				_ROTATESPEED = 0f;
			}
}
{
float float_ACCELERATION = 0;
			if (float.TryParse(__ACCELERATION, out float_ACCELERATION))
			{
				_ACCELERATION = float_ACCELERATION;
			}
			else
			{
				_ACCELERATION = 0f;
			}
}
{
float float_DECELERATION = 0;
			if (float.TryParse(__DECELERATION, out float_DECELERATION))
			{
				_DECELERATION = float_DECELERATION;
			}
			else
			{
				_DECELERATION = 0f;
			}
}
{
int int_INITMOVETYPE = 0;
			// Int columns accept a sign, so "-1" gives -1, while "1.0" fails and gives 0.
			if (int.TryParse(__INITMOVETYPE, out int_INITMOVETYPE))
			{
				_INITMOVETYPE = int_INITMOVETYPE;
			}
			else
			{
				_INITMOVETYPE = 0;
			}
}
{
float float_TOUCHMULTIPLY = 0;
			if (float.TryParse(__TOUCHMULTIPLY, out float_TOUCHMULTIPLY))
			{
				_TOUCHMULTIPLY = float_TOUCHMULTIPLY;
			}
			else
			{
				_TOUCHMULTIPLY = 0f;
			}
}
{
int int_SHIPCONTROLTYPE = 0;
			// The same whole-number rule applies: any text int.TryParse rejects leaves
			// SHIPCONTROLTYPE at 0.
			if (int.TryParse(__SHIPCONTROLTYPE, out int_SHIPCONTROLTYPE))
			{
				_SHIPCONTROLTYPE = int_SHIPCONTROLTYPE;
			}
			else
			{
				_SHIPCONTROLTYPE = 0;
			}
}
{
bool bool_ISCHECKSKILLTAB = false;
			// Follows the same rule as INDIRECTDAMAGE: only true or false words in any case count,
			// and anything else is false.
			if (bool.TryParse(__ISCHECKSKILLTAB, out bool_ISCHECKSKILLTAB))
			{
				_ISCHECKSKILLTAB = bool_ISCHECKSKILLTAB;
			}
			else
			{
				_ISCHECKSKILLTAB = false;
			}
}
{
float float_HULLMINALPHAHPPERCENT = 0;
			if (float.TryParse(__HULLMINALPHAHPPERCENT, out float_HULLMINALPHAHPPERCENT))
			{
				_HULLMINALPHAHPPERCENT = float_HULLMINALPHAHPPERCENT;
			}
			else
			{
				_HULLMINALPHAHPPERCENT = 0f;
			}
}
{
// Parsed like the other floats, and no lower or upper bound is enforced.
float float_HPBARLINESCALE = 0;
			if (float.TryParse(__HPBARLINESCALE, out float_HPBARLINESCALE))
			{
				_HPBARLINESCALE = float_HPBARLINESCALE;
			}
			else
			{
				_HPBARLINESCALE = 0f;
			}
}
{
				// Splits on every comma and every space and drops empty pieces. So "1, 0.5, 0"
				// becomes three parts and "1,0.5,0,1" becomes four. Calling Split on a null cell
				// throws NullReferenceException.
				string[] rgba = __HPBARLINECOLOR.Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				// Any count other than three or four, such as "1 1" or an empty cell giving zero
				// parts, zeroes r, g and b and does not write alpha.
				if (rgba.Length != 3 && rgba.Length != 4)
				{
					_HPBARLINECOLOR.r = 0f;
					_HPBARLINECOLOR.g = 0f;
					_HPBARLINECOLOR.b = 0f;
					if (rgba.Length == 4)
					{
						_HPBARLINECOLOR.a = 0f;
					}
				}
				else
				{
					// The array starts as zeros, so a part that fails to parse, like "abc" in "1
					// abc 0", leaves that channel at 0 while the other channels keep their values.
					float[] rgbaf = new float[rgba.Length];
					for (int i = 0; i < rgba.Length; i++)
					{
					  float tempf = 0f;
						if (float.TryParse(rgba[i], out tempf))
						{
							rgbaf[i] = tempf;
						}
						else
						{
						}
					}
					
					// Values are stored without scaling or clamping, so "255 128 0" gives r = 255,
					// not 1. With only three parts, alpha is never written and keeps the field's
					// default of 0.
					_HPBARLINECOLOR.r = rgbaf[0];
					_HPBARLINECOLOR.g = rgbaf[1];
					_HPBARLINECOLOR.b = rgbaf[2];
					if (rgba.Length == 4)
					{
						_HPBARLINECOLOR.a = rgbaf[3];
					}
				}
}
{
				// The same split-and-parse steps fill the in-combat line color, column 35. Because
				// each block is wrapped in braces, the names rgba and rgbaf can be declared again
				// here.
				string[] rgba = __HPBARLINECOLORINCOMBAT.Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				if (rgba.Length != 3 && rgba.Length != 4)
				{
					_HPBARLINECOLORINCOMBAT.r = 0f;
					_HPBARLINECOLORINCOMBAT.g = 0f;
					_HPBARLINECOLORINCOMBAT.b = 0f;
					if (rgba.Length == 4)
					{
						_HPBARLINECOLORINCOMBAT.a = 0f;
					}
				}
				else
				{
					float[] rgbaf = new float[rgba.Length];
					for (int i = 0; i < rgba.Length; i++)
					{
					  float tempf = 0f;
						if (float.TryParse(rgba[i], out tempf))
						{
							rgbaf[i] = tempf;
						}
						else
						{
						}
					}
					
					_HPBARLINECOLORINCOMBAT.r = rgbaf[0];
					_HPBARLINECOLORINCOMBAT.g = rgbaf[1];
					_HPBARLINECOLORINCOMBAT.b = rgbaf[2];
					if (rgba.Length == 4)
					{
						_HPBARLINECOLORINCOMBAT.a = rgbaf[3];
					}
				}
}
{
				// Column 36 follows the same rules. For example, "0 1 0 0.5" gives g = 1 and a =
				// 0.5.
				string[] rgba = __HPBARFILLCOLOR.Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				if (rgba.Length != 3 && rgba.Length != 4)
				{
					_HPBARFILLCOLOR.r = 0f;
					_HPBARFILLCOLOR.g = 0f;
					_HPBARFILLCOLOR.b = 0f;
					if (rgba.Length == 4)
					{
						_HPBARFILLCOLOR.a = 0f;
					}
				}
				else
				{
					float[] rgbaf = new float[rgba.Length];
					for (int i = 0; i < rgba.Length; i++)
					{
					  float tempf = 0f;
						if (float.TryParse(rgba[i], out tempf))
						{
							rgbaf[i] = tempf;
						}
						else
						{
						}
					}
					
					_HPBARFILLCOLOR.r = rgbaf[0];
					_HPBARFILLCOLOR.g = rgbaf[1];
					_HPBARFILLCOLOR.b = rgbaf[2];
					if (rgba.Length == 4)
					{
						_HPBARFILLCOLOR.a = rgbaf[3];
					}
				}
}
{
// Stored as a separate float column. The constructor does not copy it into the alpha channel of
// any color.
float float_HPBARALPHA = 0;
			if (float.TryParse(__HPBARALPHA, out float_HPBARALPHA))
			{
				_HPBARALPHA = float_HPBARALPHA;
			}
			else
			{
				_HPBARALPHA = 0f;
			}
}
{
				// Column 38 is parsed with the same three-or-four-part rule as the color blocks
				// above.
				string[] rgba = __SHIELDGAGEFILLCOLOR.Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				if (rgba.Length != 3 && rgba.Length != 4)
				{
					_SHIELDGAGEFILLCOLOR.r = 0f;
					_SHIELDGAGEFILLCOLOR.g = 0f;
					_SHIELDGAGEFILLCOLOR.b = 0f;
					if (rgba.Length == 4)
					{
						_SHIELDGAGEFILLCOLOR.a = 0f;
					}
				}
				else
				{
					float[] rgbaf = new float[rgba.Length];
					for (int i = 0; i < rgba.Length; i++)
					{
					  float tempf = 0f;
						if (float.TryParse(rgba[i], out tempf))
						{
							rgbaf[i] = tempf;
						}
						else
						{
						}
					}
					
					_SHIELDGAGEFILLCOLOR.r = rgbaf[0];
					_SHIELDGAGEFILLCOLOR.g = rgbaf[1];
					_SHIELDGAGEFILLCOLOR.b = rgbaf[2];
					if (rgba.Length == 4)
					{
						_SHIELDGAGEFILLCOLOR.a = rgbaf[3];
					}
				}
}
{
				// Column 39 follows that rule too. For example, "0, 0, 1" sets b = 1 and leaves
				// alpha at 0.
				string[] rgba = __ENERGYGAGEFILLCOLOR.Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				if (rgba.Length != 3 && rgba.Length != 4)
				{
					_ENERGYGAGEFILLCOLOR.r = 0f;
					_ENERGYGAGEFILLCOLOR.g = 0f;
					_ENERGYGAGEFILLCOLOR.b = 0f;
					if (rgba.Length == 4)
					{
						_ENERGYGAGEFILLCOLOR.a = 0f;
					}
				}
				else
				{
					float[] rgbaf = new float[rgba.Length];
					for (int i = 0; i < rgba.Length; i++)
					{
					  float tempf = 0f;
						if (float.TryParse(rgba[i], out tempf))
						{
							rgbaf[i] = tempf;
						}
						else
						{
						}
					}
					
					_ENERGYGAGEFILLCOLOR.r = rgbaf[0];
					_ENERGYGAGEFILLCOLOR.g = rgbaf[1];
					_ENERGYGAGEFILLCOLOR.b = rgbaf[2];
					if (rgba.Length == 4)
					{
						_ENERGYGAGEFILLCOLOR.a = rgbaf[3];
					}
				}
}
{
// Parsed like the other float columns, with 0f on failure.
float float_DAMAGENUMBERSHOWDURATION = 0;
			if (float.TryParse(__DAMAGENUMBERSHOWDURATION, out float_DAMAGENUMBERSHOWDURATION))
			{
				_DAMAGENUMBERSHOWDURATION = float_DAMAGENUMBERSHOWDURATION;
			}
			else
			{
				_DAMAGENUMBERSHOWDURATION = 0f;
			}
}
{
				// Column 41 uses the same color parsing. A five-part cell such as "1 1 1 1 1"
				// zeroes r, g and b.
				string[] rgba = __NORMALHITDAMAGENUMBERCOLOR.Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				if (rgba.Length != 3 && rgba.Length != 4)
				{
					_NORMALHITDAMAGENUMBERCOLOR.r = 0f;
					_NORMALHITDAMAGENUMBERCOLOR.g = 0f;
					_NORMALHITDAMAGENUMBERCOLOR.b = 0f;
					if (rgba.Length == 4)
					{
						_NORMALHITDAMAGENUMBERCOLOR.a = 0f;
					}
				}
				else
				{
					float[] rgbaf = new float[rgba.Length];
					for (int i = 0; i < rgba.Length; i++)
					{
					  float tempf = 0f;
						if (float.TryParse(rgba[i], out tempf))
						{
							rgbaf[i] = tempf;
						}
						else
						{
						}
					}
					
					_NORMALHITDAMAGENUMBERCOLOR.r = rgbaf[0];
					_NORMALHITDAMAGENUMBERCOLOR.g = rgbaf[1];
					_NORMALHITDAMAGENUMBERCOLOR.b = rgbaf[2];
					if (rgba.Length == 4)
					{
						_NORMALHITDAMAGENUMBERCOLOR.a = rgbaf[3];
					}
				}
}
{
				// Column 42 is the last color column and is handled the same way.
				string[] rgba = __SHIELDHITDAMAGENUMBERCOLOR.Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				if (rgba.Length != 3 && rgba.Length != 4)
				{
					_SHIELDHITDAMAGENUMBERCOLOR.r = 0f;
					_SHIELDHITDAMAGENUMBERCOLOR.g = 0f;
					_SHIELDHITDAMAGENUMBERCOLOR.b = 0f;
					if (rgba.Length == 4)
					{
						_SHIELDHITDAMAGENUMBERCOLOR.a = 0f;
					}
				}
				else
				{
					float[] rgbaf = new float[rgba.Length];
					for (int i = 0; i < rgba.Length; i++)
					{
					  float tempf = 0f;
						if (float.TryParse(rgba[i], out tempf))
						{
							rgbaf[i] = tempf;
						}
						else
						{
						}
					}
					
					_SHIELDHITDAMAGENUMBERCOLOR.r = rgbaf[0];
					_SHIELDHITDAMAGENUMBERCOLOR.g = rgbaf[1];
					_SHIELDHITDAMAGENUMBERCOLOR.b = rgbaf[2];
					if (rgba.Length == 4)
					{
						_SHIELDHITDAMAGENUMBERCOLOR.a = rgbaf[3];
					}
				}
}
			// The seven link columns and the prefab path, columns 43 to 50, are copied as raw
			// text.
			_SKILLLINK = __SKILLLINK;
			_NORMALATTACKLINK = __NORMALATTACKLINK;
			_LASERATTACKLINK = __LASERATTACKLINK;
			_LAUNCHERATTACKLINK = __LAUNCHERATTACKLINK;
			_PROXIMITYATTACKLINK = __PROXIMITYATTACKLINK;
			_FIGHTERCONTROLLINK = __FIGHTERCONTROLLINK;
			_REPAIRLINK = __REPAIRLINK;
			_PREFABPATH = __PREFABPATH;
		}

		// 컬럼 갯수
		public int Length
		{
			get
			{
				// Fixed at 51, one for each case 0 to 50 in GetStringDataByIndex. Adding or
				// removing a column means changing this number as well.
				return 51;
			}
		}

		// 해당 컬럼의 스트링 값
		public string this[int i]
		{
			// Delegates to GetStringDataByIndex, so row[34] returns the text of HPBARLINECOLOR,
			// and an index outside 0 to 50 returns an empty string instead of throwing.
			get { return GetStringDataByIndex(i); }
		}

		// 해당 컬럼의 스트링 값
		public string GetStringDataByIndex(int index)
		{
			// Starts empty, so an index with no matching case, such as -1 or 51, falls through the
			// switch and returns "".
			string val = string.Empty;
			switch (index)
			{
				case 0:		// UNITNAME
					// ToString on a string column returns the same text, but throws
					// NullReferenceException if the column was built from null.
					val = _UNITNAME.ToString();
					break;
				case 1:		// GRADE
					val = _GRADE.ToString();
					break;
				case 2:		// SIDE
					// Int columns format as plain digits with a sign, so -1 comes back as "-1".
					val = _SIDE.ToString();
					break;
				case 3:		// DESTROYRECOVERTIME
					// Float columns format with the current culture, so 1.5 becomes "1,5" under a
					// culture with a comma decimal separator.
					val = _DESTROYRECOVERTIME.ToString();
					break;
				case 4:		// BUILDNEEDRESOURCE
					val = _BUILDNEEDRESOURCE.ToString();
					break;
				case 5:		// BUILDTIME
					val = _BUILDTIME.ToString();
					break;
				case 6:		// NEEDENERGYFORWARP
					val = _NEEDENERGYFORWARP.ToString();
					break;
				case 7:		// WARPEFFECTSCALE
					val = _WARPEFFECTSCALE.ToString();
					break;
				case 8:		// DESTROYEFFECTSCALE
					val = _DESTROYEFFECTSCALE.ToString();
					break;
				case 9:		// DESTROYDELAYFROMEFFECT
					val = _DESTROYDELAYFROMEFFECT.ToString();
					break;
				case 10:		// DESTROYEFFECT
					val = _DESTROYEFFECT.ToString();
					break;
				case 11:		// HITEFFECTSCALE
					val = _HITEFFECTSCALE.ToString();
					break;
				case 12:		// HEALTHPOINT
					val = _HEALTHPOINT.ToString();
					break;
				case 13:		// MAXHEALTHPOINT
					val = _MAXHEALTHPOINT.ToString();
					break;
				case 14:		// SHIELDPOINT
					val = _SHIELDPOINT.ToString();
					break;
				case 15:		// MAXSHIELDPOINT
					val = _MAXSHIELDPOINT.ToString();
					break;
				case 16:		// SHIELDGENAMOUNT
					val = _SHIELDGENAMOUNT.ToString();
					break;
				case 17:		// DEFENCE
					val = _DEFENCE.ToString();
					break;
				case 18:		// AVOIDRATE
					val = _AVOIDRATE.ToString();
					break;
				case 19:		// MAXENERGYPOINT
					val = _MAXENERGYPOINT.ToString();
					break;
				case 20:		// ENERGYREGENPOINTPERTICK
					val = _ENERGYREGENPOINTPERTICK.ToString();
					break;
				case 21:		// SEEKRANGE
					val = _SEEKRANGE.ToString();
					break;
				case 22:		// INDIRECTDAMAGE
					// Bool columns come back as "True" or "False", which bool.TryParse in the
					// constructor accepts.
					val = _INDIRECTDAMAGE.ToString();
					break;
				case 23:		// SHIPRANGECIRCLELINK
					val = _SHIPRANGECIRCLELINK.ToString();
					break;
				case 24:		// MOVESPEED
					val = _MOVESPEED.ToString();
					break;
				case 25:		// ROTATESPEED
					val = _ROTATESPEED.ToString();
					break;
				case 26:		// ACCELERATION
					val = _ACCELERATION.ToString();
					break;
				case 27:		// DECELERATION
					val = _DECELERATION.ToString();
					break;
				case 28:		// INITMOVETYPE
					val = _INITMOVETYPE.ToString();
					break;
				case 29:		// TOUCHMULTIPLY
					val = _TOUCHMULTIPLY.ToString();
					break;
				case 30:		// SHIPCONTROLTYPE
					val = _SHIPCONTROLTYPE.ToString();
					break;
				case 31:		// ISCHECKSKILLTAB
					val = _ISCHECKSKILLTAB.ToString();
					break;
				case 32:		// HULLMINALPHAHPPERCENT
					val = _HULLMINALPHAHPPERCENT.ToString();
					break;
				case 33:		// HPBARLINESCALE
					val = _HPBARLINESCALE.ToString();
					break;
				case 34:		// HPBARLINECOLOR
					// Color columns use Unity's own color text, not the comma-separated numbers
					// the constructor reads.
					val = _HPBARLINECOLOR.ToString();
					break;
				case 35:		// HPBARLINECOLORINCOMBAT
					val = _HPBARLINECOLORINCOMBAT.ToString();
					break;
				case 36:		// HPBARFILLCOLOR
					val = _HPBARFILLCOLOR.ToString();
					break;
				case 37:		// HPBARALPHA
					val = _HPBARALPHA.ToString();
					break;
				case 38:		// SHIELDGAGEFILLCOLOR
					val = _SHIELDGAGEFILLCOLOR.ToString();
					break;
				case 39:		// ENERGYGAGEFILLCOLOR
					val = _ENERGYGAGEFILLCOLOR.ToString();
					break;
				case 40:		// DAMAGENUMBERSHOWDURATION
					val = _DAMAGENUMBERSHOWDURATION.ToString();
					break;
				case 41:		// NORMALHITDAMAGENUMBERCOLOR
					val = _NORMALHITDAMAGENUMBERCOLOR.ToString();
					break;
				case 42:		// SHIELDHITDAMAGENUMBERCOLOR
					val = _SHIELDHITDAMAGENUMBERCOLOR.ToString();
					break;
				case 43:		// SKILLLINK
					val = _SKILLLINK.ToString();
					break;
				case 44:		// NORMALATTACKLINK
					val = _NORMALATTACKLINK.ToString();
					break;
				case 45:		// LASERATTACKLINK
					val = _LASERATTACKLINK.ToString();
					break;
				case 46:		// LAUNCHERATTACKLINK
					val = _LAUNCHERATTACKLINK.ToString();
					break;
				case 47:		// PROXIMITYATTACKLINK
					val = _PROXIMITYATTACKLINK.ToString();
					break;
				case 48:		// FIGHTERCONTROLLINK
					val = _FIGHTERCONTROLLINK.ToString();
					break;
				case 49:		// REPAIRLINK
					val = _REPAIRLINK.ToString();
					break;
				case 50:		// PREFABPATH
					// Index 50 is the highest case, which matches Length - 1.
					val = _PREFABPATH.ToString();
					break;
			}

			// The text is returned fresh from ToString on each call and is not cached.
			return val;
		}

		// 해당 컬럼의 스트링 값
		public string GetStringData(string colID)
		{
			// Stays empty when colID matches none of the 51 names.
			string val = string.Empty;
			// Uppercases the requested name, so "unitname" and "UnitName" both match, and a null
			// colID throws. The conversion follows the current culture, so under a Turkish culture
			// a lowercase i becomes a dotted capital, and names such as "seekrange" would not
			// match.
			switch (colID.ToUpper())
			{
				// Case labels must match the column names in uppercase exactly. A name with spaces
				// or underscores, such as "UNIT_NAME", finds nothing.
				case "UNITNAME":
					val = _UNITNAME.ToString();
					break;
				case "GRADE":
					val = _GRADE.ToString();
					break;
				case "SIDE":
					val = _SIDE.ToString();
					break;
				case "DESTROYRECOVERTIME":
					val = _DESTROYRECOVERTIME.ToString();
					break;
				case "BUILDNEEDRESOURCE":
					val = _BUILDNEEDRESOURCE.ToString();
					break;
				case "BUILDTIME":
					val = _BUILDTIME.ToString();
					break;
				case "NEEDENERGYFORWARP":
					val = _NEEDENERGYFORWARP.ToString();
					break;
				case "WARPEFFECTSCALE":
					val = _WARPEFFECTSCALE.ToString();
					break;
				case "DESTROYEFFECTSCALE":
					val = _DESTROYEFFECTSCALE.ToString();
					break;
				case "DESTROYDELAYFROMEFFECT":
					val = _DESTROYDELAYFROMEFFECT.ToString();
					break;
				case "DESTROYEFFECT":
					val = _DESTROYEFFECT.ToString();
					break;
				case "HITEFFECTSCALE":
					val = _HITEFFECTSCALE.ToString();
					break;
				case "HEALTHPOINT":
					val = _HEALTHPOINT.ToString();
					break;
				case "MAXHEALTHPOINT":
					val = _MAXHEALTHPOINT.ToString();
					break;
				case "SHIELDPOINT":
					val = _SHIELDPOINT.ToString();
					break;
				case "MAXSHIELDPOINT":
					val = _MAXSHIELDPOINT.ToString();
					break;
				case "SHIELDGENAMOUNT":
					val = _SHIELDGENAMOUNT.ToString();
					break;
				case "DEFENCE":
					val = _DEFENCE.ToString();
					break;
				case "AVOIDRATE":
					val = _AVOIDRATE.ToString();
					break;
				case "MAXENERGYPOINT":
					val = _MAXENERGYPOINT.ToString();
					break;
				case "ENERGYREGENPOINTPERTICK":
					val = _ENERGYREGENPOINTPERTICK.ToString();
					break;
				case "SEEKRANGE":
					val = _SEEKRANGE.ToString();
					break;
				case "INDIRECTDAMAGE":
					val = _INDIRECTDAMAGE.ToString();
					break;
				case "SHIPRANGECIRCLELINK":
					val = _SHIPRANGECIRCLELINK.ToString();
					break;
				case "MOVESPEED":
					val = _MOVESPEED.ToString();
					break;
				case "ROTATESPEED":
					val = _ROTATESPEED.ToString();
					break;
				case "ACCELERATION":
					val = _ACCELERATION.ToString();
					break;
				case "DECELERATION":
					val = _DECELERATION.ToString();
					break;
				case "INITMOVETYPE":
					val = _INITMOVETYPE.ToString();
					break;
				case "TOUCHMULTIPLY":
					val = _TOUCHMULTIPLY.ToString();
					break;
				case "SHIPCONTROLTYPE":
					val = _SHIPCONTROLTYPE.ToString();
					break;
				case "ISCHECKSKILLTAB":
					val = _ISCHECKSKILLTAB.ToString();
					break;
				case "HULLMINALPHAHPPERCENT":
					val = _HULLMINALPHAHPPERCENT.ToString();
					break;
				case "HPBARLINESCALE":
					val = _HPBARLINESCALE.ToString();
					break;
				case "HPBARLINECOLOR":
					val = _HPBARLINECOLOR.ToString();
					break;
				case "HPBARLINECOLORINCOMBAT":
					val = _HPBARLINECOLORINCOMBAT.ToString();
					break;
				case "HPBARFILLCOLOR":
					val = _HPBARFILLCOLOR.ToString();
					break;
				// Returns the stand-alone alpha float, not any color's alpha channel.
				case "HPBARALPHA":
					val = _HPBARALPHA.ToString();
					break;
				case "SHIELDGAGEFILLCOLOR":
					val = _SHIELDGAGEFILLCOLOR.ToString();
					break;
				case "ENERGYGAGEFILLCOLOR":
					val = _ENERGYGAGEFILLCOLOR.ToString();
					break;
				case "DAMAGENUMBERSHOWDURATION":
					val = _DAMAGENUMBERSHOWDURATION.ToString();
					break;
				case "NORMALHITDAMAGENUMBERCOLOR":
					val = _NORMALHITDAMAGENUMBERCOLOR.ToString();
					break;
				case "SHIELDHITDAMAGENUMBERCOLOR":
					val = _SHIELDHITDAMAGENUMBERCOLOR.ToString();
					break;
				case "SKILLLINK":
					val = _SKILLLINK.ToString();
					break;
				case "NORMALATTACKLINK":
					val = _NORMALATTACKLINK.ToString();
					break;
				case "LASERATTACKLINK":
					val = _LASERATTACKLINK.ToString();
					break;
				case "LAUNCHERATTACKLINK":
					val = _LAUNCHERATTACKLINK.ToString();
					break;
				case "PROXIMITYATTACKLINK":
					val = _PROXIMITYATTACKLINK.ToString();
					break;
				case "FIGHTERCONTROLLINK":
					val = _FIGHTERCONTROLLINK.ToString();
					break;
				case "REPAIRLINK":
					val = _REPAIRLINK.ToString();
					break;
				// The last named case, matching index 50.
				case "PREFABPATH":
					val = _PREFABPATH.ToString();
					break;
			}

			// An unknown name gives "", the same result as an out-of-range index.
			return val;
		}

      private static Dictionary<string, int> m_IndexHelper = null;


		/// <summary>
		/// Produces "{NAME : value} " for each of the 51 columns in index order. For a UNITNAME of
		/// "A", the text starts with "{UNITNAME : A} {GRADE : ".
		/// </summary>
		public override string ToString() {
			// Each += builds a new string, so one call makes 51 successive concatenations.
			string ret = string.Empty;
			ret += "{UNITNAME : " + _UNITNAME.ToString() + "} ";
			ret += "{GRADE : " + _GRADE.ToString() + "} ";
			ret += "{SIDE : " + _SIDE.ToString() + "} ";
			ret += "{DESTROYRECOVERTIME : " + _DESTROYRECOVERTIME.ToString() + "} ";
			ret += "{BUILDNEEDRESOURCE : " + _BUILDNEEDRESOURCE.ToString() + "} ";
			ret += "{BUILDTIME : " + _BUILDTIME.ToString() + "} ";
			ret += "{NEEDENERGYFORWARP : " + _NEEDENERGYFORWARP.ToString() + "} ";
			ret += "{WARPEFFECTSCALE : " + _WARPEFFECTSCALE.ToString() + "} ";
			ret += "{DESTROYEFFECTSCALE : " + _DESTROYEFFECTSCALE.ToString() + "} ";
			ret += "{DESTROYDELAYFROMEFFECT : " + _DESTROYDELAYFROMEFFECT.ToString() + "} ";
			ret += "{DESTROYEFFECT : " + _DESTROYEFFECT.ToString() + "} ";
			ret += "{HITEFFECTSCALE : " + _HITEFFECTSCALE.ToString() + "} ";
			ret += "{HEALTHPOINT : " + _HEALTHPOINT.ToString() + "} ";
			ret += "{MAXHEALTHPOINT : " + _MAXHEALTHPOINT.ToString() + "} ";
			ret += "{SHIELDPOINT : " + _SHIELDPOINT.ToString() + "} ";
			ret += "{MAXSHIELDPOINT : " + _MAXSHIELDPOINT.ToString() + "} ";
			ret += "{SHIELDGENAMOUNT : " + _SHIELDGENAMOUNT.ToString() + "} ";
			ret += "{DEFENCE : " + _DEFENCE.ToString() + "} ";
			ret += "{AVOIDRATE : " + _AVOIDRATE.ToString() + "} ";
			ret += "{MAXENERGYPOINT : " + _MAXENERGYPOINT.ToString() + "} ";
			ret += "{ENERGYREGENPOINTPERTICK : " + _ENERGYREGENPOINTPERTICK.ToString() + "} ";
			ret += "{SEEKRANGE : " + _SEEKRANGE.ToString() + "} ";
			ret += "{INDIRECTDAMAGE : " + _INDIRECTDAMAGE.ToString() + "} ";
			ret += "{SHIPRANGECIRCLELINK : " + _SHIPRANGECIRCLELINK.ToString() + "} ";
			ret += "{MOVESPEED : " + _MOVESPEED.ToString() + "} ";
			ret += "{ROTATESPEED : " + _ROTATESPEED.ToString() + "} ";
			ret += "{ACCELERATION : " + _ACCELERATION.ToString() + "} ";
			ret += "{DECELERATION : " + _DECELERATION.ToString() + "} ";
			ret += "{INITMOVETYPE : " + _INITMOVETYPE.ToString() + "} ";
			ret += "{TOUCHMULTIPLY : " + _TOUCHMULTIPLY.ToString() + "} ";
			ret += "{SHIPCONTROLTYPE : " + _SHIPCONTROLTYPE.ToString() + "} ";
			ret += "{ISCHECKSKILLTAB : " + _ISCHECKSKILLTAB.ToString() + "} ";
			ret += "{HULLMINALPHAHPPERCENT : " + _HULLMINALPHAHPPERCENT.ToString() + "} ";
			ret += "{HPBARLINESCALE : " + _HPBARLINESCALE.ToString() + "} ";
			// Colors appear in Unity's color text form here as well.
			ret += "{HPBARLINECOLOR : " + _HPBARLINECOLOR.ToString() + "} ";
			ret += "{HPBARLINECOLORINCOMBAT : " + _HPBARLINECOLORINCOMBAT.ToString() + "} ";
			ret += "{HPBARFILLCOLOR : " + _HPBARFILLCOLOR.ToString() + "} ";
			ret += "{HPBARALPHA : " + _HPBARALPHA.ToString() + "} ";
			ret += "{SHIELDGAGEFILLCOLOR : " + _SHIELDGAGEFILLCOLOR.ToString() + "} ";
			ret += "{ENERGYGAGEFILLCOLOR : " + _ENERGYGAGEFILLCOLOR.ToString() + "} ";
			ret += "{DAMAGENUMBERSHOWDURATION : " + _DAMAGENUMBERSHOWDURATION.ToString() + "} ";
			ret += "{NORMALHITDAMAGENUMBERCOLOR : " + _NORMALHITDAMAGENUMBERCOLOR.ToString() + "} ";
			ret += "{SHIELDHITDAMAGENUMBERCOLOR : " + _SHIELDHITDAMAGENUMBERCOLOR.ToString() + "} ";
			ret += "{SKILLLINK : " + _SKILLLINK.ToString() + "} ";
			ret += "{NORMALATTACKLINK : " + _NORMALATTACKLINK.ToString() + "} ";
			ret += "{LASERATTACKLINK : " + _LASERATTACKLINK.ToString() + "} ";
			ret += "{LAUNCHERATTACKLINK : " + _LAUNCHERATTACKLINK.ToString() + "} ";
			ret += "{PROXIMITYATTACKLINK : " + _PROXIMITYATTACKLINK.ToString() + "} ";
			ret += "{FIGHTERCONTROLLINK : " + _FIGHTERCONTROLLINK.ToString() + "} ";
			ret += "{REPAIRLINK : " + _REPAIRLINK.ToString() + "} ";
			ret += "{PREFABPATH : " + _PREFABPATH.ToString() + "} ";
			// The result ends with a trailing space after the last brace.
			return ret;
		}
	} // End of UnitListRow
	#endregion

}
