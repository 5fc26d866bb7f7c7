// The start: registers the scenes built in code, loads the first one and plays the game from commands typed on stdin.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Commands move the game on only by calling Frames. Tilt, seed, show and dump change or read state
/// without running a frame, so their effect shows only after a later wait, tap, swipe or key.
/// </summary>
static class Program
{
	static void Main()
	{
		// Commands go through float.Parse, and show and dump use formats like {0:0.0}. The
		// invariant culture makes both use a dot whatever the machine's locale, so "wait 1.5"
		// parses the same everywhere.
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.AddScene("Loging", LogingScene.Build);
		Engine.AddScene("LoadingGame", LoadingGameScene.Build);
		Engine.AddScene("RandomMap", RandomMapScene.Build);
		Engine.LoadScene("Loging");
		string line;
		// Quit is checked before each read. A command that ends the game stops the loop before
		// another line is taken, and end of input (null) also ends it.
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
		{
			int hash = line.IndexOf('#');
			// Text from '#' on is dropped and the rest is split on spaces and tabs with empty
			// entries removed. For example, "tap  Btn3DStart  # go" gives ["tap", "Btn3DStart"].
			string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			// Any exception from a command, such as a bad number, a missing argument or an unknown
			// key name, is printed and the next line is still read.
			try
			{
				Run(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "wait":
				// Seconds become whole frames. With a frame time of 0.05, "wait 1.2" runs 24
				// frames. Math.Round sends midpoints to the even number, and a zero or negative
				// result runs no frame.
				Frames((int)Math.Round(float.Parse(w[1]) / Engine.FrameTime));
				break;
			case "tap":
				// Exactly two arguments are read as screen coordinates. Any other count is an
				// object name rejoined with single spaces, so a name of exactly two words reaches
				// the coordinate branch.
				if (w.Length == 3)
					Touch(new Vector2(float.Parse(w[1]), float.Parse(w[2])));
				else
					Tap(string.Join(" ", w, 1, w.Length - 1));
				break;
			case "swipe":
				Swipe(w[1]);
				break;
			case "tilt":
				// Only the y axis is set, and this method never resets it, so the tilt set here is
				// left in place after this command.
				Input.acceleration = new Vector3(0, float.Parse(w[1]), 0);
				break;
			case "key":
				// The key name is matched case-insensitively. One frame follows so the press is
				// seen.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				Frames(1);
				break;
			case "seed":
				UnityEngine.Random.seed = int.Parse(w[1]);
				break;
			case "show":
				Console.WriteLine(Show());
				break;
			case "dump":
				// The rest of the line is the name, and the object is printed with all its
				// descendants.
				string name = string.Join(" ", w, 1, w.Length - 1);
				GameObject go = Build.Find(name);
				if (go == null)
					Console.WriteLine("dump: no object " + name);
				else
					Dump(go, "");
				break;
			default:
				Console.WriteLine("error: unknown command " + w[0]);
				break;
		}
	}

	static void Frames(int n)
	{
		// This stops early once Quit is set. When n is zero or less, no frame runs.
		for (int i = 0; i < n && !Engine.Quit; i++)
			Engine.Frame();
	}

	// The finger touches the point and stays down one frame.
	static void Touch(Vector2 p)
	{
		// Down on one frame and up on the next, so a touch always costs two frames.
		Input.SetTouch(p, TouchPhase.Began);
		Frames(1);
		Input.SetTouch(p, TouchPhase.Ended);
		Frames(1);
	}

	static void Tap(string name)
	{
		GameObject go = Build.Find(name);
		if (go == null)
		{
			Console.WriteLine("tap: no object " + name);
			return;
		}
		EZControl control = go.GetComponent<EZControl>();
		// An EZ control that is not active is reported, not pressed. An object without EZControl
		// is touched at its screen point even when it is inactive.
		if (control != null && !go.active)
			Console.WriteLine("tap: " + name + " is not shown");
		else if (control != null)
		{
			control.Press();
			Frames(1);
		}
		else
			TouchAt(go);
	}

	static void TouchAt(GameObject go)
	{
		GameObject ui = Build.Find("ForeCamera");
		// ForeCamera is used when a scene has one, because UI objects sit in front of it.
		// Otherwise Camera.main is used, and if that is null the exception reaches Main's catch.
		Camera cam = ui != null ? ui.GetComponent<Camera>() : Camera.main;
		Vector3 s = cam.WorldToScreenPoint(go.transform.position);
		Touch(new Vector2(s.x, s.y));
	}

	// A finger drag of 100 pixels from the screen centre over a few frames.
	static void Swipe(string dir)
	{
		// Any word other than left, right or up counts as down.
		Vector2 d = dir == "left" ? new Vector2(-1, 0) : dir == "right" ? new Vector2(1, 0) : dir == "up" ? new Vector2(0, 1) : new Vector2(0, -1);
		// Integer division: 800 x 480 gives a centre of (400, 240), and odd sizes round down.
		Vector2 c = new Vector2(Screen.width / 2, Screen.height / 2);
		Input.SetTouch(c, TouchPhase.Began);
		Frames(1);
		// The finger moves to 25, 50 and 75 pixels, then lifts at 100, so a swipe takes five
		// frames.
		for (int i = 1; i <= 3; i++)
		{
			Input.SetTouch(c + d * (25 * i), TouchPhase.Moved);
			Frames(1);
		}
		Input.SetTouch(c + d * 100, TouchPhase.Ended);
		Frames(1);
	}

	static string Show()
	{
		StringBuilder s = new StringBuilder();
		s.AppendFormat("t={0:0.0} scene={1}", Time.time, Engine.Scene);
		SystemControl sc = SystemControl.Instance;
		// Time and scene are always printed. The game details come only in RandomMap with a
		// SystemControl instance.
		if (Engine.Scene == "RandomMap" && sc)
		{
			s.Append(" state=" + sc.CurrentState);
			Transform p = sc.Trans_Player;
			if (p)
				s.AppendFormat(" pos=({0:0.0},{1:0.0},{2:0.0}) heading={3:0}", p.position.x, p.position.y, p.position.z, p.eulerAngles.y);
			Statistics3d st = sc.Statics3dIns;
			if (st)
				s.AppendFormat(" meters={0} gold={1} score={2}", st.CurrentMeter, st.CurrentGoldCount, st.CurrentScore);
			DataManager dm = DataManager.GetInstance();
			s.AppendFormat(" total={0} potions={1}", dm.GetTotalGoldCount(), dm.GetCurrentDragCount());
			if (RenderSettings.fog)
				s.AppendFormat(" fog={0:0.000}", RenderSettings.fogDensity);
			List<string> shown = new List<string>();
			// Menu is a component, so its object is taken. Any entry may be null and is skipped
			// below, and the names of active panels are joined with commas, which gives "ui=" when
			// none are shown.
			GameObject[] panels = { sc.Menu ? sc.Menu.gameObject : null, sc.GameUI, sc.HelpUI, sc.GamePauseUI, sc.GameFailUI, sc.StoreUI, sc.QueryRevive, sc.QueryBuyDragUI, sc.MoneyTipForm, sc.MoneyTipForm_DirectBuy, sc.ActiveGameForm };
			foreach (GameObject panel in panels)
				if (panel && panel.active)
					shown.Add(panel.name);
			s.Append(" ui=" + string.Join(",", shown));
		}
		return s.ToString();
	}

	/// <summary>
	/// One line per object, holding only what is present or non-default. Children follow depth
	/// first, each level indented two more spaces.
	/// </summary>
	static void Dump(GameObject go, string indent)
	{
		Transform t = go.transform;
		StringBuilder s = new StringBuilder();
		s.AppendFormat("{0}{1} active={2} pos=({3:0.00},{4:0.00},{5:0.00})", indent, go.name, go.active, t.position.x, t.position.y, t.position.z);
		if (go.renderer && go.renderer.sharedMaterial && go.renderer.sharedMaterial.mainTexture)
			s.Append(" tex=" + go.renderer.sharedMaterial.mainTexture.name);
		if (go.guiTexture && go.guiTexture.texture)
			s.Append(" tex=" + go.guiTexture.texture.name);
		// The offset is printed only when it is not zero, so scrolling textures show up.
		if (go.renderer && go.renderer.sharedMaterial && go.renderer.sharedMaterial.mainTextureOffset != Vector2.zero)
			s.AppendFormat(" uv=({0:0.000},{1:0.000})", go.renderer.sharedMaterial.mainTextureOffset.x, go.renderer.sharedMaterial.mainTextureOffset.y);
		if (go.GetComponent<Light>())
			s.AppendFormat(" light={0:0.00}", go.GetComponent<Light>().intensity);
		if (go.GetComponent<ParticleEmitter>())
			s.Append(" emit=" + go.GetComponent<ParticleEmitter>().emit);
		if (t.localScale == Vector3.zero)
			s.Append(" scale=0");
		if (go.GetComponent<FogMesh>())
			s.AppendFormat(" alpha={0:0.00}", go.GetComponent<FogMesh>().GlobalAlpha);
		if (go.guiText)
			s.Append(" text=" + go.guiText.text);
		if (go.animation && go.animation.Playing() != null)
			s.Append(" clip=" + go.animation.Playing());
		foreach (AudioSource a in go.GetComponents<AudioSource>())
			if (a.isPlaying)
				s.Append(" sound=" + a.clip.name);
		Console.WriteLine(s.ToString());
		foreach (Transform child in t)
			Dump(child.gameObject, indent + "  ");
	}
}
