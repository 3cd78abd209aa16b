/// <summary>
/// Weapon of a fixed turret; fixedTurretControl.setBuildingTpye gives each its stats.
/// </summary>
public enum weaponsType
{
    Cannon,
    MachineGun,
    AntiaircraftGun,
    Bunker
}
