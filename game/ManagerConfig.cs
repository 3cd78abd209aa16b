/// <summary>
/// Match settings; numbers default to 0, feature switches to false.
/// </summary>
public class ManagerConfig
{
    /// <summary>
    /// Player starting funds, set separately from AIstartMoney.
    /// </summary>
    public int startingMoney;
    //军队数量
    public int defaultArmyNumber;
    //ai初始金钱
    public int AIstartMoney;
    //是否消耗
    public bool costMoney;
    //射击功能
    public bool canShooting;
    //射击伤害
    public float shootDamage;
    //射击射速
    public float cycleShoot;
    //轰炸功能
    public bool canBomber;
    //轰炸伤害
    public float bombDamage;
    //轰炸射速
    public float cycleBomb;
    //导弹功能
    public bool canMissle;
    //导弹伤害
    public float missleDamage;
    //导弹射速
    public float cycleMissle;
    //回血功能
    public bool canReHealth;
    //回血血量
    public float reHealth;
    //回血射速
    public float cycleReHealth;
}
