// The host's part, in place of Unity: builds the scene in code, steps the frames,
// turns typed commands into input and prints the screen.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Seconds per frame; run turns a time into a whole count of these, so the 1.5 s after a
	/// command is 75 frames.
	/// </summary>
	public const float FRAME = 0.02f;

	// the Main Camera's components, in this order
	static readonly Type[] SCRIPTS = {
		typeof(ScriptObject), typeof(ScriptText), typeof(ScriptCGLayer), typeof(ScriptMsgWindow), typeof(ScriptAudioSource),
		typeof(ScriptLight), typeof(ScriptModelData), typeof(ScriptPlane), typeof(ScriptParameter), typeof(ScriptSaveData),
		typeof(ScriptController), typeof(ScriptTransition), typeof(ScriptParticleSystem), typeof(ScriptHisyo)
	};

	/// <summary>
	/// Clears the engine's scene, input and prefs first, then builds the Main Camera with a Camera
	/// and every type in SCRIPTS in listed order.
	/// </summary>
	public static void loadScene(string resources)
	{
		Engine.reset(resources);
		GameObject cam = new GameObject();
		cam.name = "Main Camera";
		cam.tag = "MainCamera";
		cam.AddComponent(typeof(Camera));
		foreach (Type t in SCRIPTS) { cam.AddComponent(t); }
	}

	public static void run(float seconds)
	{
		// Steps Math.Round(seconds / FRAME) frames: 0.5 s gives 25 and 0.04 s gives 2, while zero
		// or negative time runs none.
		for (int i = (int)Math.Round(seconds / FRAME); 0 < i; i--) { Engine.step(FRAME); }
	}

	// an input is held for one frame and released, then 1.5 s of frames run
	public static bool command(string line)
	{
		// Runs of spaces make no empty words; a blank line leaves none and falls to default.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		switch (w.Length == 0 ? "" : w[0]) {
		case "click": hold("Fire1", null, 0f); break;
		case "menu": hold("Fire2", null, 0f); break;
		case "jump": hold("Jump", null, 0f); break;
		case "up": hold(null, "Vertical", 1f); break;
		case "down": hold(null, "Vertical", -1f); break;
		case "left": hold(null, "Horizontal", -1f); break;
		case "right": hold(null, "Horizontal", 1f); break;
		case "wheel": hold(null, "Mouse ScrollWheel", -1f); break;
		// Unlike held inputs the mouse position is never cleared, so it stays until the next mouse
		// command; a missing or non-numeric X or Y returns false with nothing changed.
		case "mouse": if (!arg(w, 1, out x) || !arg(w, 2, out y)) { return false; } Input.mousePosition = new Vector3(x, y, 0f); break;
		// Wait returns straight after its own run, so "wait 2" steps exactly 100 frames without
		// the extra 1.5 s.
		case "wait": if (!arg(w, 1, out x)) { return false; } run(x); return true;
		default: return false;
		}
		run(1.5f);
		return true;
	}

	// a command's number; false when it is missing or no number
	static bool arg(string[] w, int i, out float v)
	{
		// An out parameter must be set even when the index is past the end and TryParse is never
		// reached.
		v = 0f;
		// Invariant culture keeps "1.5" a number whatever the machine's locale.
		return i < w.Length && float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v);
	}

	public static void hold(string button, string axis, float value)
	{
		// A non-null button wins and the axis is ignored.
		if (button != null) { Input.held.Add(button); } else { Input.axes[axis] = value; }
		Engine.step(FRAME);
		// Engine.step has copied the held buttons into Input.last, so after this clearing the next
		// frame sees the button as released.
		Input.held.Clear();
		Input.axes.Clear();
	}

	// one line for each active object that shows something
	public static string screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in Engine.scene) {
			// Inactive objects print nothing.
			if (!go.activeInHierarchy) { continue; }
			Transform t = go.transform;
			TextMesh text = (TextMesh)go.GetComponent(typeof(TextMesh));
			AudioSource audio = (AudioSource)go.GetComponent(typeof(AudioSource));
			MeshRenderer quad = (MeshRenderer)go.GetComponent(typeof(MeshRenderer));
			// Each object prints under its first match only: text, then sound, then a mesh
			// renderer, then a model.
			if (text != null) {
				Color c = text.font.material.color;
				// An empty text prints nothing, though its object stays active.
				if (text.text != "") {
					// Each channel from 0 to 1 becomes two hex digits: 1 gives FF, and 0.5 gives
					// 127.5, rounded to 128, or 80.
					sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "text {0} #{1:X2}{2:X2}{3:X2} at ({4:0}, {5:0}) \"{6}\"", text.font.name,
						(int)Math.Round(c.r * 255), (int)Math.Round(c.g * 255), (int)Math.Round(c.b * 255), t.localPosition.x, t.localPosition.y, text.text));
				}
			} else if (audio != null) {
				// A source that is not playing prints nothing.
				if (audio.isPlaying) { sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "sound {0} loop={1} volume={2:0.00}", audio.clip.name, audio.loop, audio.volume)); }
			} else if (quad != null) {
				Material m = quad.material;
				// With no texture the name is "fill" plus the object's name.
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "cg {0} at ({1:0}, {2:0}, {3:0}) scale ({4:0}, {5:0}) alpha {6:0.00}",
					m.mainTexture != null ? m.mainTexture.name : "fill " + go.name, t.localPosition.x, t.localPosition.y, t.localPosition.z, t.localScale.x, t.localScale.y, m.color.a));
			} else if (t.parent != null && go.light == null && go.name != "New Game Object") {
				// a model; the empty objects ScriptModelData keeps for its models are left unnamed
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "model {0} at ({1:0.#}, {2:0.#}, {3:0.#})", go.name, t.localPosition.x, t.localPosition.y, t.localPosition.z));
			}
		}
		return sb.ToString();
	}

	static void Main(string[] args)
	{
		// With no argument the resources path is relative to the working directory.
		loadScene(args.Length == 0 ? "src/Assets/Resources" : args[0]);
		// Half a second runs before the first screen, as Game.start does.
		run(0.5f);
		Console.Write(screen());
		string line;
		// End of input, a null line, ends the loop like quit; the trim is used only for this check
		// and the echo.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			if (command(line)) {
				Console.WriteLine("--- " + line.Trim());
				Console.Write(screen());
			} else {
				// Unknown commands and bad arguments print this list and run no frames.
				Console.WriteLine("commands: click, menu, jump, up, down, left, right, wheel, mouse X Y, wait S, quit");
			}
		}
		// Unity saves the prefs on quit
		PlayerPrefs.Save();
	}
}
