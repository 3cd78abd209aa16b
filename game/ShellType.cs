/// <summary>
/// What a Cannonball does where it lands.
/// </summary>
public enum ShellType
{
    OrdinaryBomb,
    BurningBomb
}
