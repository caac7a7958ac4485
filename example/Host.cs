// The host: what the engine's player does for the game. It registers the prefabs and scenes,
// starts sc_selectstage, runs the frames and turns typed commands into touches and keys.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Host
{
	const float fSettle = 0.5f;

	/// <param name="prefsFile">Where PlayerPrefs are kept; null for a fresh store.</param>
	public Host(string prefsFile)
	{
		Engine.Reset(prefsFile);
		Prefabs.Register();
		Scenes.Register();
	}

	public void Start()
	{
		Engine.LoadScene("sc_selectstage");
		Engine.Frame();
	}

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f && !Engine.bQuit; t += Engine.fFrameTime) Engine.Frame();
	}

	static Vector2 Screen(float x, float y)
	{
		return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>tap NAME | tap X Y | drag X1 Y1 X2 Y2 | key escape | wait SECONDS | show</summary>
	public void Execute(string line)
	{
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		switch (a[0] + "/" + a.Length)
		{
			case "tap/2":
				GameObject go = GameObject.Find(a[1]);
				if (go == null) { Engine.Out.WriteLine("no active object named " + a[1]); return; }
				BoxCollider box = go.GetComponent<BoxCollider>();
				Vector3 p = box != null ? go.transform.TransformPoint(box.center) : go.transform.position;
				FingerGestures.Tap(Screen(p.x, p.y));
				break;
			case "tap/3":
				FingerGestures.Tap(Screen(F(a[1]), F(a[2])));
				break;
			case "drag/5":
				FingerGestures.Drag(Screen(F(a[1]), F(a[2])), Screen(F(a[3]), F(a[4])), 8);
				break;
			case "key/2" when a[1] == "escape":
				Engine.PressKey(KeyCode.Escape);
				break;
			case "wait/2":
				Wait(F(a[1]));
				return;
			case "show/1":
				Show();
				return;
			default:
				Engine.Out.WriteLine("commands: tap NAME | tap X Y | drag X1 Y1 X2 Y2 | key escape | wait SECONDS | show");
				return;
		}
		Wait(fSettle);
	}

	/// <summary>Prints each active object on screen that shows a text or a sprite, with its position.</summary>
	public static void Show()
	{
		Engine.Out.WriteLine("[" + Engine.sLoadedScene + "]");
		foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null).ToList()) Show(go, "");
	}

	static void Show(GameObject go, string indent)
	{
		if (!go.activeInHierarchy) return;
		Vector3 p = go.transform.position;
		string s = go.GetComponent<tk2dTextMesh>()?.text ?? go.GetComponent<TextMesh>()?.text ?? go.GetComponent<GUIText>()?.text;
		string what = s != null ? "\"" + s.Replace("\n", "\\n") + "\"" : go.GetComponent<tk2dSprite>() is tk2dSprite sp ? "sprite " + sp.sSprite + (sp.color.a < 1 ? string.Format(CultureInfo.InvariantCulture, " (alpha {0:0.##})", sp.color.a) : "") : null;
		bool bOnScreen = Math.Abs(p.x) < 3.3f && Math.Abs(p.y) < 4.9f;
		if (what != null && bOnScreen)
			Engine.Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:0.##}, {3:0.##}): {4}", indent, go.name, p.x, p.y, what));
		for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, indent + "  ");
	}
}
