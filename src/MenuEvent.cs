/*
 * Turns mouse or first-touch input into menu events. Each frame it sets EventState, moves this
 * object to the pointer's world position through ForeCamera at a fixed depth, and raises the
 * static ClickEvent, so buttons react through trigger contact. On mouse release the object is
 * parked at x -100.
 */
using UnityEngine;

public class MenuEvent : MonoBehaviour {

    public const string Menu_Start = "MENU_START";

    public MenuEventState EventState;

    public static event delegate_MenuEvent ClickEvent;

    public SystemControl SystemControlIns;

    public Camera ForeCamera;

    private float defaultZ;

    private void Start()
    {
        Vector3 startScreenPos = ForeCamera.WorldToScreenPoint(transform.position);

        // The starting screen depth is reused for every pointer position, which keeps the object
        // on one plane in front of ForeCamera.
        defaultZ = startScreenPos.z;
        
        EventState = MenuEventState.None;

        if (SystemControlIns == null)
        {
            SystemControlIns = SystemControl.Instance;
        }
    }

    private void Update()
    {
        // Mouse input is checked first, so touches are read only in frames with no mouse button
        // activity.
        if (Input.GetMouseButtonDown(0))
        {
            EventState = MenuEventState.Down;
            SetPosition(Input.mousePosition);

            if (ClickEvent != null)
            {
                ClickEvent(this);
            }
        }
        else if (Input.GetMouseButton(0))
        {
            EventState = MenuEventState.Move;
            SetPosition(Input.mousePosition);
            if (ClickEvent != null)
            {
                ClickEvent(this);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            EventState = MenuEventState.Up;
            SetPosition(Input.mousePosition);
            if (ClickEvent != null)
            {
                ClickEvent(this);
            }

            // Parking happens after the Up event, so the button under the pointer is still
            // CurrentButton when the click is dispatched.
            HideEventTrigerGo();
        }
        else if (Input.touchCount > 0)
        {
            Touch finger = Input.touches[0];
            SetPosition(finger.position);
            if (finger.phase == TouchPhase.Began)
            {
                EventState = MenuEventState.Down;

                if (ClickEvent != null)
                {
                    ClickEvent(this);
                }
            }
            else if (finger.phase == TouchPhase.Moved || finger.phase == TouchPhase.Stationary)
            {
                EventState = MenuEventState.Move;
                if (ClickEvent != null)
                {
                    ClickEvent(this);
                }
            }
            else
            {
                // Ended and Canceled count as Up; unlike the mouse path, this path does not park the
                // object.
                EventState = MenuEventState.Up;
                if (ClickEvent != null)
                {
                    ClickEvent(this);
                }
            }
        }
        else
        {
            EventState = MenuEventState.None;
        
        }
    }

    private void SetPosition(Vector3 screenPos)
    {
        screenPos.z = defaultZ;

        transform.position = ForeCamera.ScreenToWorldPoint(screenPos);

    }

    public void HideEventTrigerGo()
    {
        Vector3 lpos = transform.position;
        lpos.x = -100;

        transform.position = lpos;
    }
}
