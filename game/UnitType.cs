/// <summary>
/// A squad unit's role. The default is a follower; teamControl marks one unit as leader.
/// </summary>
public enum UnitType
{
    UNIT_TYPE_FOLLOWER = 0,
    UNIT_TYPE_LEADER = 1
}
