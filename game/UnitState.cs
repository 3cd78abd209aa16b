/// <summary>
/// A unit's or tech's state as UserUnitData.UnitState holds it: ComparisonData sets MEET or NO_MEET
/// from the prerequisites, UserDataParsing writes 4 (UPDATE) while an upgrade timer runs. The
/// values are the numbers the tech tree compares with (2 can unlock, 3 cannot, 4 upgrading).
/// </summary>
public enum UnitState
{
    UNIT_MEET = 2,
    UNIT_NO_MEET = 3,
    UNIT_UPDATE = 4
}
