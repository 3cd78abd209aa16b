/*
 * Holds a batch of object-spawn records, each a name, an object id, a team id, a position and a Y
 * angle, together with a user id, for protobuf serialization. Callers add records with setData and
 * tag the batch with setUserID. After decoding, records are read back by index, from zero up to
 * getCount, with getData. ClearIndex empties the list so the same instance can be reused for the
 * next batch.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContractAttribute]
public class InstantieData
{
    [ProtoMemberAttribute(2, IsRequired = true)]
    public string userID;

    /// <summary>
    /// This record type is private, but protobuf-net still serializes it because of its contract
    /// attribute, with its members numbered 1 to 7.
    /// </summary>
    [ProtoContractAttribute]
    struct messages
    {
        [ProtoMemberAttribute(1)]
        public string instantieName;
        [ProtoMemberAttribute(2)]
        public int objID;
        [ProtoMemberAttribute(3)]
        public int teamID;
        [ProtoMemberAttribute(4)]
        public float X;
        [ProtoMemberAttribute(5)]
        public float Y;
        [ProtoMemberAttribute(6)]
        public float Z;
        [ProtoMemberAttribute(7)]
        public float AngleY;
    }

    [ProtoMemberAttribute(1, IsRequired = true)]
    List<messages> myMessages = new List<messages>();

    public InstantieData() { }

    public void setUserID(string userID)
    {
        this.userID = userID;
    }

    public int getCount()
    {
        return myMessages.Count;
    }

    public bool getData(out string instantieName, out int objID, out int teamID, out float x, out float y, out float z, out float angleY, int index)
    {
        instantieName = string.Empty;
        objID = 0;
        teamID = 0;
        x = 0f;
        y = 0f;
        z = 0f;
        angleY = 0f;
        // An index at or past the count leaves every output at its default and returns false.
        if (index < myMessages.Count)
        {
            instantieName = myMessages[index].instantieName;
            objID = myMessages[index].objID;
            teamID = myMessages[index].teamID;
            x = myMessages[index].X;
            y = myMessages[index].Y;
            z = myMessages[index].Z;
            angleY = myMessages[index].AngleY;

            return true;
        }
        return false;
    }

    public void setData(string instantieName, int objID, int teamID, float x, float y, float z, float angleY)
    {
        messages data = new messages();
        data.instantieName = instantieName;
        data.objID = objID;
        data.teamID = teamID;
        data.X = x;
        data.Y = y;
        data.Z = z;
        data.AngleY = angleY;

        myMessages.Add(data);
    }

    public void ClearIndex()
    {
        myMessages.Clear();
    }
}
