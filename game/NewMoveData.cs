/*
 * Carries a user id and a list of position updates, each an id with X, Y and Z, for protobuf
 * serialization. setData appends, getData reads by index up to getCount, and ClearIndex empties
 * the list so the instance can hold the next batch.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContractAttribute]
public class NewMoveData
{
    [ProtoMemberAttribute(2, IsRequired = true)]
    public string userID;

    [ProtoContractAttribute]
    struct messages
    {
        [ProtoMemberAttribute(1)]
        public int ID;
        [ProtoMemberAttribute(2)]
        public float X;
        [ProtoMemberAttribute(3)]
        public float Y;
        [ProtoMemberAttribute(4)]
        public float Z;
    }

    [ProtoMemberAttribute(1, IsRequired = true)]
    List<messages> myMessages = new List<messages>();

    public NewMoveData() { }

    public void setUserID(string userID)
    {
        this.userID = userID;
    }

    public int getCount()
    {
        return myMessages.Count;
    }

    public bool getData(out int id, out float x, out float y, out float z, int index)
    {
        id = 0;
        x = 0;
        y = 0;
        z = 0;

        // Only indexes below the count are read; any larger index leaves all four outputs at 0 and
        // returns false.
        if (index < myMessages.Count)
        {
            id = myMessages[index].ID;
            x = myMessages[index].X;
            y = myMessages[index].Y;
            z = myMessages[index].Z;

            return true;
        }
        return false;
    }

    public void setData(int id, float x, float y, float z)
    {
        messages data = new messages();
        data.ID = id;
        data.X = x;
        data.Y = y;
        data.Z = z;

        myMessages.Add(data);
    }

    public void ClearIndex()
    {
        myMessages.Clear();
    }
}
