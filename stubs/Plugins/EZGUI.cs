// Stand-in for the EZ GUI controls (outside code, not here), written from what the game's scripts call:
// buttons and toggles that are pressed, a scroll list, a progress bar and an animated sprite.
using System.Collections.Generic;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS }

	public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

// What the host presses with `tap NAME`.
public abstract class EZControl : MonoBehaviour
{
	List<EZInputDelegate> inputDelegates = new List<EZInputDelegate>();

	public void AddInputDelegate(EZInputDelegate del) { inputDelegates.Add(del); }

	public virtual void Press()
	{
		POINTER_INFO info = new POINTER_INFO();
		info.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		foreach (EZInputDelegate del in inputDelegates.ToArray())
			del(ref info);
	}
}

// A pressed button calls Method on Target.
public class UIButton : EZControl
{
	public MonoBehaviour Target;
	public string Method;

	public override void Press()
	{
		base.Press();
		if (Target != null && !string.IsNullOrEmpty(Method))
			Target.SendMessage(Method);
	}
}

public class UIStateToggleBtn : EZControl
{
	public void SetToggleState(int s) { }
}

public class UIListItem : EZControl { }

public class UIScrollList : MonoBehaviour
{
	public UIListItem SelectedItem;
}

public class UIProgressBar : MonoBehaviour
{
	public float Value;
}

// An animated sprite: PlayAnim runs animation index for its length of game time.
public class PackedSprite : MonoBehaviour
{
	public float[] AnimLengths = { 0.5f };
	float playingUntil = -1;

	public void PlayAnim(int index)
	{
		playingUntil = Time.time + AnimLengths[Mathf.Min(index, AnimLengths.Length - 1)];
	}

	public bool IsAnimating() { return Time.time < playingUntil; }
}
