using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Collections;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game as a user plays it through the host: a fresh world, fresh PlayerPrefs and the scripts'
/// statics as at start-up; what the host prints is kept.
/// </summary>
sealed class Play
{
	/// <summary>The scripts' static fields as the game starts, taken before any of it runs.</summary>
	static readonly Dictionary<FieldInfo, object> statics = typeof(cs_manager).Assembly.GetTypes()
		.Where(t => !t.IsGenericTypeDefinition)
		.SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
		.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null)));

	static object Copy(object o)
	{
		if (o is ICloneable c) return c.Clone();
		if (o is IList l && o.GetType().IsGenericType) { IList n = (IList)Activator.CreateInstance(o.GetType()); foreach (object e in l) n.Add(e); return n; }
		return o;
	}

	readonly StringWriter log = new StringWriter();
	readonly Host host;

	public Play(string prefsFile = null)
	{
		foreach (KeyValuePair<FieldInfo, object> kv in statics) kv.Key.SetValue(null, Copy(kv.Value));
		Engine.Out = log;
		host = new Host(prefsFile);
	}

	/// <summary>Starts at sc_selectstage, then runs the commands.</summary>
	public Play Start(params string[] commands)
	{
		host.Start();
		Do(commands);
		return this;
	}

	/// <summary>Runs the commands; returns what they printed.</summary>
	public string Do(params string[] commands)
	{
		int iFrom = log.GetStringBuilder().Length;
		foreach (string c in commands) host.Execute(c);
		return log.ToString().Substring(iFrom);
	}

	public string Log { get { return log.ToString(); } }

	/// <summary>
	/// Plays the board's shortest solution as drags, as a player who knows it would, after an even
	/// number of wasted moves (one piece there and back); the ice cream's exit comes by itself.
	/// </summary>
	public string Solve(int iWasted = 0)
	{
		cs_manager m = Find("em_manager").GetComponent<cs_manager>();
		string s = "{6x6:" + string.Join(",", m.liHintGameObj.Select(go =>
		{
			Vector2 v = m.convertV3toGrid(go.transform.position);
			cs_piece1 c = go.GetComponent<cs_piece1>();
			return ((int)v.x + (5 - (int)v.y) * 6) + "-" + (c.bAxisY ? 1 : 0) + "-" + c.iPiceceCount;
		})) + "}";
		List<cpark.park> steps = cpark.parkSpaceLogic.StartSearch(new cpark.park(s)).ToList();
		string sOut = "";
		for (int i = 0; i < iWasted; i++)
			sOut += Do(Drag(m.liHintGameObj[steps[0].car], i % 2 == 0 ? steps[0].move : -steps[0].move));
		foreach (cpark.park st in steps.Take(steps.Count - 1))
			sOut += Do(Drag(m.liHintGameObj[st.car], st.move));
		return sOut + Do("wait 2");
	}

	/// <summary>The drag command that moves a piece by signed cells (+ right or down).</summary>
	public static string Drag(GameObject go, int iMove)
	{
		Vector3 p = go.transform.position;
		bool bX = go.GetComponent<cs_piece1>().bAxisX;
		return string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", p.x, p.y, p.x + (bX ? iMove : 0), p.y - (bX ? 0 : iMove));
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static string Text(string name) { return Find(name).GetComponent<tk2dTextMesh>().text; }

	public static string Sprite(string name) { return Find(name).GetComponent<tk2dSprite>().sSprite; }
}
