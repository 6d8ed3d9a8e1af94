// Stand-in for the iTween tweening plug-in: MoveTo with a linear ease; the component is present while it moves.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	public float time = 1f;
	float elapsed;
	bool done;
	Vector3 from, to;
	string oncomplete;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// "x", "y", "z" (missing axes stay), "time" or "speed" (units per second), "oncomplete" (message sent to the object).
	// A move started while one runs on the object replaces it.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween t = target.GetComponent<iTween>();
		if (!t || t.done) t = target.AddComponent<iTween>();
		Vector3 p = target.transform.position;
		t.from = p;
		t.to = new Vector3(Arg(args, "x", p.x), Arg(args, "y", p.y), Arg(args, "z", p.z));
		t.elapsed = 0;
		t.oncomplete = args["oncomplete"] as string;
		if (args.Contains("time")) t.time = Arg(args, "time", 1f);
		else if (args.Contains("speed")) t.time = Vector3.Distance(t.from, t.to) / Arg(args, "speed", 1f);
	}

	static float Arg(Hashtable args, string key, float otherwise)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		float k = time > 0 ? Mathf.Min(1f, elapsed / time) : 1f;
		transform.position = k < 1f ? Vector3.Lerp(from, to, k) : to;
		if (k < 1f) return;
		done = true;
		Destroy(this);
		if (oncomplete != null) gameObject.SendMessage(oncomplete);
	}
}
