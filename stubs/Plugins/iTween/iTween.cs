// Plain stand-in for iTween: MoveTo adds an iTween component that moves the object, frame by frame, to the
// hashed "position" (or "x"/"y"/"z" alone), local with "islocal", over the hashed "time" (default 1 s), eased
// by "easetype" (linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInExpo, easeOutExpo (default),
// easeInOutExpo), then removes itself. A new MoveTo on an object replaces the move running there.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable mArgs;
	bool mStarted = false;
	bool mIsLocal = false;
	float mTime = 1.0f;
	float mElapsed = 0.0f;
	string mEaseType = "easeoutexpo";
	Vector3 mFrom;
	Vector3 mTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashTable = new Hashtable(args.Length / 2);
		// An odd last argument is dropped here; iTween logs an error and returns null instead.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hashTable.Add(args[i], args[i + 1]);
		}
		return hashTable;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		foreach (iTween running in target.GetComponents<iTween>())
		{
			running.enabled = false;
			Destroy(running);
		}
		Hashtable cleanArgs = new Hashtable(args.Count);
		foreach (DictionaryEntry item in args)
		{
			cleanArgs[item.Key.ToString().ToLowerInvariant()] = item.Value;
		}
		target.AddComponent<iTween>().mArgs = cleanArgs;
	}

	void Update()
	{
		if (!mStarted) begin();
		mElapsed += Time.deltaTime;
		float t = mTime > 0.0f ? Mathf.Clamp01(mElapsed / mTime) : 1.0f;
		Vector3 pos = mFrom + (mTo - mFrom) * ease(mEaseType, t);
		if (mIsLocal) transform.localPosition = pos;
		else transform.position = pos;
		if (t >= 1.0f)
		{
			enabled = false;
			Destroy(this);
		}
	}

	/// <summary>
	/// Other keys, such as delay or oncomplete, are ignored here, though iTween acts on them.
	/// </summary>
	void begin()
	{
		mStarted = true;
		if (mArgs.Contains("islocal")) mIsLocal = (bool)mArgs["islocal"];
		if (mArgs.Contains("time")) mTime = Convert.ToSingle(mArgs["time"]);
		if (mArgs.Contains("easetype")) mEaseType = mArgs["easetype"].ToString().ToLowerInvariant();
		mFrom = mIsLocal ? transform.localPosition : transform.position;
		mTo = mFrom;
		if (mArgs.Contains("position")) mTo = (Vector3)mArgs["position"];
		if (mArgs.Contains("x")) mTo.x = Convert.ToSingle(mArgs["x"]);
		if (mArgs.Contains("y")) mTo.y = Convert.ToSingle(mArgs["y"]);
		if (mArgs.Contains("z")) mTo.z = Convert.ToSingle(mArgs["z"]);
	}

	static float pow(float f, float p)
	{
		return (float)Math.Pow(f, p);
	}

	static float ease(string easeType, float t)
	{
		switch (easeType)
		{
			case "linear": return t;
			case "easeinquad": return t * t;
			case "easeoutquad": return -t * (t - 2.0f);
			case "easeinoutquad": return t < 0.5f ? 2.0f * t * t : -1.0f + (4.0f - 2.0f * t) * t;
			case "easeinexpo": return t <= 0.0f ? 0.0f : pow(2.0f, 10.0f * (t - 1.0f));
			case "easeinoutexpo":
				if (t <= 0.0f || t >= 1.0f) return t;
				return t < 0.5f ? 0.5f * pow(2.0f, 10.0f * (2.0f * t - 1.0f)) : 0.5f * (2.0f - pow(2.0f, -10.0f * (2.0f * t - 1.0f)));
			default: return t >= 1.0f ? 1.0f : 1.0f - pow(2.0f, -10.0f * t);
		}
	}
}
