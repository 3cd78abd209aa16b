/*
 * Collects damage entries, each a small map under "ID" and "damage", in one dictionary that
 * protobuf-net serializes as field 1.
 */
using ProtoBuf;
using System.Collections.Generic;

[ProtoContractAttribute]
public class DamageData
{
    [ProtoMemberAttribute(1, IsRequired = true)]
    public Dictionary<float, Dictionary<string, float>> messages = new Dictionary<float, Dictionary<string, float>>();
    Dictionary<string, float> data;

    public DamageData() { }
    public void setData(float id, float damage)
    {
        data = new Dictionary<string, float>();
        data.Add("ID", id);
        data.Add("damage", damage);

        // The key is the current entry count, so the third call after a clear gets key 2.
        messages.Add(messages.Count, data);
    }
    public void ClearIndex()
    {
        messages.Clear();
    }
}
