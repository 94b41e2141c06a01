/*
 * Holds one row of normal-attack settings read from a spreadsheet-style CSV. The row is built from
 * 19 raw strings and read back out as strings. The constructor turns each text cell into a float,
 * bool or string field, and any parse that fails falls back to 0 or false. Values can then be read
 * by column position through the indexer or GetStringDataByIndex, by column name through
 * GetStringData, or all at once through ToString. The positions 0 to 18, the name cases and the
 * constructor's parameters all follow the same field order, so adding or moving a column means
 * changing all of them together, along with Length.
 */
namespace GoogleFu {
//! normalAttack field count 19
[System.Serializable]
public class NormalAttackRow
{
	/// Normal attack 사거리
	public float _ATTACKRANGE;
	/// 총알 나가는 위치 본 이름
	public string _FIREBONE;
	/// 기본 공격 데미지
	public float _DAMAGE;
	/// 발사 이펙트
	public string _FIREEFFECT;
	/// 발사 이펙트 크기
	public float _FIREEFFECTSCALE;
	/// 타격 이펙트
	public string _HITEFFECT;
	/// 타격 이펙트 크기
	public float _HITEFFECTSCALE;
	/// 타격 이펙트 회전을 사거리로 계산할 것인
	public bool _HITEFFECTROATETODIRECTION;
	/// 발사 이전 딜레이 시간(쏘기전까지 대기 애니메이션)
	public float _DELAYBEFORSHOT;
	/// 발사 이후 딜레이 시간(쏘고 나서 대기 애니메이션)
	public float _DELAYAFTERSHOT;
	/// 총쏘는 소리 이름
	public string _FIRESOUND;
	/// 총 맞는 소리 이
	public string _HITSOUND;
	/// 총 대상(B, S, ALL)
	public string _CANATTACKTARGET;
	/// 운송체를 타격(bon, scr만의 경우 해당 없음
	public bool _CANATTACKLAUNCHVEHICLE;
	/// Ship을 타격
	public bool _CANATTACKSHIP;
	/// 타격률에 추가되는 수치
	public float _HITRATEPLUS;
	/// 경직 시간.
	public float _STUNTIME;
	/// 경직 이펙트.
	public string _STUNEFFECT;
	/// 공격이 유닛을 관통할수있는 개체수.
	public float _PIERCING;
	
	private static System.Collections.Generic.Dictionary<string, int> _indexMap;
	

	//! Google Fu Constructor ( use to google format csv string )
	public NormalAttackRow(string __ATTACKRANGE, string __FIREBONE, string __DAMAGE, string __FIREEFFECT, string __FIREEFFECTSCALE, string __HITEFFECT, string __HITEFFECTSCALE, string __HITEFFECTROATETODIRECTION, string __DELAYBEFORSHOT, string __DELAYAFTERSHOT, string __FIRESOUND, string __HITSOUND, string __CANATTACKTARGET, string __CANATTACKLAUNCHVEHICLE, string __CANATTACKSHIP, string __HITRATEPLUS, string __STUNTIME, string __STUNEFFECT, string __PIERCING) 
	{
		// Each numeric cell follows the same pattern: float.TryParse under the current culture
		// keeps the parsed value on success and stores 0 otherwise, so an empty, null or malformed
		// cell never throws. For example "1.5" gives 1.5 where the decimal separator is a dot,
		// while "abc" gives 0, so a blank cell cannot be told apart from a real zero.
		float tempATTACKRANGE;
		if ( float.TryParse ( __ATTACKRANGE, out tempATTACKRANGE ) ) {
			_ATTACKRANGE = tempATTACKRANGE;
		}
		else {
			_ATTACKRANGE = 0;
		 }
		// Text cells such as bone, effect and sound names are stored exactly as given, with no
		// trimming, and may be null or empty.
		_FIREBONE = __FIREBONE;
		float tempDAMAGE;
		if ( float.TryParse ( __DAMAGE, out tempDAMAGE ) ) {
			_DAMAGE = tempDAMAGE;
		}
		else {
			_DAMAGE = 0;
		 }
		_FIREEFFECT = __FIREEFFECT;
		float tempFIREEFFECTSCALE;
		if ( float.TryParse ( __FIREEFFECTSCALE, out tempFIREEFFECTSCALE ) ) {
			_FIREEFFECTSCALE = tempFIREEFFECTSCALE;
		}
		else {
			_FIREEFFECTSCALE = 0;
		 }
		_HITEFFECT = __HITEFFECT;
		float tempHITEFFECTSCALE;
		if ( float.TryParse ( __HITEFFECTSCALE, out tempHITEFFECTSCALE ) ) {
			_HITEFFECTSCALE = tempHITEFFECTSCALE;
		}
		else {
			_HITEFFECTSCALE = 0;
		 }
		// bool.TryParse accepts only "True" or "False" in any letter case, with surrounding
		// whitespace allowed. So "TRUE" yields true, but "1", "yes" or an empty cell all yield
		// false.
		bool tempHITEFFECTROATETODIRECTION;
		if ( bool.TryParse ( __HITEFFECTROATETODIRECTION, out tempHITEFFECTROATETODIRECTION ) ) {
			_HITEFFECTROATETODIRECTION = tempHITEFFECTROATETODIRECTION;
		}
		else {
			_HITEFFECTROATETODIRECTION = false;
		 }
		float tempDELAYBEFORSHOT;
		if ( float.TryParse ( __DELAYBEFORSHOT, out tempDELAYBEFORSHOT ) ) {
			_DELAYBEFORSHOT = tempDELAYBEFORSHOT;
		}
		else {
			_DELAYBEFORSHOT = 0;
		 }
		float tempDELAYAFTERSHOT;
		if ( float.TryParse ( __DELAYAFTERSHOT, out tempDELAYAFTERSHOT ) ) {
			_DELAYAFTERSHOT = tempDELAYAFTERSHOT;
		}
		else {
			_DELAYAFTERSHOT = 0;
		 }
		_FIRESOUND = __FIRESOUND;
		_HITSOUND = __HITSOUND;
		// The target column is kept as raw text, and nothing here checks it against any set of
		// allowed values.
		_CANATTACKTARGET = __CANATTACKTARGET;
		bool tempCANATTACKLAUNCHVEHICLE;
		if ( bool.TryParse ( __CANATTACKLAUNCHVEHICLE, out tempCANATTACKLAUNCHVEHICLE ) ) {
			_CANATTACKLAUNCHVEHICLE = tempCANATTACKLAUNCHVEHICLE;
		}
		else {
			_CANATTACKLAUNCHVEHICLE = false;
		 }
		bool tempCANATTACKSHIP;
		if ( bool.TryParse ( __CANATTACKSHIP, out tempCANATTACKSHIP ) ) {
			_CANATTACKSHIP = tempCANATTACKSHIP;
		}
		else {
			_CANATTACKSHIP = false;
		 }
		float tempHITRATEPLUS;
		if ( float.TryParse ( __HITRATEPLUS, out tempHITRATEPLUS ) ) {
			_HITRATEPLUS = tempHITRATEPLUS;
		}
		else {
			_HITRATEPLUS = 0;
		 }
		float tempSTUNTIME;
		if ( float.TryParse ( __STUNTIME, out tempSTUNTIME ) ) {
			_STUNTIME = tempSTUNTIME;
		}
		else {
			_STUNTIME = 0;
		 }
		_STUNEFFECT = __STUNEFFECT;
		// Piercing is parsed as a float, so a fractional value like "2.5" is kept as written
		// rather than rounded to a whole count.
		float tempPIERCING;
		if ( float.TryParse ( __PIERCING, out tempPIERCING ) ) {
			_PIERCING = tempPIERCING;
		}
		else {
			_PIERCING = 0;
		 }
	}
	/// <summary>
	/// Fixed column count that matches the 19 fields and the valid index range 0 to 18 of
	/// GetStringDataByIndex.
	/// </summary>
	public int Length { get { return 19; } }

	/// <summary>
	/// Read-only, so callers can walk the columns with a loop from 0 to Length - 1.
	/// </summary>
	public string this [int i]
	{
		get {  return GetStringDataByIndex ( i ); }
	}
	
	/// <summary>
	/// Maps a column position to its field's text form, following the constructor's parameter
	/// order. Numbers and bools are formatted with ToString under the current culture, so index 2
	/// with _DAMAGE at 12.5 returns "12.5", and index 7 returns "True" or "False". String fields
	/// must be non-null here, since ToString is called on them.
	/// </summary>
	public string GetStringDataByIndex ( int index ) {
		string value = string.Empty;
		switch ( index ) {
			case 0:
				value = _ATTACKRANGE.ToString();
				break;
			case 1:
				value = _FIREBONE.ToString();
				break;
			case 2:
				value = _DAMAGE.ToString();
				break;
			case 3:
				value = _FIREEFFECT.ToString();
				break;
			case 4:
				value = _FIREEFFECTSCALE.ToString();
				break;
			case 5:
				value = _HITEFFECT.ToString();
				break;
			case 6:
				value = _HITEFFECTSCALE.ToString();
				break;
			case 7:
				value = _HITEFFECTROATETODIRECTION.ToString();
				break;
			case 8:
				value = _DELAYBEFORSHOT.ToString();
				break;
			case 9:
				value = _DELAYAFTERSHOT.ToString();
				break;
			case 10:
				value = _FIRESOUND.ToString();
				break;
			case 11:
				value = _HITSOUND.ToString();
				break;
			case 12:
				value = _CANATTACKTARGET.ToString();
				break;
			case 13:
				value = _CANATTACKLAUNCHVEHICLE.ToString();
				break;
			case 14:
				value = _CANATTACKSHIP.ToString();
				break;
			case 15:
				value = _HITRATEPLUS.ToString();
				break;
			case 16:
				value = _STUNTIME.ToString();
				break;
			case 17:
				value = _STUNEFFECT.ToString();
				break;
			case 18:
				value = _PIERCING.ToString();
				break;
		}
		// An index outside 0 to 18, including a negative one, matches no case and returns the
		// empty string instead of throwing.
		return value;
	}

	/// <summary>
	/// Looks up a field by its column name without the leading underscore. The name is upper-cased
	/// first, so "damage" and "Damage" both reach the DAMAGE case. colID must not be null. A name
	/// that matches no case returns the empty string, just as an unknown index does.
	/// </summary>
	public string GetStringData ( string colID ) {
		string value = string.Empty;
		switch ( colID.ToUpper() ) {
			case "ATTACKRANGE":
				value = _ATTACKRANGE.ToString();
				break;
			case "FIREBONE":
				value = _FIREBONE.ToString();
				break;
			case "DAMAGE":
				value = _DAMAGE.ToString();
				break;
			case "FIREEFFECT":
				value = _FIREEFFECT.ToString();
				break;
			case "FIREEFFECTSCALE":
				value = _FIREEFFECTSCALE.ToString();
				break;
			case "HITEFFECT":
				value = _HITEFFECT.ToString();
				break;
			case "HITEFFECTSCALE":
				value = _HITEFFECTSCALE.ToString();
				break;
			case "HITEFFECTROATETODIRECTION":
				value = _HITEFFECTROATETODIRECTION.ToString();
				break;
			case "DELAYBEFORSHOT":
				value = _DELAYBEFORSHOT.ToString();
				break;
			case "DELAYAFTERSHOT":
				value = _DELAYAFTERSHOT.ToString();
				break;
			case "FIRESOUND":
				value = _FIRESOUND.ToString();
				break;
			case "HITSOUND":
				value = _HITSOUND.ToString();
				break;
			case "CANATTACKTARGET":
				value = _CANATTACKTARGET.ToString();
				break;
			case "CANATTACKLAUNCHVEHICLE":
				value = _CANATTACKLAUNCHVEHICLE.ToString();
				break;
			case "CANATTACKSHIP":
				value = _CANATTACKSHIP.ToString();
				break;
			case "HITRATEPLUS":
				value = _HITRATEPLUS.ToString();
				break;
			case "STUNTIME":
				value = _STUNTIME.ToString();
				break;
			case "STUNEFFECT":
				value = _STUNEFFECT.ToString();
				break;
			case "PIERCING":
				value = _PIERCING.ToString();
				break;
		}
		return value;
	}
	
	//! convert this class data to string
	public override string ToString() {
		// Builds one line that lists every field as "{NAME : value} " in column order, for example
		// "{DAMAGE : 12.5} ". Every entry, the last one included, ends with a space, and null
		// string fields must be avoided here as in the getters.
		string text = string.Empty;
		text	+=	"{ATTACKRANGE : "	+	_ATTACKRANGE.ToString()	+	"} ";
		text	+=	"{FIREBONE : "	+	_FIREBONE.ToString()	+	"} ";
		text	+=	"{DAMAGE : "	+	_DAMAGE.ToString()	+	"} ";
		text	+=	"{FIREEFFECT : "	+	_FIREEFFECT.ToString()	+	"} ";
		text	+=	"{FIREEFFECTSCALE : "	+	_FIREEFFECTSCALE.ToString()	+	"} ";
		text	+=	"{HITEFFECT : "	+	_HITEFFECT.ToString()	+	"} ";
		text	+=	"{HITEFFECTSCALE : "	+	_HITEFFECTSCALE.ToString()	+	"} ";
		text	+=	"{HITEFFECTROATETODIRECTION : "	+	_HITEFFECTROATETODIRECTION.ToString()	+	"} ";
		text	+=	"{DELAYBEFORSHOT : "	+	_DELAYBEFORSHOT.ToString()	+	"} ";
		text	+=	"{DELAYAFTERSHOT : "	+	_DELAYAFTERSHOT.ToString()	+	"} ";
		text	+=	"{FIRESOUND : "	+	_FIRESOUND.ToString()	+	"} ";
		text	+=	"{HITSOUND : "	+	_HITSOUND.ToString()	+	"} ";
		text	+=	"{CANATTACKTARGET : "	+	_CANATTACKTARGET.ToString()	+	"} ";
		text	+=	"{CANATTACKLAUNCHVEHICLE : "	+	_CANATTACKLAUNCHVEHICLE.ToString()	+	"} ";
		text	+=	"{CANATTACKSHIP : "	+	_CANATTACKSHIP.ToString()	+	"} ";
		text	+=	"{HITRATEPLUS : "	+	_HITRATEPLUS.ToString()	+	"} ";
		text	+=	"{STUNTIME : "	+	_STUNTIME.ToString()	+	"} ";
		text	+=	"{STUNEFFECT : "	+	_STUNEFFECT.ToString()	+	"} ";
		text	+=	"{PIERCING : "	+	_PIERCING.ToString()	+	"} ";
		return text;
	}
} //! end of Row class definition
}
