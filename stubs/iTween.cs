// Replacement for iTween (the tween library): a tween is a component on the tweened object that moves,
// rotates, scales or counts over Time.deltaTime, then sends its oncomplete. Only the members the scripts call.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType {
		linear,
		easeOutQuad,
		easeOutQuint
	}

	public enum LoopType {
		loop
	}

	private Hashtable args;
	private string kind;
	private Vector3 from;
	private Vector3 to;
	private float time;
	private float passed;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Transform t = target.transform;
		start(target, "move", args, true.Equals(args["islocal"]) ? t.localPosition : t.position, (Vector3)args["position"]);
	}

	/// <summary>
	/// Only the z angle is tweened, read from the rotation as if it turned about z alone; iTween's
	/// RotateTo also turns x and y when they are given.
	/// </summary>
	public static void RotateTo(GameObject target, Hashtable args) {
		Quaternion rotation = target.transform.rotation;
		float z = (float)(Math.Atan2(rotation.z, rotation.w) * 360 / Math.PI);
		start(target, "rotate", args, new Vector3(0f, 0f, z), new Vector3(0f, 0f, Convert.ToSingle(args["z"])));
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) {
		start(target, "scale", Hash("time", time), target.transform.localScale, scale);
	}

	public static void ScaleFrom(GameObject target, Vector3 scale, float time) {
		Vector3 original = target.transform.localScale;
		target.transform.localScale = scale;
		ScaleTo(target, original, time);
	}

	public static void ValueTo(GameObject target, Hashtable args) {
		start(target, "value", args, new Vector3(Convert.ToSingle(args["from"]), 0f, 0f), new Vector3(Convert.ToSingle(args["to"]), 0f, 0f));
	}

	public static void Stop(GameObject target) {
		foreach(iTween tween in target.components.OfType<iTween>().ToArray()) {
			Engine.Remove(tween);
		}
	}

	private static void start(GameObject target, string kind, Hashtable args, Vector3 from, Vector3 to) {
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.from = from;
		tween.to = to;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
	}

	void Update() {
		passed += Time.deltaTime;
		float t = time <= 0f ? 1f : Math.Min(passed / time, 1f);
		float eased = t;
		if(EaseType.easeOutQuad.Equals(args["easetype"])) {
			eased = 1f - (1f - t) * (1f - t);
		} else if(EaseType.easeOutQuint.Equals(args["easetype"])) {
			eased = 1f - (float)Math.Pow(1f - t, 5);
		}
		Vector3 value = from + (to - from) * eased;
		switch(kind) {
		case "move":
			if(true.Equals(args["islocal"])) {
				transform.localPosition = value;
			} else {
				transform.position = value;
			}
			break;
		case "rotate":
			transform.rotation = Quaternion.Euler(value);
			break;
		case "scale":
			transform.localScale = value;
			break;
		case "value":
			if(args.ContainsKey("onupdate")) {
				SendMessage((string)args["onupdate"], value.x);
			}
			break;
		}
		if(t < 1f) {
			return;
		}
		if(args.ContainsKey("looptype")) {
			passed = 0f;
			return;
		}
		Engine.Remove(this);
		if(args.ContainsKey("oncomplete")) {
			GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"]);
		}
	}
}
