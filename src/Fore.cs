/*
 * Handles a foreground layer that starts lifted by its own height. While the game is Normal or
 * PrepareRun, it slides back down to its original position and scrolls its texture sideways after
 * direction changes, like the far background but at half the budget and rate. Once the main
 * camera's x rotation is between 40 and 50 degrees, the descent speed doubles and the camera
 * clears to a solid colour.
 */
using UnityEngine;

public class Fore :MonoBehaviour
{
    public Camera MainCamera;
    public PlayerControl PlayerControlIns;
    public Transform transfarscence;

    public float AimAlpha = 0;

    public SystemControl SystemControlIns;

    private float xDis = 0;

    private Vector2 offset;

    private Vector3 OriPosition;

    private bool UseLowSpeed = false;

    private void Start()
    {
        offset = transfarscence.renderer.material.GetTextureOffset("_MainTex");

        // The original position is the rest point that Update descends back to.
        OriPosition = transform.position;
        Vector3 lpos = OriPosition;
        lpos.y += transform.localScale.y;
        transform.position = lpos;

        PlayerControlIns.Event_ChangeDirection += HandlePlayerControlInsEvent_ChangeDirection;
        UseLowSpeed = true;
    }

    private void HandleMoveToStartAim()
    {
        ToAlpha(1);

    }

    private void HandlePlayerControlInsEvent_ChangeDirection(SlideDirction newDirection, Vector3 pos, bool createturn)
    {
        if (newDirection == SlideDirction.Left)
        {
            xDis = 0.05f;
        }
        else if (newDirection == SlideDirction.Right)
        {
            xDis = -0.05f;
        }

    }

    private void Update()
    {

        if (SystemControlIns.CurrentState == GameState.Normal || SystemControlIns.CurrentState == GameState.PrepareRun)
        {
            if (xDis != 0)
            {
                offset = transfarscence.renderer.material.GetTextureOffset("_MainTex");
                // This is half the far layer's rate; at 250 seconds each frame moves 0.05, the
                // whole budget.
                float adis = Time.time / 5000;
                if (xDis > 0)
                {
                    xDis -= adis;
                    if (xDis < 0)
                    {
                        adis += xDis;
                        xDis = 0;
                    }

                    offset.x -= adis;
                }
                else
                {
                    xDis += adis;
                    if (xDis > 0)
                    {
                        adis -= xDis;
                        xDis = 0;
                    }

                    offset.x += adis;
                }

                transfarscence.renderer.material.SetTextureOffset("_MainTex", offset);
            }

            if (transform.position.y > OriPosition.y)
            {
                float descentSpeed = 0;
                // The layer descends at 1.5 units per second until the camera check below turns
                // UseLowSpeed off, then at 3.
                if (UseLowSpeed)
                {
                    descentSpeed = 1.5f;
                }
                else
                {
                    descentSpeed = 3.0f;
                }
                Vector3 lPos = transform.position;
                lPos.y -= Time.deltaTime * descentSpeed;
                if (lPos.y <= OriPosition.y)
                {
                    lPos.y = OriPosition.y;
                }
                transform.position = lPos; 
            }
        }

        // This check runs in every game state, and once UseLowSpeed is off nothing here turns it
        // back on.
        if (MainCamera.transform.eulerAngles.x >= 40 && MainCamera.transform.eulerAngles.x <= 50)
        {
            UseLowSpeed = false;
            MainCamera.clearFlags = CameraClearFlags.SolidColor;
        }


    }

    public void ToAlpha(float alpha)
    {
        AimAlpha = alpha;
    }

}
