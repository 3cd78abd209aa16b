/*
 * Gathers move entries, each a map with "ID", "X", "Y" and "Z", under consecutive float keys
 * starting at zero, together with a user id, for protobuf serialization.
 */
using ProtoBuf;
using System.Collections.Generic;

[ProtoContractAttribute]
public class MoveData
{
    [ProtoMemberAttribute(2, IsRequired = true)]
    public string userID;

    [ProtoMemberAttribute(1, IsRequired = true)]
    public Dictionary<float, Dictionary<string, float>> messages = new Dictionary<float, Dictionary<string, float>>();
    Dictionary<string, float> data;

    public MoveData() { }
    public void setUserID(string userID)
    {
        this.userID = userID;
    }
    public void setData(float id, float x, float y, float z)
    {
        data = new Dictionary<string, float>();
        data.Add("ID", id);
        data.Add("X", x);
        data.Add("Y", y);
        data.Add("Z", z);

        // Keys follow the count, so after two calls the next entry gets key 2.
        messages.Add(messages.Count, data);
    }
    public void ClearIndex()
    {
        messages.Clear();
    }
}
