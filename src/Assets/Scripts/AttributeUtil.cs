/*
 * Static helpers shared by the attack and search code. They load player or enemy prefabs and UI
 * textures from Resources on first use, measure a 0–360 degree angle between two points, make a
 * weighted random pick and compute a squared planar distance. The load helpers only fill a
 * reference that is still null, so a caller can keep the result in its own field and call them on
 * every use.
 */
using UnityEngine;

public class AttributeUtil
{
	public enum RES_LIST
	{
		ATTACK,
		DESTROY,
		HIT,
		HIT_PARTICLE
	};

	public enum UI_LIST
	{
		HP,
		HP_EMPTY,
	};

	public AttributeUtil()
	{
	}
	
	/// <summary>
	/// Loads only when target is null. A name containing "Player01" picks the Player01 folder and
	/// any other name picks Enemy01. The asset must exist: a missing one gives null, and the
	/// .transform access then throws.
	/// </summary>
	public static void getPrefab(string objectName, ref Transform target, RES_LIST res)
	{
		if (target == null)
		{
			if (objectName.Contains("Player01"))
			{
				target = (Resources.Load("Prefabs/Player01/Player_" + getResName(res)) as GameObject).transform;
			}
			else
			{
				target = (Resources.Load("Prefabs/Enemy01/Enemy_" + getResName(res)) as GameObject).transform;
			}
		}
	}
	
	public static void getUITexture(string objectName, ref Texture2D texture, UI_LIST ui)
	{
		if (texture == null)
		{
			if (objectName.Contains("Player01"))
			{
				texture = Resources.Load("UI/Player" + getUIName(ui)) as Texture2D;
			}
			else
			{
				texture = Resources.Load("UI/Enemy" + getUIName(ui)) as Texture2D;
			}
		}
	}
	
	/// <summary>
	/// Maps each enum value to the suffix appended to the prefab path; an unmapped value yields an
	/// empty suffix.
	/// </summary>
	private static string getResName(RES_LIST res)
	{
		switch(res)
		{
		case RES_LIST.ATTACK:
			return "Attack";
		case RES_LIST.HIT:
			return "Hit";
		case RES_LIST.DESTROY:
			return "Destory";
		case RES_LIST.HIT_PARTICLE:
			return "Hit_Particle";
		default:
			return string.Empty;
		}
	}
	
	private static string getUIName(UI_LIST ui)
	{
		switch(ui)
		{
		case UI_LIST.HP:
			return "HPBar";
		case UI_LIST.HP_EMPTY:
			return "HPBarEmpty";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Returns degrees counterclockwise from +x in the XY plane, ignoring z. Atan2 gives -180..180,
	/// so negatives are shifted into 0..360; for example a=(0,0), b=(0,-1) gives -90, then 270.
	/// </summary>
	public static float getAngle(Vector3 a, Vector3 b)
	{
		// align x-axes 
		float deltaX = b.x - a.x;
		float deltaY = b.y - a.y;

		// convert to degrees 
		float angle = Mathf.Atan2(deltaY, deltaX)  * 57.29578f;

		if( angle < 0){
			angle += 360;
		}
		return angle;
	}
	
	/// <summary>
	/// Picks index i with probability weights[i]/total by walking down a running remainder. With
	/// {1,3}, a draw of 2.5 fails 2.5&lt;1, drops to 1.5, and 1.5&lt;3 returns 1. An empty or
	/// all-zero array returns -1.
	/// </summary>
	public static int getRandomWeightedIndex(float[] weights)
	{
		float totalWeight = 0.0f;
		for (int i = 0; i < weights.Length; i++)
		{
			totalWeight += weights[i];
		}

		float result = Random.Range(0.0f, totalWeight);

		for (int i = 0; i < weights.Length; i++)
		{
			if (result < weights[i])
			{
				return i;
			}
			result -= weights[i];
		}

		return -1;
	}

	/// <summary>
	/// Squared distance over x and y only; z never counts.
	/// </summary>
	public static float XZSqrMagnitude(Vector3 a, Vector3 b)
	{
		float diffx = b.x - a.x;
		float diffy = b.y - a.y;
		
		return diffx * diffx + diffy * diffy;
	}
}
