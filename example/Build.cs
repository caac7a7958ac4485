// Helpers the host lays its scenes and prefabs out with.
using System;
using UnityEngine;

/// <summary>
/// Static helpers that create GameObjects and attach components, so the scene and prefab builders
/// can lay everything out in code.
/// </summary>
static class Build
{
	/// <summary>
	/// The parent is set before the position, and Transform.position is in world space, so x, y and
	/// z are absolute rather than relative to the parent; callers such as LevelButton add the
	/// parent's x themselves.
	/// </summary>
	public static GameObject Obj(string name, float x, float y, GameObject parent = null, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// The init callback runs inside this call, right after AddComponent, so a lambda that captures
	/// a loop variable sees that iteration's value; a null init leaves the component's fields at
	/// their defaults.
	/// </summary>
	public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
	{
		T c = go.AddComponent<T>();
		init?.Invoke(c);
		return c;
	}

	public static tk2dSprite Sprite(string name, float x, float y, string sprite, GameObject parent = null, float z = 0)
	{
		return Add<tk2dSprite>(Obj(name, x, y, parent, z), s => s.SetSprite(sprite));
	}

	public static tk2dTextMesh Text(string name, float x, float y, string text, GameObject parent = null, float z = 0)
	{
		return Add<tk2dTextMesh>(Obj(name, x, y, parent, z), t => t.text = text);
	}

	public static GameObject Box(GameObject go, float w, float h, float cx = 0, float cy = 0)
	{
		// The collider is w by h with a depth of 1, and its centre is offset by cx, cy in local
		// space.
		Add<BoxCollider>(go, b => { b.size = new Vector3(w, h, 1); b.center = new Vector3(cx, cy, 0); });
		return go;
	}

	/// <summary>A sprite with a box that sends message to target when tapped, and grows under a finger.</summary>
	public static GameObject Button(string name, float x, float y, GameObject target, string message, GameObject parent = null, float z = 0)
	{
		// The sprite name comes from the object name, so "bt_back" shows "oven_bt_back"; every
		// button gets the same 1 by 0.7 box.
		GameObject go = Box(Sprite(name, x, y, "oven_" + name, parent, z).gameObject, 1f, 0.7f);
		Add<tk2dBtn>(go, b => { b.target = target; b.sMessage = message; });
		Add<cs_bt_hover>(go);
		return go;
	}

	public static GameObject Camera()
	{
		GameObject go = Obj("Main Camera", 0, 0, null, -10);
		go.tag = "MainCamera";
		Add<Camera>(go);
		return go;
	}

	/// <summary>The cs_info that slides the message prefab in from the left.</summary>
	public static cs_info Info(float y, bool bAuto = false)
	{
		// Starts off screen at x -5 and z -3, with its destination set to 0.
		return Add<cs_info>(Obj("em_info", -5, y, null, -3), i => { i.sPrefab = "Prefabs/em_message"; i.fDestPosAbsolute = 0; i.bAutoStart = bAuto; });
	}

	public static GameObject Waiting(string name = "em_waiting")
	{
		// A full-screen 6.4 by 9.6 box at z -4 that lies in front of the board's objects.
		return Box(Sprite(name, 0, 0, "oven_waiting", null, -4).gameObject, 6.4f, 9.6f);
	}

	public static cs_indicator Indicator(float y)
	{
		GameObject go = Obj("indicator", 0, y);
		// Reads Prefabs.goDot when it is called, so it is null unless Prefabs.Register has already
		// run; the Host constructor registers prefabs before scenes.
		return Add<cs_indicator>(go, i => { i.goIndicatorPrefab = Prefabs.goDot; i.trIndicatorPivot = go.transform; i.fBBox1 = 0.3f; i.fRadius = 2.8f; });
	}
}
