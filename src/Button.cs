/*
 * Makes a menu button react to a pointer collider tagged CLICK. Entering sets this button as the
 * single static CurrentButton, swaps in the pressed texture and grows it toward 1.3 times its
 * starting scale, and leaving shrinks it back. A static handler on MenuEvent.ClickEvent clicks
 * whichever button is current when a release arrives, and PerformClick picks the SystemControl
 * action from the button's own tag.
 */
using UnityEngine;

public class Button : MonoBehaviour {

    /// <summary>
    /// This is shared by all buttons, so only one counts as pressed at a time; it is cleared on
    /// exit or click.
    /// </summary>
    private static Button CurrentButton;

    public Menu Menu;

    public SystemControl SystemControlIns;
    public static MusicManager MusicManagerIns;


    public Texture2D Image_Down;
    public Texture2D Image_Normal;

    private ButtonState CurrentState;
    private Vector3 Image_NormalScale;

    private float CurrentScale;

    /// <summary>
    /// The static constructor subscribes once for the whole class, so one handler serves every
    /// instance.
    /// </summary>
    static Button()
    {
        MenuEvent.ClickEvent += HandleMenuEventClickEvent;
    }

    private static void HandleMenuEventClickEvent(MenuEvent e)
    {
        if (e.EventState == MenuEventState.Up && CurrentButton != null)
        {
            CurrentButton.PerformClick();
        }
    }

    private void Start()
    {
        Image_NormalScale = transform.localScale;
        CurrentScale = 1;

        CurrentState = ButtonState.Normal;

        if (SystemControlIns == null)
        {
            SystemControlIns = SystemControl.Instance;
        }

        if (MusicManagerIns == null)
        {
            MusicManagerIns = MusicManager.Instance;
        }
    }

    private void Update()
    {
        if (CurrentState == ButtonState.Normal)
        {
            // Scale changes by one unit per second, so going from 1.3 back to 1 takes about 0.3
            // seconds; the clamp stops it from overshooting.
            if (CurrentScale > 1)
            {
                CurrentScale -= Time.deltaTime;
                if (CurrentScale <= 1)
                {
                    CurrentScale = 1;
                }

                transform.localScale = new Vector3(Image_NormalScale.x * CurrentScale, Image_NormalScale.y * CurrentScale, Image_NormalScale.z * CurrentScale);
            }

        }
        else if (CurrentState == ButtonState.TouchIn)
        {
            if (CurrentScale < 1.3f)
            {

                CurrentScale += Time.deltaTime;
                if (CurrentScale >= 1.3f)
                {
                    CurrentScale = 1.3f;
                }
                transform.localScale = new Vector3(Image_NormalScale.x * CurrentScale, Image_NormalScale.y * CurrentScale, Image_NormalScale.z * CurrentScale);
            }
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "CLICK")
        {
            if (CurrentButton != this)
            {
                CurrentButton = this;
            }

            SetDown();
        }

    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "CLICK")
        {

            // The shared reference is only cleared if it still points here, so leaving this button
            // does not drop another button that was entered meanwhile.
            if (CurrentButton == this)
            {
                CurrentButton = null;
            }

            SetNormal();

        }
    }

    private void SetNormal()
    {
        CurrentState = ButtonState.Normal;
        gameObject.renderer.material.mainTexture = Image_Normal;
        if (gameObject.tag == "BTNSTART")
        {
            Menu.JuanZhuBackLight.animation.Play("JuanZhuBackLightHide");
        }
    }
    private void SetDown()
    {
        CurrentState = ButtonState.TouchIn;
        gameObject.renderer.material.mainTexture = Image_Down;

        if (gameObject.tag == "BTNSTART")
        {
            Menu.JuanZhuBackLight.animation.Play("JuanZhuBackLight");
        }
    }

    public void PerformClick()
    {
        // Resetting before dispatch returns the button to its normal texture and ensures a later
        // release cannot repeat the click.
        CurrentButton.SetNormal();
        CurrentButton = null;

        MusicManagerIns.PlayButtonClick();

        // Tags other than these five only play the click sound.
        if (this.tag == "BTNSTART")
        {
            SystemControlIns.DoStartGame();
        }
        else if (this.tag == "BTNPAUSE")
        {
            SystemControlIns.PauseGame();
        }
        else if (this.tag == "BTNRETURNGAME")
        {
            SystemControlIns.ReturnGame();
        }
        else if (this.tag == "BTNMAINMENU")
        {
            SystemControlIns.LoadMainMenu();
        }
        else if (this.tag == "BTNNEWGAME")
        {
            SystemControlIns.LoadNewGame();
        }
    }
}
