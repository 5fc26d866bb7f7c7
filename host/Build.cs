// The host's helpers for building scene objects in code (placeholders, no art).
using System;
using UnityEngine;

static class Build
{
	// An empty object, placed at a local position under its parent (or in the world).
	public static GameObject Obj(string name, GameObject parent, Vector3 localPos)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = localPos;
		return go;
	}

	// A box with a BoxCollider of the given size (a trigger when asked) and an optional tag.
	public static GameObject Box(string name, GameObject parent, Vector3 localPos, Vector3 size, bool trigger, string tag)
	{
		GameObject go = Obj(name, parent, localPos);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		if (tag != null)
			go.tag = tag;
		return go;
	}

	// A visible placeholder: MeshFilter, MeshRenderer with one material holding a blank texture.
	public static GameObject Quad(string name, GameObject parent, Vector3 localPos)
	{
		GameObject go = Obj(name, parent, localPos);
		go.AddComponent<MeshFilter>().mesh = new Mesh();
		go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
		go.renderer.material.mainTexture = Tex(name);
		return go;
	}

	// An Animation holding clips, given as name, length pairs: Clips(go, "run", 0.8f, "jump", 1f).
	public static Animation Clips(GameObject go, params object[] nameLength)
	{
		Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		for (int i = 0; i + 1 < nameLength.Length; i += 2)
			anim.AddClip(new AnimationClip(Convert.ToSingle(nameLength[i + 1])), (string)nameLength[i]);
		return anim;
	}

	public static AudioClip Sound(string name, float length)
	{
		return new AudioClip(name, length);
	}

	public static Texture2D Tex(string name)
	{
		Texture2D t = new Texture2D(2, 2);
		t.name = name;
		return t;
	}

	// Takes an object and its children out of the running scene: a template for Instantiate.
	public static GameObject Prefab(GameObject go)
	{
		Engine.MakePrefab(go);
		return go;
	}

	// The first object of the running scene with that name, or null.
	public static GameObject Find(string name)
	{
		foreach (GameObject go in Engine.SceneObjects())
			if (go.name == name)
				return go;
		return null;
	}

	// An EZ GUI button that calls method on target when pressed.
	public static UIButton Button(string name, GameObject parent, Vector3 localPos, MonoBehaviour target, string method)
	{
		UIButton b = Obj(name, parent, localPos).AddComponent<UIButton>();
		b.Target = target;
		b.Method = method;
		return b;
	}
}
