/// <summary>
/// A unit's arm, cast from the unit data's "UnitArmType" number. The numbers follow
/// NetworkTeamControll.teamType: 0 soldiers, 1 tanks, 2 halftracks.
/// </summary>
public enum UnitArmType
{
    UNIT_TYPE_INFANTRY = 0
}
