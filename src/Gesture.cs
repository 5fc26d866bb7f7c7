/*
 * Turns a stream of touch or mouse positions into at most one swipe direction per press.
 * TouchBegan sets the anchor point. TouchMoved compares each later point with that same anchor and
 * writes a direction once the distance passes MinDis pixels. GetRestult hands that direction out
 * once and turns off detection until the next TouchBegan.
 */
using UnityEngine;

public class Gesture
{
	public static Gesture Instance;
	
	bool start;
	
	Vector2 LastSwipePoint;
	
	SlideDirction Result;
	
	int MinDis = 15;
	
	public static Gesture GetInstance()
	{
		lock(typeof(Gesture))
		{
			if(Instance == null)
			{
				Instance = new Gesture();
			}
			
			return Instance;
		}
	}
	
	public void Clean()
	{
		this.Result = SlideDirction.None;
	}
	
	/// <summary>
	/// This read consumes the result. It returns the direction once, then None, and clearing start
	/// makes the rest of the same drag produce nothing.
	/// </summary>
	public SlideDirction GetRestult()
	{
		if(this.Result != SlideDirction.None)
		{
			SlideDirction temp = this.Result;
			this.Result = SlideDirction.None;
			this.start = false;
			return temp;
		}
		else
		{
			return SlideDirction.None;	
		}
	}
	
	public void TouchBegan(Vector2 touchPoint)
    {
		this.start = true;
		this.Result = SlideDirction.None;
		this.LastSwipePoint = touchPoint;
    }

    public void TouchMoved(Vector2 touchPoint)
    {
        if (start)
		{
			Vector2 p0 = LastSwipePoint;
			Vector2 p1 = touchPoint;
			
			float dis = Vector2.Distance(p0, p1);
			
			// Moves of 15 pixels or less from the anchor are ignored, so taps and jitter give no
			// direction.
			if(dis <= this.MinDis)
			{
				return; // No Result
			}
			
			// This vector points from the current point back to the anchor, opposite to the
			// finger's motion.
			Vector2 direction = p0 - p1;
			
			direction.Normalize();
			
			// Atan2(1, 0) is 90 degrees, so this gives the standard angle of the vector from the x
			// axis, wrapped into 0 to 360 below. A swipe upward makes the vector point down, at
			// 270, which gives Up. A swipe right points it left, at 180, which gives Right.
			float angle = (Mathf.Atan2(1, 0) - Mathf.Atan2(direction.x, direction.y))* Mathf.Rad2Deg;
			
			if(angle < 0)
			{
				angle = angle + 360;	
			}
			
			// Exactly 45 and 135 fall to Down, and exactly 315 falls to Up, because those checks
			// come first.
			if(angle >= 45 && angle <= 135)
			{
				//Down
				Result = SlideDirction.Down;
			}
			else if(angle >= 225 && angle <= 315)
			{
				// Up
				Result = SlideDirction.Up;
			}
			else if(angle <= 45 || angle >= 315)
			{
				//Left
				Result = SlideDirction.Left;
			}
			else
			{
				//Right
				Result = SlideDirction.Right;
			}
		}
    }

    /// <summary>
    /// Releasing does not clear Result, so a direction found during the drag can still be read
    /// after the finger lifts.
    /// </summary>
    public void TouchEnded(Vector2 touchPoint)
    {
        start = false;
    }
}
