using System;
using System.Reflection;
using SelbeRio.Interface;
using SelbeRio.Visual;
using UnityEngine;

/// <summary>
/// The scenes, one method a game, built in code as the engine would load them: the objects with
/// their inspector values, prefabs kept under the inactive "Prefabs" object, no art. Each method
/// returns the game's main script. This part holds the pieces the scenes share.
/// </summary>
public static partial class Scenes
{
	public static readonly string[] Games =
	{
		"birds", "butterfly", "candy", "clouds", "count30", "countclouds", "cuttingtrees", "fishing", "gather",
		"globe", "cave", "mathequation", "mathtrees", "sphere", "winds", "worm", "visual"
	};

	/// <summary>
	/// Builds the game's scene by the method of the same name, whatever its case.
	/// </summary>
	public static Component Build(string game) =>
		(Component)typeof(Scenes).GetMethod(game, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase).Invoke(null, null);

	static GameObject prefabs;

	/// <summary>
	/// The inactive parent of the scene's prefabs: they never run, and their copies do.
	/// </summary>
	static Transform Prefabs
	{
		get
		{
			if (prefabs == null)
			{
				prefabs = new GameObject("Prefabs");
				prefabs.SetActive(false);
			}
			return prefabs.transform;
		}
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Obj<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component =>
		Obj(name, parent, x, y).AddComponent<T>();

	/// <summary>
	/// A blank sprite: the art is missing, so only its renderer stands.
	/// </summary>
	static GameObject Sprite(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = Obj(name, parent, x, y);
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	static T Box<T>(T c, float w = 1, float h = 1) where T : Component
	{
		c.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return c;
	}

	static GameObject Box(GameObject go, float w = 1, float h = 1)
	{
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return go;
	}

	/// <summary>
	/// A sequence whose frames are blank sprites, named by frameName (name_0, name_1... unless given).
	/// </summary>
	static ObjectSequence Seq(string name, int frames, Transform parent = null, float x = 0, float y = 0, Func<int, string> frameName = null)
	{
		var seq = Obj<ObjectSequence>(name, parent, x, y);
		for (int i = 0; i < frames; i++)
			Sprite(frameName == null ? name + "_" + i : frameName(i), seq.transform);
		seq.setCurrentChildIndex(0);
		return seq;
	}

	/// <summary>
	/// A digit: a sequence of ten frames, digit_0 to digit_9.
	/// </summary>
	static ObjectSequence Digit(string name, Transform parent = null, float x = 0, float y = 0) =>
		Seq(name, 10, parent, x, y, d => "digit_" + d);

	/// <summary>
	/// The terms of an equation side by side, the last one the result; the first has firstDigits
	/// digits, the rest one.
	/// </summary>
	static ObjectSequenceNumberDisplay[] Terms(string name, int count, Transform parent, int firstDigits = 1)
	{
		var terms = new ObjectSequenceNumberDisplay[count];
		for (int i = 0; i < count; i++)
			terms[i] = Digits(name + "_term" + i, i == 0 ? firstDigits : 1, parent, 1.2f * (i - (count - 1) / 2f));
		return terms;
	}

	/// <summary>
	/// A number shown by digit sequences of ten frames, most significant first.
	/// </summary>
	static ObjectSequenceNumberDisplay Digits(string name, int count, Transform parent = null, float x = 0, float y = 0)
	{
		var display = Obj<ObjectSequenceNumberDisplay>(name, parent, x, y);
		display.numbers = new ObjectSequence[count];
		for (int i = 0; i < count; i++)
			display.numbers[i] = Digit(name + "_digit" + i, display.transform, 0.3f * (i - (count - 1) / 2f));
		return display;
	}

	static AudioClip Clip(string name) => AudioClip.Create(name, 4410, 1, 44100, false);

	static Camera MainCamera()
	{
		var cam = Obj<Camera>("Main Camera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.tag = "MainCamera";
		return cam;
	}

	static LifeHUD Lives(int count = 3)
	{
		var hud = Obj<LifeHUD>("lifes", null, -7, 4.5f);
		hud.lifes = new GameObject[count];
		for (int i = 0; i < count; i++)
			hud.lifes[i] = Sprite("life_" + i, hud.transform, i * 0.6f, 0);
		return hud;
	}

	/// <summary>
	/// A particle effect prefab that removes itself when done.
	/// </summary>
	static ParticleSystemCleaner Effect(string name, float duration = 0.5f)
	{
		var go = Obj(name, Prefabs);
		var ps = go.AddComponent<ParticleSystem>();
		var main = ps.main;
		main.duration = duration;
		return go.AddComponent<ParticleSystemCleaner>();
	}

	/// <summary>
	/// A progress bar: a sprite scaled along x from 0 (empty) to 1 (full).
	/// </summary>
	static Transform Bar(string name, float x = 0, float y = 4.5f, float start = 0)
	{
		var bar = Sprite(name, null, x, y).transform;
		bar.localScale = new Vector3(start, 1, 1);
		return bar;
	}
}
