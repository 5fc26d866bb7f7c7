/*
 * Keeps a chaser model trailing the player. Each frame it mirrors the player's pose (lying down,
 * jumping or running) in its own animation, moves toward a point behind the player shifted by
 * lane, and copies the player's rotation. Init must be called first: it sets the lifetime and
 * places the chaser at distance 2.5. LiveTime counts down only in Normal; in the final three
 * seconds the gap widens, and at zero the object deactivates itself. During QueryRevive the
 * distance snaps to 0.5, so the chaser closes in.
 */
using UnityEngine;

public class PlayerCatcher : MonoBehaviour {

    public SystemControl SystemControlIns;
    public PlayerLocationAlign CurrentAlign;
    public GameObject GO_Model;
    public GameObject GO_Player;
    public const string Str_AnimName_Run = "run";
    public const string Str_AnimName_LieDown = "tang";
    public const string Str_AnimName_Jump = "jump";

    private Player Cls_Player;
    private Transform Trans_Player;
    private float LiveTime;
    private float Distance;

    public float disX;

    void Start()
    {
        // Random clip speeds keep each chaser from moving in lockstep with the player.
        GO_Model.animation[Str_AnimName_LieDown].speed = Random.Range(0.8f, 1.3f);
        GO_Model.animation[Str_AnimName_Jump].speed = Random.Range(0.8f, 1.3f);
        GO_Model.animation[Str_AnimName_Run].speed = Random.Range(1.2f, 2.0f);
    }

    void Update()
    {
        Player p = GetPlayer();
        if (p != null)
        {
            if (p.IsLieDown())
            {
                GO_Model.animation.Play(Str_AnimName_LieDown);        
            }
            else  if (p.IsInAir())
            {
                GO_Model.animation.Play(Str_AnimName_Jump);
            }
            else
            {
                GO_Model.animation.Play(Str_AnimName_Run);
            }
        }

        if (SystemControlIns.CurrentState == GameState.QueryRevive)
        {
            Distance = 0.5f;
        }

        Vector3 originPos = GO_Player.transform.position;
        Vector3 newPos = GetNewBackPos(originPos, CurrentAlign);
        if (SystemControlIns.CurrentState == GameState.Normal)
        {
            LiveTime -= Time.deltaTime;
        }
        // The step limit is the player's max speed minus 3 units per frame, not scaled by
        // deltaTime.
        Vector3 moveToPos = Vector3.MoveTowards(transform.position, newPos,  GetPlayer().GetMaxSpeed() - 3.0f);
        transform.position = moveToPos;
        transform.localEulerAngles = GO_Player.transform.localEulerAngles;

        if (LiveTime < 0.0f)
        {
            gameObject.SetActiveRecursively(false);
            Distance = 2.5f;
        }
        else if (LiveTime < 3.0f)
        {
            // Widens the gap by 0.5 units per second, so Distance goes from 2.5 to about 4.0 over
            // the final three seconds.
            Distance += Time.deltaTime*0.5f;
        }
    }
   public void Init(float liveTime)
    {
        LiveTime = liveTime;
        Vector3 originPos = GO_Player.transform.position;
        Vector3 newPos = GetNewBackPos(originPos, CurrentAlign);
        transform.position = newPos;
        transform.localEulerAngles = GO_Player.transform.localEulerAngles;
        Distance = 2.5f;
    }

    Vector3 GetNewBackPos(Vector3 pos, PlayerLocationAlign align)
    {
        // The back offset is Distance times disX. For example, Distance 2.5 and disX 2 place the
        // point 5 units behind the player, and Left or Right adds a half-unit sideways shift.
        pos += GO_Player.transform.TransformDirection(Vector3.back) * Distance*disX;
        if (align == PlayerLocationAlign.Left)
        {
            pos += GO_Player.transform.TransformDirection(Vector3.left) * 0.5f;
        }
        else if (align == PlayerLocationAlign.Right)
        {
            pos += GO_Player.transform.TransformDirection(Vector3.right) * 0.5f;
        }

        return pos;
    }

    Player GetPlayer()
    {
        if (Cls_Player == null)
        {
            Cls_Player = GO_Player.GetComponent<Player>();
        }
        return Cls_Player;
    }
}
