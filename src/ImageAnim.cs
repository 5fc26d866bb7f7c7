/*
 * Plays a texture sequence on the object's material, showing each frame for FrameInterval; when
 * the sequence wraps, the restart step is held for AnimInterval. With DisplayNoneAfterOneAnim set,
 * each cycle begins on a hidden step where the object is scaled to zero.
 */
using UnityEngine;

public class ImageAnim : MonoBehaviour {


    /// <summary>
    /// This is the index of the hidden step; Update adds one before showing, so a hidden step is
    /// followed by Images[0].
    /// </summary>
    private const int HideImageIndex = -1;

    public Texture2D[] Images;
    public float FrameInterval;
    public float AnimInterval;
    public bool DisplayNoneAfterOneAnim;

    public bool StartFromAnimInterval;

    private float CurrentInterval;

    private int CurrentIndex;

    private int FrameCount;

    private Material CurrentMaterial;

    private Vector3 BakScale;

    private void Start()
    {
        if (StartFromAnimInterval)
        {
            CurrentInterval = AnimInterval;
        }
        else
        {
            CurrentInterval = FrameInterval;
        }

        FrameCount = Images.Length;

        CurrentMaterial = renderer.material;

        BakScale = transform.localScale;

        InitCurrentIndex();
        SetCurrentMaterial();
    }

    private void Update() {
        
        CurrentInterval -= Time.deltaTime;

        if (CurrentInterval < 0)
        {
            CurrentIndex += 1;

            // For example, with FrameInterval 0.1 and AnimInterval 2, the first image or the
            // hidden step stays for 2 seconds before frames advance every 0.1 seconds again.
            if (CurrentIndex >= FrameCount)
            {
                InitCurrentIndex();
                CurrentInterval = AnimInterval;
            }
            else
            {
                CurrentInterval = FrameInterval;
            }
            
            SetCurrentMaterial();
        }
    }

    private void InitCurrentIndex()
    {
        if (DisplayNoneAfterOneAnim)
        {
            CurrentIndex = HideImageIndex;
        }
        else
        {
            CurrentIndex = 0;
        }
    }

    private void SetCurrentMaterial()
    {
        if (CurrentIndex == HideImageIndex)
        {
            transform.localScale = Vector3.zero;
        }
        else
        {
            transform.localScale = BakScale;
            CurrentMaterial.mainTexture = Images[CurrentIndex];
        }
    }
}
