using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game as a user plays it through the host: a fresh world, fresh PlayerPrefs and the scripts'
/// statics as at start-up; what the host prints is kept.
/// </summary>
sealed class Play
{
	readonly StringWriter log = new StringWriter();
	readonly Host host;

	public Play()
	{
		foreach (Type t in typeof(cs_manager).Assembly.GetTypes())
			if (!t.IsGenericTypeDefinition) t.TypeInitializer?.Invoke(null, null);
		Engine.Out = log;
		host = new Host(null);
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

	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static string Text(string name) { return Find(name).GetComponent<tk2dTextMesh>().text; }

	public static string Sprite(string name) { return Find(name).GetComponent<tk2dSprite>().sSprite; }
}
