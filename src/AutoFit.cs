/*
 * Scales the object's x and y once at start by screen width over 320, so a 640-pixel-wide screen
 * doubles both.
 */
using UnityEngine;

public class AutoFit : MonoBehaviour {


    private void Start()
    {
        float width = Screen.width;
        float height = Screen.height;

        Vector3 lscale = transform.localScale;
        lscale.x = (width / 320) * lscale.x;
        lscale.y = (width / 320) * lscale.y;

        transform.localScale = lscale;

    }
}
