// Stand-in for the iTween tween library: MoveTo, MoveBy, ScaleTo and FadeTo move, scale or fade the
// object to its target over the given "time", frame by frame (always at an even pace, whatever the
// easeType), honouring "islocal"; the object ends exactly at its target. A new MoveTo, ScaleTo or
// FadeTo replaces one of the same kind still running on that object.
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInQuart, easeOutQuart, easeInBack, easeOutElastic }

	string kind;
	bool islocal;
	float time, elapsed;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) {
			h[args[i]] = args[i + 1];
		}
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { add(target, args, "position", (Vector3)args["position"]); }

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Vector3 by = new Vector3(get(args, "x"), get(args, "y"), get(args, "z"));
		add(target, args, "by", (local(args) ? target.transform.localPosition : target.transform.position) + by);
	}

	public static void ScaleTo(GameObject target, Hashtable args) { add(target, args, "scale", (Vector3)args["scale"]); }

	public static void FadeTo(GameObject target, Hashtable args) { add(target, args, "alpha", new Vector3(get(args, "alpha"), 0, 0)); }

	static bool local(Hashtable args) { return args.ContainsKey("islocal") && (bool)args["islocal"]; }

	static float get(Hashtable args, string key) { return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : 0f; }

	static void add(GameObject target, Hashtable args, string kind, Vector3 to)
	{
		foreach (iTween old in target.GetComponents<iTween>().Where(t => t.kind == kind && kind != "by").ToList()) {
			Destroy(old);
		}
		iTween tw = target.AddComponent<iTween>();
		tw.kind = kind;
		tw.islocal = local(args);
		tw.time = get(args, "time");
		tw.to = to;
		tw.from = tw.value();
	}

	Vector3 value()
	{
		switch (kind) {
		case "scale":
			return transform.localScale;
		case "alpha":
			return new Vector3(GetComponent<SpriteRenderer>().color.a, 0, 0);
		default:
			return islocal ? transform.localPosition : transform.position;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = (time <= 0f || elapsed >= time) ? 1f : elapsed / time;
		Vector3 v = from + (to - from) * t;
		if (t >= 1f) {
			v = to;
		}
		switch (kind) {
		case "scale":
			transform.localScale = v;
			break;
		case "alpha":
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, v.x);
			break;
		default:
			if (islocal) {
				transform.localPosition = v;
			}
			else {
				transform.position = v;
			}
			break;
		}
		if (t >= 1f) {
			Destroy(this);
		}
	}
}
