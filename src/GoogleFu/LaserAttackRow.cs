/*
 * Holds one row of laser-attack settings as typed fields, built from the raw cell strings of a
 * sheet row in parameter order. Number cells go through float.TryParse with the current culture
 * and flag cells through bool.TryParse, and a cell that fails to parse becomes 0 or false instead
 * of throwing. Text cells such as the bone, effect and sound names are kept exactly as given, and
 * the single vector cell is split into three numbers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GoogleFu
{
	[System.Serializable]
	public class LaserAttackRow
	{
		public float _ATTACKRANGE;
		public string _FIREBONE;
		public float _DAMAGE;
		public string _FIREEFFECT;
		public float _FIREEFFECTSCALE;
		public Vector3 _FIRECOREEFFECTSCALE;
		public string _HITEFFECT;
		public float _HITEFFECTSCALE;
		public bool _HITEFFECTROATETODIRECTION;
		public string _HITSOUND;
		public float _DELAYDAMAGETIME;
		public float _RECHARGETIME;
		public float _KEEPUPTIME;
		public float _CURRENTKEEPUPTIME;
		public bool _ISONLYSHOTFOWARD;
		public bool _DONOTUSEAUTOTARGET;
		public bool _ISTARGETTRACE;
		public float _SPLASHRANGE;
		/// <summary>
		/// Each parameter fills the field of the same name; for example an empty or "abc" range
		/// cell leaves _ATTACKRANGE at 0, while "2.5" gives 2.5 where the culture uses a decimal
		/// point.
		/// </summary>
		public LaserAttackRow(string __ATTACKRANGE, string __FIREBONE, string __DAMAGE, string __FIREEFFECT, string __FIREEFFECTSCALE, string __FIRECOREEFFECTSCALE, string __HITEFFECT, string __HITEFFECTSCALE, string __HITEFFECTROATETODIRECTION, string __HITSOUND, string __DELAYDAMAGETIME, string __RECHARGETIME, string __KEEPUPTIME, string __CURRENTKEEPUPTIME, string __ISONLYSHOTFOWARD, string __DONOTUSEAUTOTARGET, string __ISTARGETTRACE, string __SPLASHRANGE){
			float tmp_ATTACKRANGE;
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

			_FIREEFFECT = __FIREEFFECT;
			float tmp_FIREEFFECTSCALE;
			if(float.TryParse(__FIREEFFECTSCALE, out tmp_FIREEFFECTSCALE))
				_FIREEFFECTSCALE = tmp_FIREEFFECTSCALE;
			else
				_FIREEFFECTSCALE = 0.0f;

			// Commas and spaces both separate and empty pieces are dropped, so "1, 2, 3" and "1 2
			// 3" each give (1, 2, 3); any count other than exactly three, such as "1,5, 2, 3"
			// which yields four pieces, makes the whole vector zero. The cell must not be null,
			// because Split is called on it directly.
			string[] tmp_FIRECOREEFFECTSCALE = __FIRECOREEFFECTSCALE.Split (", ".ToCharArray (), StringSplitOptions.RemoveEmptyEntries);
			if(tmp_FIRECOREEFFECTSCALE.Length != 3)
			{
				_FIRECOREEFFECTSCALE.x = 0.0f;
				_FIRECOREEFFECTSCALE.y = 0.0f;
				_FIRECOREEFFECTSCALE.z = 0.0f;
			}
			else
			{
				float[]	xyz = new float[tmp_FIRECOREEFFECTSCALE.Length];
				for(int i = 0; i < tmp_FIRECOREEFFECTSCALE.Length; ++i)
				{
					float tmp;
					// A piece that fails to parse keeps the array's default 0 while the others
					// stay, so "1, x, 3" gives (1, 0, 3).
					if (float.TryParse(tmp_FIRECOREEFFECTSCALE[i], out tmp))
					{
						xyz[i] = tmp;
					}
				}
				_FIRECOREEFFECTSCALE.x = xyz[0];
				_FIRECOREEFFECTSCALE.y = xyz[1];
				_FIRECOREEFFECTSCALE.z = xyz[2];
			}

			_HITEFFECT = __HITEFFECT;
			float tmp_HITEFFECTSCALE;
			if(float.TryParse(__HITEFFECTSCALE, out tmp_HITEFFECTSCALE))
				_HITEFFECTSCALE = tmp_HITEFFECTSCALE;
			else
				_HITEFFECTSCALE = 0.0f;

			// bool.TryParse accepts "true" or "false" in any letter case, so a cell such as "1" or
			// "yes" leaves the flag false.
			bool tmp_HITEFFECTROATETODIRECTION;
			if(bool.TryParse(__HITEFFECTROATETODIRECTION, out tmp_HITEFFECTROATETODIRECTION))
				_HITEFFECTROATETODIRECTION = tmp_HITEFFECTROATETODIRECTION;
			else
				_HITEFFECTROATETODIRECTION = false;

			_HITSOUND = __HITSOUND;
			float tmp_DELAYDAMAGETIME;
			if(float.TryParse(__DELAYDAMAGETIME, out tmp_DELAYDAMAGETIME))
				_DELAYDAMAGETIME = tmp_DELAYDAMAGETIME;
			else
				_DELAYDAMAGETIME = 0.0f;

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

			float tmp_CURRENTKEEPUPTIME;
			if(float.TryParse(__CURRENTKEEPUPTIME, out tmp_CURRENTKEEPUPTIME))
				_CURRENTKEEPUPTIME = tmp_CURRENTKEEPUPTIME;
			else
				_CURRENTKEEPUPTIME = 0.0f;

			bool tmp_ISONLYSHOTFOWARD;
			if(bool.TryParse(__ISONLYSHOTFOWARD, out tmp_ISONLYSHOTFOWARD))
				_ISONLYSHOTFOWARD = tmp_ISONLYSHOTFOWARD;
			else
				_ISONLYSHOTFOWARD = false;

			bool tmp_DONOTUSEAUTOTARGET;
			if(bool.TryParse(__DONOTUSEAUTOTARGET, out tmp_DONOTUSEAUTOTARGET))
				_DONOTUSEAUTOTARGET = tmp_DONOTUSEAUTOTARGET;
			else
				_DONOTUSEAUTOTARGET = false;

			bool tmp_ISTARGETTRACE;
			if(bool.TryParse(__ISTARGETTRACE, out tmp_ISTARGETTRACE))
				_ISTARGETTRACE = tmp_ISTARGETTRACE;
			else
				_ISTARGETTRACE = false;

			float tmp_SPLASHRANGE;
			if(float.TryParse(__SPLASHRANGE, out tmp_SPLASHRANGE))
				_SPLASHRANGE = tmp_SPLASHRANGE;
			else
				_SPLASHRANGE = 0.0f;

		}
	}
}
