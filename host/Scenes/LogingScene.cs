// Builds the scene "Loging": the title sequence (Loging) and the scene marker (ScenceChange, index 0).
using UnityEngine;

static class LogingScene
{
	public static void Build()
	{
		// The camera looks down +z; Loging places the steps off screen at depth 10.
		GameObject camGo = global::Build.Obj("Main Camera", null, Vector3.zero);
		camGo.tag = "MainCamera";
		Camera cam = camGo.AddComponent<Camera>();

		GameObject root = global::Build.Obj("Loging", null, Vector3.zero);
		Loging loging = root.AddComponent<Loging>();
		loging.MainCamera = cam;

		// Aim positions and sizes; steps 3 to 5 start 2 lower, step 6 fades and zooms in.
		GameObject[] steps = new GameObject[7];
		steps[0] = Step(root, "Step0_Title", new Vector3(0, 3.2f, 10), new Vector3(9, 2.4f, 1));
		steps[1] = Step(root, "Step1_Joystick", new Vector3(-6.5f, -3, 10), new Vector3(2.5f, 2.5f, 1));
		steps[2] = Step(root, "Step2_Obstacle", new Vector3(6, -3, 10), new Vector3(3, 1.5f, 1));
		steps[3] = Step(root, "Step3_Straight", new Vector3(-1.5f, -1, 10), new Vector3(2, 3.5f, 1));
		steps[4] = Step(root, "Step4_LeftTurn", new Vector3(-4, 0.5f, 10), new Vector3(2.5f, 2.5f, 1));
		steps[5] = Step(root, "Step5_RightTurn", new Vector3(1.5f, 0.5f, 10), new Vector3(2.5f, 2.5f, 1));
		steps[6] = Step(root, "Step6_Cart", new Vector3(5, 0.5f, 10), new Vector3(3, 2, 1));
		steps[6].renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
		loging.Go_Steps = steps;

		global::Build.Obj("ScenceChange", null, Vector3.zero).AddComponent<ScenceChange>();
	}

	static GameObject Step(GameObject root, string name, Vector3 pos, Vector3 scale)
	{
		GameObject go = global::Build.Quad(name, root, pos);
		go.transform.localScale = scale;
		return go;
	}
}
