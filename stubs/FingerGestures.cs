// Working replacement for the FingerGestures input library, written from the events the game's
// scripts handle: finger down/up, tap, drag and hover, each sent by SendMessage to the Selection
// (the nearest object whose collider is under the finger) and to the message target of every
// active GestureRecognizer in the scene. The host feeds it touches at screen points.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public enum FingerHoverPhase { None, Enter, Exit }

public class Gesture
{
	public GameObject Selection;
	public Vector2 Position;
	public Vector2 StartPosition;
	public FingerGestures.Finger[] Fingers;
}

public class TapGesture : Gesture { }

public class DragGesture : Gesture
{
	public ContinuousGesturePhase Phase;
}

public class FingerEvent
{
	public GameObject Selection;
	public Vector2 Position;
	public FingerGestures.Finger Finger;
}

public class FingerDownEvent : FingerEvent { }

public class FingerUpEvent : FingerEvent { }

public class FingerHoverEvent : FingerEvent
{
	public FingerHoverPhase Phase;
}

/// <summary>A scene's gesture recognizer: its events also go to MessageTarget (by default its own object).</summary>
public class GestureRecognizer : MonoBehaviour
{
	public GameObject MessageTarget;
}

public class FingerGestures : MonoBehaviour
{
	public class Finger
	{
		public int Index;
		public Vector2 Position;
	}

	static GameObject goHover;

	static GameObject Pick(Vector2 p)
	{
		return Camera.main == null ? null : BoxCollider.Pick(Camera.main.ScreenPointToRay(p));
	}

	static void Send(string message, object e, GameObject selection)
	{
		List<GameObject> targets = new List<GameObject>();
		if (selection) targets.Add(selection);
		foreach (GestureRecognizer r in Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<GestureRecognizer>()).ToList())
		{
			GameObject t = r.MessageTarget ? r.MessageTarget : r.gameObject;
			if (!targets.Contains(t)) targets.Add(t);
		}
		foreach (GameObject t in targets) if (t) t.SendMessage(message, e);
	}

	static void Hover(Vector2 p, bool bLifted)
	{
		GameObject go = bLifted ? null : Pick(p);
		if (go == goHover) return;
		Finger f = new Finger { Position = p };
		if (goHover) Send("OnFingerHover", new FingerHoverEvent { Phase = FingerHoverPhase.Exit, Selection = goHover, Position = p, Finger = f }, goHover);
		goHover = go;
		if (go) Send("OnFingerHover", new FingerHoverEvent { Phase = FingerHoverPhase.Enter, Selection = go, Position = p, Finger = f }, go);
	}

	static void Down(Vector2 p)
	{
		GameObject sel = Pick(p);
		Hover(p, false);
		Send("OnFingerDown", new FingerDownEvent { Selection = sel, Position = p, Finger = new Finger { Position = p } }, sel);
	}

	static void Up(Vector2 p)
	{
		GameObject sel = Pick(p);
		Send("OnFingerUp", new FingerUpEvent { Selection = sel, Position = p, Finger = new Finger { Position = p } }, sel);
		Hover(p, true);
	}

	/// <summary>A finger down and up on one screen point, one frame apart: down, then up and tap.</summary>
	public static void Tap(Vector2 p)
	{
		Down(p);
		Engine.Frame();
		GameObject sel = Pick(p);
		Up(p);
		Send("OnTap", new TapGesture { Selection = sel, Position = p, StartPosition = p, Fingers = new[] { new Finger { Position = p } } }, sel);
		Engine.Frame();
	}

	/// <summary>A finger put down on from and moved to to in steps, one frame each: drag Started, Updated, then Ended and up.</summary>
	public static void Drag(Vector2 from, Vector2 to, int steps)
	{
		Down(from);
		Engine.Frame();
		GameObject sel = Pick(from);
		for (int i = 1; i <= steps; i++)
		{
			Vector2 p = from + new Vector2((to.x - from.x) * i / steps, (to.y - from.y) * i / steps);
			Hover(p, false);
			Send("OnDrag", new DragGesture { Phase = i == 1 ? ContinuousGesturePhase.Started : ContinuousGesturePhase.Updated, Selection = sel, Position = p, StartPosition = from, Fingers = new[] { new Finger { Position = p } } }, sel);
			Engine.Frame();
		}
		Send("OnDrag", new DragGesture { Phase = ContinuousGesturePhase.Ended, Selection = sel, Position = to, StartPosition = from, Fingers = new[] { new Finger { Position = to } } }, sel);
		Up(to);
		Engine.Frame();
	}
}
