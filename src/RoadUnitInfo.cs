/// <summary>
/// Plain data object, not a component, pairing a prefab GameObject with a RoadUnitType value.
/// </summary>
public class RoadUnitInfo {
    public UnityEngine.GameObject Prefab;
    public RoadUnitType RoadUnitType;
}
