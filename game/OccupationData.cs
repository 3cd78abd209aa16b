/*
 * Holds a list of occupation records for protobuf serialization, each an owner id, a method name
 * string, a player id and a direction flag. Unlike the sibling data classes, it has no user id
 * field. setData appends, getData reads by index up to getCount, and ClearIndex empties the list.
 */
using ProtoBuf;
using System.Collections.Generic;

[ProtoContractAttribute]
public class OccupationData
{
    [ProtoContractAttribute]
    struct messages
    {
        [ProtoMemberAttribute(1)]
        public int OwnerID;
        [ProtoMemberAttribute(2)]
        public string methodName;
        [ProtoMemberAttribute(3)]
        public string playerID;
        [ProtoMemberAttribute(4)]
        public bool direction;
    }

    [ProtoMemberAttribute(1, IsRequired = true)]
    List<messages> myMessages = new List<messages>();

    public OccupationData() { }

    public int getCount()
    {
        return myMessages.Count;
    }

    /// <summary>
    /// The id output is filled from the record's OwnerID. An index at or past the count leaves
    /// nulls, zero and false, and returns false.
    /// </summary>
    public bool getData(out int id, out string methodName, out string playerID, out bool direction, int index)
    {
        id = 0;
        methodName = null;
        playerID = null;
        direction = false;
        if (index < myMessages.Count)
        {
            id = myMessages[index].OwnerID;
            methodName = myMessages[index].methodName;
            playerID = myMessages[index].playerID;
            direction = myMessages[index].direction;

            return true;
        }
        return false;
    }

    public void setData(int id, string methodName, string playerID, bool direction)
    {
        messages data = new messages();
        data.OwnerID = id;
        data.methodName = methodName;
        data.playerID = playerID;
        data.direction = direction;

        myMessages.Add(data);
    }

    public void ClearIndex()
    {
        myMessages.Clear();
    }
}
