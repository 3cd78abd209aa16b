/// <summary>
/// Plain data record holding a Unit string and two integer values.
/// </summary>
public class LevelConfigData
{
    public string Unit;
    //等级
    public int Leve;
    //数量
    public int Number;
}
