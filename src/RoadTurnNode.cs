/// <summary>
/// Unity component that stores two Straight references, one for the right side and one for the
/// left.
/// </summary>
public class RoadTurnNode : UnityEngine.MonoBehaviour {
    public Straight RightStraight;
    public Straight LeftStraight;
}
