/*
 * Carries a user id and a list of attack records for protobuf serialization. Each record links one
 * id to a rival id and a rival player id, with a move-to-attack flag. setData appends records in
 * the order given, and getData reads them back by index in a loop bounded by getCount. ClearIndex
 * resets the batch.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContractAttribute]
public class NewAttackData
{
    [ProtoMemberAttribute(2, IsRequired = true)]
    public string userID;

    [ProtoContractAttribute]
    struct messages
    {
        [ProtoMemberAttribute(1)]
        public int myID;
        [ProtoMemberAttribute(2)]
        public int rivalID;
        [ProtoMemberAttribute(3)]
        public bool moveToAttack;
        [ProtoMemberAttribute(4)]
        public string rivalplayerID;
    }

    [ProtoMemberAttribute(1, IsRequired = true)]
    List<messages> myMessages = new List<messages>();

    public NewAttackData() { }

    public void setUserID(string userID)
    {
        this.userID = userID;
    }

    public int getCount()
    {
        return myMessages.Count;
    }

    /// <summary>
    /// The parameter order differs from the record: the rival player string comes before the
    /// numeric rival id. An index at or past getCount yields zeros, a null player id and false.
    /// </summary>
    public bool getData(out int myID, out string rivalplayerID, out int rivalID, out bool moveAttack, int index)
    {
        myID = 0;
        rivalID = 0;
        rivalplayerID = null;
        moveAttack = false;

        if (index < myMessages.Count)
        {
            myID = myMessages[index].myID;
            rivalID = myMessages[index].rivalID;
            rivalplayerID = myMessages[index].rivalplayerID;
            moveAttack = myMessages[index].moveToAttack;

            return true;
        }
        return false;
    }

    public void setData(int myID, string rivalplayerID, int rivalID, bool moveAttack)
    {
        messages data = new messages();
        data.myID = myID;
        data.rivalID = rivalID;
        data.rivalplayerID = rivalplayerID;
        data.moveToAttack = moveAttack;

        myMessages.Add(data);
    }

    public void ClearIndex()
    {
        myMessages.Clear();
    }
}
