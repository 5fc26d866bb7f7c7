/*
 * Shows the mean frame rate over each UpdateInterval seconds on a GUIText and also publishes it as
 * an integer in the static CurrentFPS.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
	public static int CurrentFPS;
	
	public float UpdateInterval = 0.5f;

    private float accum = 0; // FPS accumulated over the interval 
    private float frames = 0; // Frames drawn over the interval 
    private float timeleft; // Left time for current interval
	
	public GUIText GuiText;
		
	void Start()
	{
        if (GuiText == null)
			GuiText = this.GetComponent<GUIText>();

        timeleft = UpdateInterval;
	}
	
	void Update()
	{
		this.timeleft -= Time.deltaTime;
		
        // Adds each frame's instant rate, scaled by timeScale. For example, three frames of 0.02 s
        // at timeScale 1 add 50 each, and the mean shown is 150/3 = 50.
        this.accum += Time.timeScale / Time.deltaTime;
		this.frames++;
		
		if (timeleft <= 0f)
		{
			this.GuiText.text = "" + (this.accum / this.frames).ToString("f2");
			// The value is parsed back from the two-decimal text and truncated, so "59.87" becomes
			// 59.
			FPS.CurrentFPS = (int)(float.Parse(this.GuiText.text));
			this.timeleft = this.UpdateInterval;
            this.accum = 0f;
            this.frames = 0f;
        }
	}
}
