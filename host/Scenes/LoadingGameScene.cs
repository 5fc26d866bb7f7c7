// Builds the scene "LoadingGame": a figure runs (NewLoadingCtrl) while RandomMap loads, with
// progress bar (LoadingCtrl), tips (TipManager) and spinner (LoadingAnim).
using UnityEngine;

/// <summary>
/// Only builds and wires objects; nothing here runs after the scene is made.
/// </summary>
static class LoadingGameScene
{
	public static void Build()
	{
		// The runner starts at z = 0 and is put back there past z = 28 (NewLoadingCtrl).
		global::Build.Box("Floor", null, new Vector3(0, -0.5f, 15), new Vector3(8, 1, 50), false, null);

		// The floor's centre z is 15 and its length is 50, so it spans z -10 to 40 and covers the
		// whole run from 0 to 28.
		GameObject player = global::Build.Obj("LoadingPlayer", null, Vector3.zero);
		// The capsule's centre is 1 above the pivot, which keeps the pivot low, at the bottom side
		// of the capsule.
		player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		player.AddComponent<CharacterMotor>();
		GameObject model = global::Build.Quad("PlayerModel", player, Vector3.zero);
		// Pairs of clip name and length in seconds, as Build.Clips reads them.
		global::Build.Clips(model, "run", 0.8f, "fall", 1.2f, "tang", 1.0f, "jump", 0.8f);

		// Each trigger the runner enters plays tang, fall or jump.
		GameObject triggers = global::Build.Obj("Triggers", null, Vector3.zero);
		// The two triggers sit at z 7 and 19, inside the 0 to 28 run. Each is 4 wide and 4 high,
		// centred at y 2, so it spans y 0 to 4 across the floor.
		global::Build.Box("Trigger1", triggers, new Vector3(0, 2, 7), new Vector3(4, 4, 1), true, null);
		global::Build.Box("Trigger2", triggers, new Vector3(0, 2, 19), new Vector3(4, 4, 1), true, null);

		// The views cycle in order at each reset; all tagged, so Camera.main is the active one.
		GameObject cams = global::Build.Obj("Cameras", null, Vector3.zero);
		// The array order is the cycle order. The behind view looks forward from z -6, the side
		// view looks across from x 9, and the front view looks back from z 34.
		Camera[] cameras = new Camera[3];
		cameras[0] = ViewCamera(cams, "CameraBehind", new Vector3(0, 3, -6), new Vector3(0, 1, 10));
		cameras[1] = ViewCamera(cams, "CameraSide", new Vector3(9, 2, 14), new Vector3(0, 1, 14));
		cameras[2] = ViewCamera(cams, "CameraFront", new Vector3(0, 3, 34), new Vector3(0, 1, 18));

		// The controller sits on the runner itself and gets the runner, its model and the cameras.
		NewLoadingCtrl ctrl = player.AddComponent<NewLoadingCtrl>();
		ctrl.Cameras = cameras;
		ctrl.Go_Player = player;
		ctrl.Go_PlayerModel = model;

		// The UI, away from the run, seen by an orthographic camera in pixel units (800 x 480).
		GameObject uiCamGo = global::Build.Obj("UICamera", null, new Vector3(0, 1000, -10));
		Camera uiCam = uiCamGo.AddComponent<Camera>();
		uiCam.orthographic = true;
		// An orthographic size is half the view height, so 240 shows 480 units top to bottom: one
		// unit per pixel at 480 lines.
		uiCam.orthographicSize = 240;
		// The UI shares the camera's x and y and lies 10 units ahead of it along +z, far above the
		// run at y 1000.
		GameObject ui = global::Build.Obj("UI", null, new Vector3(0, 1000, 0));

		GameObject bar = global::Build.Quad("ProgressBar", ui, new Vector3(0, -190, 0));
		// The 600-unit bar is centred 190 below the middle, near the bottom edge at -240.
		bar.transform.localScale = new Vector3(600, 20, 1);
		UIProgressBar progressBar = bar.AddComponent<UIProgressBar>();
		// StartPos and EndPos span x -300 to 300, the bar's width, and the small runner starts on
		// StartPos.
		GameObject startPos = global::Build.Obj("StartPos", ui, new Vector3(-300, -150, 0));
		GameObject endPos = global::Build.Obj("EndPos", ui, new Vector3(300, -150, 0));
		GameObject runner = global::Build.Quad("ProgressRunner", ui, new Vector3(-300, -150, 0));
		runner.transform.localScale = new Vector3(48, 48, 1);
		global::Build.Clips(runner, "run", 0.8f);

		GameObject loading = global::Build.Obj("LoadingCtrl", null, Vector3.zero);
		LoadingCtrl loadingCtrl = loading.AddComponent<LoadingCtrl>();
		loadingCtrl.GO_StartPos = startPos;
		loadingCtrl.GO_EndPos = endPos;
		loadingCtrl.GO_PlayerModel = runner;
		loadingCtrl.ProgressBar = progressBar;

		global::Build.Obj("LoadingGameScence", null, Vector3.zero).AddComponent<LoadingGameScence>();

		string[] tipTexts = {
			"Swipe up to jump over low obstacles",
			"Swipe down to slide under high obstacles",
			"Swipe left or right to turn at corners",
			"Tilt the phone to move sideways",
			"Spend your gold in the store to upgrade items"
		};
		GameObject tipRoot = global::Build.Obj("Tips", ui, new Vector3(0, 190, 0));
		// Each tip is a 500 x 40 quad with its text. All tips share the same spot, and TipManager
		// gets them in array order.
		GameObject[] tips = new GameObject[tipTexts.Length];
		for (int i = 0; i < tips.Length; i++)
		{
			tips[i] = global::Build.Quad("Tip" + i, tipRoot, Vector3.zero);
			tips[i].transform.localScale = new Vector3(500, 40, 1);
			tips[i].AddComponent<GUIText>().text = tipTexts[i];
		}
		tipRoot.AddComponent<TipManager>().Tips = tips;

		// The spinner sits at x 360, past the bar's right end at 300.
		GameObject spinner = global::Build.Quad("LoadingSpinner", ui, new Vector3(360, -190, 0));
		spinner.transform.localScale = new Vector3(40, 40, 1);
		spinner.AddComponent<LoadingAnim>();
	}

	static Camera ViewCamera(GameObject parent, string name, Vector3 pos, Vector3 lookAt)
	{
		GameObject go = global::Build.Obj(name, parent, pos);
		go.tag = "MainCamera";
		go.transform.LookAt(lookAt);
		return go.AddComponent<Camera>();
	}
}
