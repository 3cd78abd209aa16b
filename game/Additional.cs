/// <summary>
/// Plain data holder pairing a Money amount with a Feats count.
/// </summary>
public class Additional
{
    public int Money;
    public int Feats;
}
