/// <summary>
/// Buff kinds, with a single member explicitly pinned to zero.
/// </summary>
public enum AttributeBuffType
{
    BUFF_TYPE_EXHILARANT  = 0
}
