// Replacement for NGUI (the UI library): sprites looked up in an atlas of blank placeholders, the sprite
// animation that cycles an atlas's frames by name prefix, the slider, the button that sends its message,
// and the UI camera that sends OnClick to what is touched.
// Only the members the scripts call, plus what the start needs to build a scene.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour {
	public class Sprite {
		public string name;
		public Rect outer;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name) {
		return spriteList.Find(s => s.name == name);
	}
}

public class UISprite : MonoBehaviour {
	public UIAtlas atlas;
	public string spriteName;
	public int depth;
}

/// <summary>
/// Shows the atlas's sprites whose names begin with namePrefix in turn, each at its own size.
/// </summary>
public class UISpriteAnimation : MonoBehaviour {
	public string namePrefix = string.Empty;
	public int framesPerSecond = 30;
	private float passed;

	void Update() {
		UISprite sprite = GetComponent<UISprite>();
		List<UIAtlas.Sprite> frames = sprite.atlas.spriteList.FindAll(s => s.name.StartsWith(namePrefix));
		if(frames.Count == 0) {
			return;
		}
		passed += Time.deltaTime;
		UIAtlas.Sprite frame = frames[(int)(passed * framesPerSecond) % frames.Count];
		sprite.spriteName = frame.name;
		transform.localScale = new Vector3(frame.outer.width, frame.outer.height, 1f);
	}
}

public class UISlider : MonoBehaviour {
	public float sliderValue;
}

/// <summary>
/// A button: when clicked, sends functionName to target.
/// </summary>
public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnClick() {
		target.SendMessage(functionName);
	}
}

/// <summary>
/// A new touch sends OnClick to the object whose collider is under it.
/// </summary>
public class UICamera : MonoBehaviour {
	void Update() {
		RaycastHit hit;
		if(Input.GetMouseButtonDown(0) && Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity)) {
			hit.transform.SendMessage("OnClick");
		}
	}
}
