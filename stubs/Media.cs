// Stand-in for Unity's rendering, sound and UI, not the engine's: nothing is drawn or heard; the
// components keep their values, and sounds are logged by name.
using System.Collections.Generic;

namespace UnityEngine {

public class Texture : Object { }

public class AudioClip : Object {
	public float length;
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public void Play() => PlayOneShot(clip);
	public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip.name);
}

public class ParticleSystem : Component {
	public bool isPlaying { get; private set; }
	public void Play() => isPlaying = true;
	public void Stop() => isPlaying = false;
}

public class Animator : Behaviour {
	Dictionary<string, object> parameters = new Dictionary<string, object>();
	public void SetFloat(string name, float value) => parameters[name] = value;
	public void SetBool(string name, bool value) => parameters[name] = value;
	public float GetFloat(string name) => (float)parameters[name];
}

public class Halo : Behaviour { }
}

namespace UnityEngine.UI {

public class Text : Behaviour {
	public string text;
	public Color color = Color.black;
}

public class RawImage : Behaviour {
	public Texture texture;
}

public class Image : Behaviour {
	public Color color = new Color(1, 1, 1);
	public float fillAmount = 1;
}

public class Button : Behaviour { }
}
