/*
 * Carries a user id and a list of records, each an int id with X, Y and Z floats, laid out the
 * same way as NewMoveData for protobuf serialization. Records go in with setData and come out by
 * index with getData.
 */
using ProtoBuf;
using System.Collections.Generic;

[ProtoContractAttribute]
public class TestData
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

    public TestData() { }

    public void setUserID(string userID)
    {
        this.userID = userID;
    }

    public int getCount()
    {
        return myMessages.Count;
    }

	public bool getData(out int id, out float x, out float y, out float z,int index)
    {
        id = 0;
        x = 0;
        y = 0;
        z = 0;

        // Reads only when the index is below getCount; otherwise all outputs stay 0 and the result
        // is false.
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

    /// <summary>
    /// Empties the records but keeps userID.
    /// </summary>
    public void ClearIndex()
    {
        myMessages.Clear();
    }
}
