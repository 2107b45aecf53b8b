// Stand-in for the iTween library: MoveTo, ScaleTo and RotateTo by hash, plain (every ease type runs linearly).
// The tween is a component on its target that runs in the target's Update; when it ends it sends "oncomplete" by
// name to "oncompletetarget" (the target itself when that is not given).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutBack, easeInOutCubic, easeInBack, easeOutBounce, easeInQuart, easeOutQuart, easeInBounce, easeInCirc, easeInCubic }

	enum Kind { Move, Scale, Rotate }

	Kind kind;
	Hashtable args;
	Vector3 start, end;
	bool local;
	float time = 1f, delay, elapsed;
	bool begun;

	public static Hashtable Hash(params object[] nameValues)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < nameValues.Length; i += 2) table[nameValues[i]] = nameValues[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		foreach (var running in target.GetComponentsInChildren<iTween>(true))
			if (running.gameObject == target && running.kind == kind) { running.enabled = false; Destroy(running); }
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.local = kind == Kind.Scale || args["islocal"] is bool b && b;
		if (args["time"] != null) tween.time = Convert.ToSingle(args["time"]);
		if (args["delay"] != null) tween.delay = Convert.ToSingle(args["delay"]);
	}

	Vector3 Current
	{
		get
		{
			Transform t = transform;
			switch (kind)
			{
				case Kind.Move: return local ? t.localPosition : t.position;
				case Kind.Scale: return t.localScale;
				default: return local ? t.localEulerAngles : t.eulerAngles;
			}
		}
		set
		{
			Transform t = transform;
			switch (kind)
			{
				case Kind.Move: if (local) t.localPosition = value; else t.position = value; break;
				case Kind.Scale: t.localScale = value; break;
				default: if (local) t.localEulerAngles = value; else t.eulerAngles = value; break;
			}
		}
	}

	void Begin()
	{
		begun = true;
		start = Current;
		end = args["scale"] is Vector3 scale ? scale : start;
		if (args["x"] != null) end.x = Convert.ToSingle(args["x"]);
		if (args["y"] != null) end.y = Convert.ToSingle(args["y"]);
		if (args["z"] != null) end.z = Convert.ToSingle(args["z"]);
		if (kind == Kind.Rotate)
			for (int i = 0; i < 3; i++)
			{
				float from = i == 0 ? start.x : i == 1 ? start.y : start.z, to = i == 0 ? end.x : i == 1 ? end.y : end.z;
				float shortest = ((to - from) % 360f + 540f) % 360f - 180f;
				if (i == 0) end.x = from + shortest; else if (i == 1) end.y = from + shortest; else end.z = from + shortest;
			}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) Begin();
		float t = time <= 0 ? 1f : Mathf.Clamp01((elapsed - delay) / time);
		Current = Vector3.Lerp(start, end, t);
		if (t < 1f) return;
		Destroy(this);
		if (args["oncomplete"] is string method)
		{
			GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
			if (receiver != null) receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}
}
