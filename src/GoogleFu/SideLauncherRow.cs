/*
 * Holds one side-launcher row: the vehicle, bone and effect names are kept as given, while the
 * angle, effect scale and pre-shot delay are parsed as floats with the current culture and become
 * 0 when a cell does not parse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GoogleFu
{
	[System.Serializable]
	public class SideLauncherRow
	{
		public string _LAUNCHVEHICLE;
		public string _FIREBONE;
		public string _FIREEFFECT;
		public float _ANGLE;
		public float _FIREEFFECTSCALE;
		public float _DELAYBEFORSHOT;
		public SideLauncherRow(string __LAUNCHVEHICLE, string __FIREBONE, string __FIREEFFECT, string __ANGLE, string __FIREEFFECTSCALE, string __DELAYBEFORSHOT){
			_LAUNCHVEHICLE = __LAUNCHVEHICLE;
			_FIREBONE = __FIREBONE;
			_FIREEFFECT = __FIREEFFECT;
			// For example "45" gives 45 but an empty cell or "abc" gives 0, so a missing angle
			// reads the same as a real 0.
			float tmp_ANGLE;
			if(float.TryParse(__ANGLE, out tmp_ANGLE))
				_ANGLE = tmp_ANGLE;
			else
				_ANGLE = 0.0f;

			float tmp_FIREEFFECTSCALE;
			if(float.TryParse(__FIREEFFECTSCALE, out tmp_FIREEFFECTSCALE))
				_FIREEFFECTSCALE = tmp_FIREEFFECTSCALE;
			else
				_FIREEFFECTSCALE = 0.0f;

			float tmp_DELAYBEFORSHOT;
			if(float.TryParse(__DELAYBEFORSHOT, out tmp_DELAYBEFORSHOT))
				_DELAYBEFORSHOT = tmp_DELAYBEFORSHOT;
			else
				_DELAYBEFORSHOT = 0.0f;

		}
	}
}
