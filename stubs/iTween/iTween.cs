// Stand-in for the iTween kit: each tween is an iTween component on its target that moves the value over
// game time in Update (eased for real), sends onupdate/oncomplete by name, then removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear, easeInQuad, easeInOutQuad, easeOutQuart, easeInOutCubic, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeOutBounce, easeOutBack, easeOutElastic
	}

	public enum LoopType { none, pingPong }

	enum Kind { Move, Scale, Rotate, Value, PunchScale, PunchRotation }

	Kind kind;
	Hashtable args;
	float duration, delay, elapsed;
	EaseType ease;
	LoopType loop;
	bool isLocal, running, stopped, forward = true, floatValue;
	Vector3 from, to;

	/// <summary>Key/value pairs into a table; string keys are kept in lower case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i] is string ? ((string)args[i]).ToLowerInvariant() : args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchScale); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }
	public static void PunchRotation(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), Kind.PunchRotation); }

	/// <summary>Stops every tween on the target (not its children) where it stands.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) t.Kill();
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		// Only time sets the length here, and a speed key is ignored. iTween derives the length
		// from speed when one is given.
		t.duration = Num(args, "time", 1f);
		t.delay = Num(args, "delay", 0f);
		t.isLocal = args["islocal"] is bool && (bool)args["islocal"];
		// A looptype given as a string is ignored here and gives none. iTween accepts the name as
		// a string, as this stub does for easetype.
		t.loop = args["looptype"] is LoopType ? (LoopType)args["looptype"] : LoopType.none;
		object e = args["easetype"];
		EaseType parsed;
		t.ease = e is EaseType ? (EaseType)e : e is string && Enum.TryParse((string)e, true, out parsed) ? parsed : EaseType.easeOutExpo;
		if (kind == Kind.Value)
		{
			t.floatValue = !(args["from"] is Vector3);
			t.from = ToVector(args["from"]);
			t.to = ToVector(args["to"]);
		}
	}

	static float Num(Hashtable args, string key, float fallback)
	{
		return args[key] == null ? fallback : Convert.ToSingle(args[key]);
	}

	static Vector3 ToVector(object v)
	{
		return v is Vector3 ? (Vector3)v : new Vector3(v == null ? 0f : Convert.ToSingle(v), 0f, 0f);
	}

	/// <summary>The target values for x/y/z keys or a whole Vector3 (or a Transform's) under key.</summary>
	Vector3 Target(string key, Vector3 current, Func<Transform, Vector3> ofTransform)
	{
		Vector3 v = current;
		if (args[key] is Vector3) v = (Vector3)args[key];
		else if (args[key] is Transform) v = ofTransform((Transform)args[key]);
		if (args["x"] != null) v.x = Convert.ToSingle(args["x"]);
		if (args["y"] != null) v.y = Convert.ToSingle(args["y"]);
		if (args["z"] != null) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	void Begin()
	{
		running = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.running && !other.stopped && other.kind == kind && kind != Kind.Value) other.Kill();
		Transform tr = transform;
		switch (kind)
		{
			case Kind.Move:
				from = isLocal ? tr.localPosition : tr.position;
				to = Target("position", from, t => isLocal ? t.localPosition : t.position);
				break;
			case Kind.Scale:
				from = tr.localScale;
				to = Target("scale", from, t => t.localScale);
				break;
			case Kind.Rotate:
				from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
				to = Target("rotation", from, t => isLocal ? t.localEulerAngles : t.eulerAngles);
				to = new Vector3(from.x + Turn(from.x, to.x), from.y + Turn(from.y, to.y), from.z + Turn(from.z, to.z));
				break;
			case Kind.PunchScale:
				from = tr.localScale;
				to = Target("amount", Vector3.zero, t => t.localScale);
				break;
			case Kind.PunchRotation:
				from = tr.localEulerAngles;
				to = Target("amount", Vector3.zero, t => t.localEulerAngles);
				break;
		}
		Send("onstart", null);
	}

	// Shortest signed turn in degrees from a to b.
	static float Turn(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	void Update()
	{
		if (stopped) return;
		if (!running)
		{
			// Every tween runs on game time scaled by timeScale, and an ignoretimescale key is
			// never read. iTween can run a tween on real time instead.
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
			elapsed = -delay;
		}
		else elapsed += Time.deltaTime;

		float p = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		Apply(forward ? p : 1f - p);
		if (p < 1f || stopped) return;
		if (loop == LoopType.pingPong)
		{
			forward = !forward;
			elapsed = duration > 0f ? elapsed % duration : 0f;
			return;
		}
		Send("oncomplete", null);
		Kill();
	}

	void Apply(float p)
	{
		Transform tr = transform;
		switch (kind)
		{
			case Kind.Move:
				Vector3 pos = Lerp(from, to, Ease(ease, p));
				if (isLocal) tr.localPosition = pos; else tr.position = pos;
				break;
			case Kind.Scale:
				tr.localScale = Lerp(from, to, Ease(ease, p));
				break;
			case Kind.Rotate:
				Vector3 angles = Lerp(from, to, Ease(ease, p));
				if (isLocal) tr.localEulerAngles = angles; else tr.eulerAngles = angles;
				break;
			case Kind.Value:
				Vector3 v = Lerp(from, to, Ease(ease, p));
				Send("onupdate", floatValue ? (object)v.x : v);
				return;
			case Kind.PunchScale:
				tr.localScale = from + to * Punch(p);
				break;
			case Kind.PunchRotation:
				tr.localEulerAngles = from + to * Punch(p);
				break;
		}
		Send("onupdate", null);
	}

	void Kill()
	{
		if (stopped) return;
		stopped = true;
		// A punch cut short goes back to where it started, as a finished one does.
		if (running && (kind == Kind.PunchScale || kind == Kind.PunchRotation)) Apply(0f);
		Destroy(this);
	}

	// Sends the method named under key (e.g. "onupdate") to keytarget or this object, with keyparams
	// if given, else the value.
	void Send(string key, object value)
	{
		string method = args[key] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = args[key + "target"] as GameObject;
		if (target == null) target = gameObject;
		if (args.ContainsKey(key + "params")) value = args[key + "params"];
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float t)
	{
		return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
	}

	// A damped shake: 0 at both ends.
	static float Punch(float t)
	{
		if (t <= 0f || t >= 1f) return 0f;
		return (float)(Math.Pow(2, -10 * t) * Math.Sin(t * 2 * Math.PI / 0.3));
	}

	static float Ease(EaseType e, float t)
	{
		double x = t;
		switch (e)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeInOutQuad: return (float)(x < 0.5 ? 2 * x * x : 1 - Math.Pow(-2 * x + 2, 2) / 2);
			case EaseType.easeOutQuart: return (float)(1 - Math.Pow(1 - x, 4));
			case EaseType.easeInOutCubic: return (float)(x < 0.5 ? 4 * x * x * x : 1 - Math.Pow(-2 * x + 2, 3) / 2);
			case EaseType.easeOutSine: return (float)Math.Sin(x * Math.PI / 2);
			case EaseType.easeInOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
			case EaseType.easeInExpo: return x <= 0 ? 0f : (float)Math.Pow(2, 10 * x - 10);
			case EaseType.easeOutExpo: return x >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * x));
			case EaseType.easeInOutExpo:
				if (x <= 0 || x >= 1) return t;
				return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
			case EaseType.easeInCirc: return (float)(1 - Math.Sqrt(Math.Max(0, 1 - x * x)));
			case EaseType.easeOutCirc: return (float)Math.Sqrt(Math.Max(0, 1 - (x - 1) * (x - 1)));
			case EaseType.easeOutBounce: return Bounce(t);
			case EaseType.easeOutBack: return (float)(1 + 2.70158 * Math.Pow(x - 1, 3) + 1.70158 * Math.Pow(x - 1, 2));
			case EaseType.easeOutElastic:
				if (x <= 0 || x >= 1) return t;
				return (float)(Math.Pow(2, -10 * x) * Math.Sin((10 * x - 0.75) * 2 * Math.PI / 3) + 1);
			default: return t;
		}
	}

	static float Bounce(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d) return n * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}
