/*
 * Carries a user id and a list of damage records, each an id, a damage amount, an attack name and
 * an owner name. protobuf-net serializes the list as field 1 and the user id as field 2. setData
 * appends one record, getData reads one by index, getCount bounds the loop, and ClearIndex empties
 * the list for reuse.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContractAttribute]
public class NewDamageData
{
    [ProtoMemberAttribute(2, IsRequired = true)]
    public string userID;

    [ProtoContractAttribute]
    struct messages
    {
        [ProtoMemberAttribute(1)]
        public int ID;
        [ProtoMemberAttribute(2)]
        public float Damage;
        [ProtoMemberAttribute(3)]
        public string AttackName;
        [ProtoMemberAttribute(4)]
        public string OwnerName;
    }

    [ProtoMemberAttribute(1, IsRequired = true)]
    List<messages> myMessages = new List<messages>();

    public NewDamageData() { }

    public void setUserID(string userID)
    {
        this.userID = userID;
    }

    public int getCount()
    {
        return myMessages.Count;
    }

	public bool getData(out int id, out float damage, out string attackName, out string ownerName, int index)
    {
        id = 0;
        damage = 0;
        attackName = string.Empty;
        ownerName = string.Empty;

        // An out-of-range index leaves id and damage at 0 and both names empty, and returns false.
        if (index < myMessages.Count)
        {
            id = myMessages[index].ID;
            damage = myMessages[index].Damage;
            attackName = myMessages[index].AttackName;
            ownerName = myMessages[index].OwnerName;

            return true;
        }
        return false;
    }

    public void setData(int id, float damage, string attackName, string ownerName)
    {
        messages data = new messages();
        data.ID = id;
        data.Damage = damage;
        data.AttackName = attackName;
        data.OwnerName = ownerName;

        myMessages.Add(data);
    }

    public void ClearIndex()
    {
        myMessages.Clear();
    }
}
