/*
 * Drives a background quad. A player direction change sets a scroll budget of 0.1, which Update
 * spends by sliding the material's main texture offset sideways, while the quad's local y and z
 * rise toward AimY and AimZ at fixed speeds until they reach them.
 */
using UnityEngine;

public class FarScence : MonoBehaviour
{
    private bool enableMove = false;
    public PlayerControl PlayerControlIns;

    private float xDis = 0;

    private Vector2 offset;

    public float AimY;

    public float AimZ;

    private int TaskIndex = 0;

    public Transform transfarscence;

    private float TaskIndex0Y = 2.6f;
    private float TaskIndex1Y = 2.2f;

    private void Start()
    {
        offset = transfarscence.renderer.material.GetTextureOffset("_MainTex");
        PlayerControlIns.Event_ChangeDirection += HandlePlayerControlInsEvent_ChangeDirection;

        TaskIndex = 0;
    }

    /// <summary>
    /// Left gives a positive budget that scrolls the texture toward smaller x, and Right a negative
    /// one toward larger x; other directions leave the budget unchanged.
    /// </summary>
    private void HandlePlayerControlInsEvent_ChangeDirection(SlideDirction newDirection, Vector3 pos,bool createturn)
    {
        if (newDirection == SlideDirction.Left)
        {
            xDis = 0.1f;
        }
        else if (newDirection == SlideDirction.Right)
        {
            xDis = -0.1f;
        }

    }

    private void Update()
    {
        if (xDis != 0)
        {
            offset = transfarscence.renderer.material.GetTextureOffset("_MainTex");
            // The step grows with elapsed game time; at 250 seconds it is 0.1, so a whole turn's
            // budget is spent in a single frame.
            float adis = Time.time / 2500;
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

        // y rises one unit per second and is clamped to stop exactly at AimY; nothing here moves
        // it back down.
        if (transfarscence.localPosition.y < AimY)
        {
            Vector3 lPos = transfarscence.localPosition;
            lPos.y +=  Time.deltaTime * 1f;
            if (lPos.y > AimY)
            {
                lPos.y = AimY;
            }

            transfarscence.localPosition = lPos;
        }

        if (transfarscence.localPosition.z < AimZ)
        {
            Vector3 lPos = transfarscence.localPosition;
            lPos.z += Time.deltaTime * 0.6f;
            if (lPos.z > AimZ)
            {
                lPos.z = AimZ;
            }

            transfarscence.localPosition = lPos;
        }
    }

    public void DoMove(int dir)
    {
        enableMove = true;
    }
}
