using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// the scripts keep their state in static fields
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// starts the game as the example does: fresh script statics, empty prefs, the scene loaded and 0.5 s run
static class Game
{
	public static readonly string resources = findResources();
	public static readonly string prefs = Path.Combine(Path.GetTempPath(), "hisyo-tests-prefs.txt");

	// every static field of the scripts as it stood before the first start
	static readonly Dictionary<FieldInfo, object> first = new Dictionary<FieldInfo, object>();

	public static void start(string scenario = null, bool keepSaves = false)
	{
		foreach (Type t in typeof(ScriptHisyo).Assembly.GetTypes()) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				// Constants cannot be set, and readonly fields are left as they were first set.
				if (f.IsLiteral || f.IsInitOnly) { continue; }
				// The first value is kept only on the first start, before any test changes it.
				if (!first.ContainsKey(f)) { first[f] = f.GetValue(null); }
				// Arrays and Hashtables are cloned (shallowly), so a test's writes do not change
				// the kept first value.
				f.SetValue(null, first[f] is ICloneable ? ((ICloneable)first[f]).Clone() : first[f]);
			}
		}
		PlayerPrefs.file = prefs;
		// Deleting the file starts with no saves. keepSaves keeps what the last PlayerPrefs.Save
		// wrote.
		if (!keepSaves) { File.Delete(prefs); }
		Program.loadScene(scenario == null ? resources : withScenario(scenario));
		Program.run(0.5f);
	}

	// a copy of the default resources with a scenario from tests/data
	static string withScenario(string name)
	{
		string dir = Path.Combine(Path.GetTempPath(), "hisyo-tests-resources");
		// The copy is overwritten, not cleared, so files left by earlier runs stay in it.
		foreach (string f in Directory.GetFiles(resources, "*", SearchOption.AllDirectories)) {
			string to = Path.Combine(dir, Path.GetRelativePath(resources, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to, true);
		}
		// Three folders up from src/Assets/Resources is the folder that holds tests/data.
		File.Copy(Path.Combine(resources, "../../../tests/data", name + ".txt"), Path.Combine(dir, "scenario/scenario.txt"), true);
		return dir;
	}

	static string findResources()
	{
		string dir = AppContext.BaseDirectory;
		// The search walks up the parent folders of the test binaries until one holds the
		// resources.
		while (!Directory.Exists(Path.Combine(dir, "src/Assets/Resources"))) { dir = Path.GetDirectoryName(dir); }
		return Path.GetFullPath(Path.Combine(dir, "src/Assets/Resources"));
	}

	// typed commands, as in the example
	public static string play(params string[] commands)
	{
		foreach (string c in commands) { Program.command(c); }
		return Program.screen();
	}

	// from the start to the choice of the default scenario
	public static readonly string[] toChoice = { "click", "click", "click", "click", "click", "click", "click", "click", "click" };

	// a button held for one frame, then one frame more
	public static void press(string button)
	{
		Program.hold(button, null, 0f);
		// The extra frame lets the release be seen, as a click in the example is.
		Engine.step(Program.FRAME);
	}

	// what the scripts log while it runs
	public static string log(Action run)
	{
		TextWriter before = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try { run(); } finally { Console.SetError(before); }
		return log.ToString();
	}

	// the BGM's sound channel: the bgm directory's row
	public static AudioSource bgm()
	{
		return (AudioSource)ScriptObject.allobj[ScriptAudioSource.getObjIdx(5)].GetComponent(typeof(AudioSource));
	}

	// where the choices' ♥ stands on a choice (セレクト layer 40: the cursor is on 48)
	public static float choiceCursorY(int choice)
	{
		// Choices are 70 pixels apart: choice 1 is at 650.
		return ScriptCGLayer.getCamLayerY(48, 720 - 70 * choice);
	}

	// message window 1's text, line by line
	public static string message()
	{
		string s = "";
		// 20 lines, three slots apart: 60, 63, … 117.
		for (int i = 0; i < 20; i++) { s += ScriptText.getStr(60 + i * 3); }
		return s;
	}
}
