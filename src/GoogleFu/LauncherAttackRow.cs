/*
 * A serializable record for one row of launcher attack settings, built entirely from strings. The
 * constructor parses the numeric and boolean columns and keeps the text columns as given, falling
 * back to the type's default whenever parsing fails. Values are read back as strings in three
 * ways: by column position through the indexer and GetStringDataByIndex, by column name through
 * GetStringData, and as one labelled dump through ToString. The position order 0 to 19 is the same
 * as the constructor's parameter order and the field declaration order, so adding a column means
 * updating the constructor, Length, both switches and ToString together.
 */
namespace GoogleFu
{
	/// <summary>
	/// Marks the type for serialization, so the public fields below are the state that gets
	/// serialized.
	/// </summary>
	[System.Serializable]
	public class LauncherAttackRow
	{
		/// <summary>
		/// Fields are public and set only in the constructor within this class. For parsed columns,
		/// 0 or false can mean either a real value or a cell that failed to parse, and the row
		/// cannot tell these apart afterwards.
		/// </summary>
		public float _ATTACKRANGE;
		public string _LAUNCHVEHICLE;
		public string _FIREBONE;
		public string _FIREEFFECT;
		public float _FIREEFFECTSCALE;
		public float _DELAYBEFORSHOT;
		public float _DELAYAFTERSHOT;
		public bool _ISLAUNCHTOTARGET;
		public string _FIRESOUND;
		public string _CANATTACKTARGET;
		public bool _CANATTACKLAUNCHVEHICLE;
		public bool _CANATTACKSHIP;
		public string _TARGETANIMATOR;
		public bool _BEFORESHOTTRIGGER;
		public string _BEFORESHOTTRIGGERNAME;
		/// <summary>
		/// This is an integer, unlike the float delays above, so a cell such as "0.5" fails
		/// int.TryParse and is stored as 0.
		/// </summary>
		public int _BEFORESHOTTIME;
		public bool _AFTERSHOTTRIGGER;
		public string _AFTERSHOTTRIGGERNAME;
		public int _AFTERSHOTTIME;
		public string _SIDELAUNCHERLINK;

		
		/// <summary>
		/// Each argument is one raw cell, in column order. Numeric and boolean cells go through
		/// TryParse, so malformed or null input never throws here; it silently becomes 0 or false.
		/// For example, "abc" for the attack range gives 0f. String cells are stored exactly as
		/// passed, including null.
		/// </summary>
		public LauncherAttackRow(string __ATTACKRANGE, 
		                         string __LAUNCHVEHICLE, 
		                         string __FIREBONE, 
		                         string __FIREEFFECT, 
		                         string __FIREEFFECTSCALE, 
		                         string __DELAYBEFORSHOT, 
		                         string __DELAYAFTERSHOT, 
		                         string __ISLAUNCHTOTARGET, 
		                         string __FIRESOUND, 
		                         string __CANATTACKTARGET, 
		                         string __CANATTACKLAUNCHVEHICLE, 
		                         string __CANATTACKSHIP, 
		                         string __TARGETANIMATOR, 
		                         string __BEFORESHOTTRIGGER, 
		                         string __BEFORESHOTTRIGGERNAME, 
		                         string __BEFORESHOTTIME, 
		                         string __AFTERSHOTTRIGGER, 
		                         string __AFTERSHOTTRIGGERNAME, 
		                         string __AFTERSHOTTIME, 
		                         string __SIDELAUNCHERLINK) 
		{
			float __ATTACKRANGE_newValue;
			// TryParse without a culture argument uses the current culture's number format, so
			// which decimal separator is accepted depends on the machine's culture settings.
			if (float.TryParse(__ATTACKRANGE, out __ATTACKRANGE_newValue) == true) {
				this._ATTACKRANGE = __ATTACKRANGE_newValue;
			} else {
				this._ATTACKRANGE = default(float);
			}
			
			this._LAUNCHVEHICLE = __LAUNCHVEHICLE;
			
			this._FIREBONE = __FIREBONE;
			
			this._FIREEFFECT = __FIREEFFECT;
			
			float __FIREEFFECTSCALE_newValue;
			if (float.TryParse(__FIREEFFECTSCALE, out __FIREEFFECTSCALE_newValue) == true) {
				this._FIREEFFECTSCALE = __FIREEFFECTSCALE_newValue;
			} else {
				this._FIREEFFECTSCALE = default(float);
			}
			
			float __DELAYBEFORSHOT_newValue;
			if (float.TryParse(__DELAYBEFORSHOT, out __DELAYBEFORSHOT_newValue) == true) {
				this._DELAYBEFORSHOT = __DELAYBEFORSHOT_newValue;
			} else {
				this._DELAYBEFORSHOT = default(float);
			}
			
			float __DELAYAFTERSHOT_newValue;
			if (float.TryParse(__DELAYAFTERSHOT, out __DELAYAFTERSHOT_newValue) == true) {
				this._DELAYAFTERSHOT = __DELAYAFTERSHOT_newValue;
			} else {
				this._DELAYAFTERSHOT = default(float);
			}
			
			bool __ISLAUNCHTOTARGET_newValue;
			// bool.TryParse accepts "true" or "false" in any letter case, with surrounding
			// whitespace. Cells such as "1", "yes" or an empty string fail and leave the flag
			// false.
			if (bool.TryParse(__ISLAUNCHTOTARGET, out __ISLAUNCHTOTARGET_newValue) == true) {
				this._ISLAUNCHTOTARGET = __ISLAUNCHTOTARGET_newValue;
			} else {
				this._ISLAUNCHTOTARGET = default(bool);
			}
			
			this._FIRESOUND = __FIRESOUND;
			
			this._CANATTACKTARGET = __CANATTACKTARGET;
			
			bool __CANATTACKLAUNCHVEHICLE_newValue;
			if (bool.TryParse(__CANATTACKLAUNCHVEHICLE, out __CANATTACKLAUNCHVEHICLE_newValue) == true) {
				this._CANATTACKLAUNCHVEHICLE = __CANATTACKLAUNCHVEHICLE_newValue;
			} else {
				this._CANATTACKLAUNCHVEHICLE = default(bool);
			}
			
			bool __CANATTACKSHIP_newValue;
			if (bool.TryParse(__CANATTACKSHIP, out __CANATTACKSHIP_newValue) == true) {
				this._CANATTACKSHIP = __CANATTACKSHIP_newValue;
			} else {
				this._CANATTACKSHIP = default(bool);
			}
			
			this._TARGETANIMATOR = __TARGETANIMATOR;
			
			bool __BEFORESHOTTRIGGER_newValue;
			if (bool.TryParse(__BEFORESHOTTRIGGER, out __BEFORESHOTTRIGGER_newValue) == true) {
				this._BEFORESHOTTRIGGER = __BEFORESHOTTRIGGER_newValue;
			} else {
				this._BEFORESHOTTRIGGER = default(bool);
			}
			
			this._BEFORESHOTTRIGGERNAME = __BEFORESHOTTRIGGERNAME;
			
			int __BEFORESHOTTIME_newValue;
			// Text that is not a whole number, or that is outside the Int32 range, fails here and
			// stores 0.
			if (int.TryParse(__BEFORESHOTTIME, out __BEFORESHOTTIME_newValue) == true) {
				this._BEFORESHOTTIME = __BEFORESHOTTIME_newValue;
			} else {
				this._BEFORESHOTTIME = default(int);
			}
			
			bool __AFTERSHOTTRIGGER_newValue;
			if (bool.TryParse(__AFTERSHOTTRIGGER, out __AFTERSHOTTRIGGER_newValue) == true) {
				this._AFTERSHOTTRIGGER = __AFTERSHOTTRIGGER_newValue;
			} else {
				this._AFTERSHOTTRIGGER = default(bool);
			}
			
			this._AFTERSHOTTRIGGERNAME = __AFTERSHOTTRIGGERNAME;
			
			int __AFTERSHOTTIME_newValue;
			if (int.TryParse(__AFTERSHOTTIME, out __AFTERSHOTTIME_newValue) == true) {
				this._AFTERSHOTTIME = __AFTERSHOTTIME_newValue;
			} else {
				this._AFTERSHOTTIME = default(int);
			}
			
			this._SIDELAUNCHERLINK = __SIDELAUNCHERLINK;
			
		
		}
		
		
		/// <summary>
		/// This is the fixed column count, so valid positions for the indexer are 0 through 19.
		/// </summary>
		public int Length { get { return 20; } }
		
		/// <summary>
		/// The indexer is read-only and delegates to GetStringDataByIndex, so an out-of-range
		/// position returns an empty string instead of throwing.
		/// </summary>
		public string this[int i]
		{
			get {
				return GetStringDataByIndex(i);
			}
		}
		
		/// <summary>
		/// Maps a column position to the field's text form. Booleans come back as "True" or
		/// "False", and floats and ints are formatted with the current culture. For example, index
		/// 7 with _ISLAUNCHTOTARGET set gives "True", and index 20 or -1 gives string.Empty.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string ret = string.Empty;
			
			switch(index) {	
			// The default case is written first, but a C# switch does not match in written order.
			// It applies only when no numbered case matches, and it leaves the result empty.
			default:
				break;
			case 0:
				ret = _ATTACKRANGE.ToString();
				break;
			case 1:
				ret = _LAUNCHVEHICLE.ToString();
				break;
			case 2:
				ret = _FIREBONE.ToString();
				break;
			case 3:
				ret = _FIREEFFECT.ToString();
				break;
			case 4:
				ret = _FIREEFFECTSCALE.ToString();
				break;
			case 5:
				ret = _DELAYBEFORSHOT.ToString();
				break;
			case 6:
				ret = _DELAYAFTERSHOT.ToString();
				break;
			case 7:
				ret = _ISLAUNCHTOTARGET.ToString();
				break;
			case 8:
				ret = _FIRESOUND.ToString();
				break;
			case 9:
				ret = _CANATTACKTARGET.ToString();
				break;
			case 10:
				ret = _CANATTACKLAUNCHVEHICLE.ToString();
				break;
			case 11:
				ret = _CANATTACKSHIP.ToString();
				break;
			case 12:
				ret = _TARGETANIMATOR.ToString();
				break;
			case 13:
				ret = _BEFORESHOTTRIGGER.ToString();
				break;
			case 14:
				ret = _BEFORESHOTTRIGGERNAME.ToString();
				break;
			case 15:
				ret = _BEFORESHOTTIME.ToString();
				break;
			case 16:
				ret = _AFTERSHOTTRIGGER.ToString();
				break;
			case 17:
				ret = _AFTERSHOTTRIGGERNAME.ToString();
				break;
			case 18:
				ret = _AFTERSHOTTIME.ToString();
				break;
			case 19:
				ret = _SIDELAUNCHERLINK.ToString();
				break;
			
			}
			
			return ret;
		}

		/// <summary>
		/// Looks up a column by its name, which is the field name without the leading underscore.
		/// The name is upper-cased first, so the match ignores letter case: "fireBone" becomes
		/// "FIREBONE" and returns _FIREBONE. An unknown name returns string.Empty.
		/// </summary>
		public string GetStringData(string colID)
		{
			string ret = string.Empty;
			
			// ToUpper uses the current culture. Under cultures with special casing rules, a
			// lowercase name containing "i" may not upper-case to the ASCII labels below and will
			// fall through to the empty result.
			switch(colID.ToUpper()) {	
			
			default:
				break;
			case "ATTACKRANGE":
				ret = _ATTACKRANGE.ToString();
				break;
			case "LAUNCHVEHICLE":
				ret = _LAUNCHVEHICLE.ToString();
				break;
			case "FIREBONE":
				ret = _FIREBONE.ToString();
				break;
			case "FIREEFFECT":
				ret = _FIREEFFECT.ToString();
				break;
			case "FIREEFFECTSCALE":
				ret = _FIREEFFECTSCALE.ToString();
				break;
			case "DELAYBEFORSHOT":
				ret = _DELAYBEFORSHOT.ToString();
				break;
			case "DELAYAFTERSHOT":
				ret = _DELAYAFTERSHOT.ToString();
				break;
			case "ISLAUNCHTOTARGET":
				ret = _ISLAUNCHTOTARGET.ToString();
				break;
			case "FIRESOUND":
				ret = _FIRESOUND.ToString();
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
			case "TARGETANIMATOR":
				ret = _TARGETANIMATOR.ToString();
				break;
			case "BEFORESHOTTRIGGER":
				ret = _BEFORESHOTTRIGGER.ToString();
				break;
			case "BEFORESHOTTRIGGERNAME":
				ret = _BEFORESHOTTRIGGERNAME.ToString();
				break;
			case "BEFORESHOTTIME":
				ret = _BEFORESHOTTIME.ToString();
				break;
			case "AFTERSHOTTRIGGER":
				ret = _AFTERSHOTTRIGGER.ToString();
				break;
			case "AFTERSHOTTRIGGERNAME":
				ret = _AFTERSHOTTRIGGERNAME.ToString();
				break;
			case "AFTERSHOTTIME":
				ret = _AFTERSHOTTIME.ToString();
				break;
			case "SIDELAUNCHERLINK":
				ret = _SIDELAUNCHERLINK.ToString();
				break;
			
			}
			
			return ret;
		}
		
		/// <summary>
		/// Concatenates a "{NAME : value} " segment for every column, in index order, and leaves a
		/// trailing space after the last one. A freshly parsed row with a failed range cell starts
		/// "{ATTACKRANGE : 0} {LAUNCHVEHICLE : ...".
		/// </summary>
		public override string ToString()
		{
			string stringFormat = string.Empty;
			stringFormat += "{" + "ATTACKRANGE : " + _ATTACKRANGE.ToString() + "} ";
			stringFormat += "{" + "LAUNCHVEHICLE : " + _LAUNCHVEHICLE.ToString() + "} ";
			stringFormat += "{" + "FIREBONE : " + _FIREBONE.ToString() + "} ";
			stringFormat += "{" + "FIREEFFECT : " + _FIREEFFECT.ToString() + "} ";
			stringFormat += "{" + "FIREEFFECTSCALE : " + _FIREEFFECTSCALE.ToString() + "} ";
			stringFormat += "{" + "DELAYBEFORSHOT : " + _DELAYBEFORSHOT.ToString() + "} ";
			stringFormat += "{" + "DELAYAFTERSHOT : " + _DELAYAFTERSHOT.ToString() + "} ";
			stringFormat += "{" + "ISLAUNCHTOTARGET : " + _ISLAUNCHTOTARGET.ToString() + "} ";
			stringFormat += "{" + "FIRESOUND : " + _FIRESOUND.ToString() + "} ";
			stringFormat += "{" + "CANATTACKTARGET : " + _CANATTACKTARGET.ToString() + "} ";
			stringFormat += "{" + "CANATTACKLAUNCHVEHICLE : " + _CANATTACKLAUNCHVEHICLE.ToString() + "} ";
			stringFormat += "{" + "CANATTACKSHIP : " + _CANATTACKSHIP.ToString() + "} ";
			stringFormat += "{" + "TARGETANIMATOR : " + _TARGETANIMATOR.ToString() + "} ";
			stringFormat += "{" + "BEFORESHOTTRIGGER : " + _BEFORESHOTTRIGGER.ToString() + "} ";
			stringFormat += "{" + "BEFORESHOTTRIGGERNAME : " + _BEFORESHOTTRIGGERNAME.ToString() + "} ";
			stringFormat += "{" + "BEFORESHOTTIME : " + _BEFORESHOTTIME.ToString() + "} ";
			stringFormat += "{" + "AFTERSHOTTRIGGER : " + _AFTERSHOTTRIGGER.ToString() + "} ";
			stringFormat += "{" + "AFTERSHOTTRIGGERNAME : " + _AFTERSHOTTRIGGERNAME.ToString() + "} ";
			stringFormat += "{" + "AFTERSHOTTIME : " + _AFTERSHOTTIME.ToString() + "} ";
			stringFormat += "{" + "SIDELAUNCHERLINK : " + _SIDELAUNCHERLINK.ToString() + "} ";
			return stringFormat;
		}
	}
}
