/*
 * Queues PVP attack and unit-creation commands and turns them into JSON messages, and parses
 * incoming create and damage messages into caller-supplied lists. Each outgoing message has the
 * form {"Command":[...]} with short keys per item. Each Get call serializes its queue and then
 * clears it, so every queued command is sent once. Floats are written and read as
 * invariant-culture strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class PVPCommandJsonManage {
    /// <summary>
    /// Outgoing queues are filled by the AddCommand methods and emptied by the matching Get
    /// methods.
    /// </summary>
    public List<AttackItem> Attackitems = new List<AttackItem>();
    public List<CreateItem> CreateItems = new List<CreateItem>();

    public void AddCommandAttack(string AttackerID, int AttackUnitID, string ByAttackerID, int BeingAttacked, float AttackDamage, string AttackTypes) {
        AttackItem attackItem = new AttackItem();
        attackItem.AttackerID = AttackerID;
        attackItem.AttackUnitID = AttackUnitID;
        attackItem.ByAttackerID = ByAttackerID;
        attackItem.BeingAttacked = BeingAttacked;
        attackItem.AttackTypes = AttackTypes;
        attackItem.AttackDamage = AttackDamage;
        Attackitems.Add(attackItem);
    }

    public void AddCommandCreate(string UID, string CreatorID, int UnitID, int TeamID, string instantieName, float PointX, float PointY, float PointZ, float AngleY) {
        CreateItem createItem = new CreateItem();
        createItem.CreatorID = CreatorID;
        createItem.UID = UID;
        createItem.UnitID = UnitID;
        createItem.TeamID = TeamID;
        createItem.instantieName = instantieName;
        createItem.PointX = PointX;
        createItem.PointY = PointY;
        createItem.PointZ = PointZ;
        createItem.AngleY = AngleY;
        CreateItems.Add(createItem);
    }

    /// <summary>
    /// Builds one JSON array item per queued creation with keys CID, UID, IID, TID, IN, PX, PY, PZ
    /// and AY.
    /// </summary>
    public string GetCommandCreate() {
        LitJson.JsonData JsonObject = new LitJson.JsonData();
        LitJson.JsonData commandList = new LitJson.JsonData();
        IDictionary itemJson;
        foreach (CreateItem item in CreateItems) {
            itemJson = new LitJson.JsonData();
            itemJson.Add("CID", item.CreatorID);
            itemJson.Add("UID", item.UID);
            itemJson.Add("IID", item.UnitID);
            itemJson.Add("TID", item.TeamID);
            itemJson.Add("IN", item.instantieName);
            // Invariant culture keeps the decimal point as "." whatever the device locale: 1.5f is
            // written as "1.5", never "1,5".
            itemJson.Add("PX", item.PointX.ToString(CultureInfo.InvariantCulture));
            itemJson.Add("PY", item.PointY.ToString(CultureInfo.InvariantCulture));
            itemJson.Add("PZ", item.PointZ.ToString(CultureInfo.InvariantCulture));
            itemJson.Add("AY", item.AngleY.ToString(CultureInfo.InvariantCulture));

            commandList.Add(itemJson);
        }
        ((IDictionary)JsonObject).Add("Command", commandList);
        // The queue is cleared only after serialization, so items added between two calls appear
        // in the next message.
        CreateItems.Clear();
        return JsonObject.ToJson();
    }

    public string GetCommandAttack() {
        LitJson.JsonData JsonObject = new LitJson.JsonData();
        LitJson.JsonData commandList = new LitJson.JsonData();
        IDictionary itemJson;
        foreach (AttackItem item in Attackitems) {
            itemJson = new LitJson.JsonData();
            itemJson.Add("AID", item.AttackerID);
            itemJson.Add("AUID", item.AttackUnitID);
            itemJson.Add("BAID", item.ByAttackerID);
            itemJson.Add("BUID", item.BeingAttacked);
            itemJson.Add("AT", item.AttackTypes);
            itemJson.Add("AD", item.AttackDamage.ToString(CultureInfo.InvariantCulture));
            commandList.Add(itemJson);
        }
        ((IDictionary)JsonObject).Add("Command", commandList);
        Attackitems.Clear();
        return JsonObject.ToJson();
    }

    /// <summary>
    /// The target list is cleared first, so it holds only this message's units afterwards.
    /// </summary>
    public void ParseCommandCreate(List<CreateUnit> items, string commandJson) {
        items.Clear();
        LitJson.JsonData Message = LitJson.JsonMapper.ToObject(commandJson);
        // The input must have a Command array. A missing key or field, or a value of the wrong
        // JSON type, throws.
        LitJson.JsonData commandList = Message.Inst_Object["Command"];
        string tempString;
        foreach (LitJson.JsonData commandJsonData in (IEnumerable)commandList) {
            CreateUnit createUnit = new CreateUnit();
            createUnit.CreatorID = (string)commandJsonData.Inst_Object["CID"];
            // This reads UID as an int into UnitID and also expects HP and MS. Outgoing create
            // messages carry UID as a string and have no HP or MS, so the input comes in a
            // different format.
            createUnit.UnitID = (int)commandJsonData.Inst_Object["UID"];
            createUnit.TeamID = (int)commandJsonData.Inst_Object["TID"];
            createUnit.instantieName = (string)commandJsonData.Inst_Object["IN"];
            // HP, MS and coordinates arrive as strings and are parsed with the invariant culture,
            // matching the outgoing format.
            tempString = (string)commandJsonData.Inst_Object["HP"];
            createUnit.HP = float.Parse(tempString, CultureInfo.InvariantCulture);
            tempString = (string)commandJsonData.Inst_Object["MS"];
            createUnit.MovementSpeed = float.Parse(tempString, CultureInfo.InvariantCulture);
            tempString = (string)commandJsonData.Inst_Object["PX"];
            createUnit.PointX = float.Parse(tempString, CultureInfo.InvariantCulture);
            tempString = (string)commandJsonData.Inst_Object["PY"];
            createUnit.PointY = float.Parse(tempString, CultureInfo.InvariantCulture);
            tempString = (string)commandJsonData.Inst_Object["PZ"];
            createUnit.PointZ = float.Parse(tempString, CultureInfo.InvariantCulture);
            tempString = (string)commandJsonData.Inst_Object["AY"];
            createUnit.AngleY = float.Parse(tempString, CultureInfo.InvariantCulture);
            items.Add(createUnit);
        }
    }

    /// <summary>
    /// Reads damage results: BUID, BAID and AID identify the units and players involved, and HP is
    /// a string parsed as a float.
    /// </summary>
    public void ParseCommandDamage(List<DamageItem> items, string commandJson) {
        items.Clear();
        LitJson.JsonData Message = LitJson.JsonMapper.ToObject(commandJson);
        LitJson.JsonData commandList = Message.Inst_Object["Command"];
        string tempString;
        foreach (LitJson.JsonData commandJsonData in (IEnumerable)commandList) {
            DamageItem damageItem = new DamageItem();
            damageItem.BeingAttacked = (int)commandJsonData.Inst_Object["BUID"];
            damageItem.ByAttacker = (string)commandJsonData.Inst_Object["BAID"];
            damageItem.AttackerID = (string)commandJsonData.Inst_Object["AID"];
            tempString = (string)commandJsonData.Inst_Object["HP"];
            damageItem.HP = float.Parse(tempString, CultureInfo.InvariantCulture);
            items.Add(damageItem);
        }
    }
}

/// <summary>
/// One queued creation command, written out by GetCommandCreate.
/// </summary>
public class CreateItem {
    public string CreatorID;
    public string UID;
    public int UnitID;
    public int TeamID;
    public string instantieName;
    public float PointX;
    public float PointY;
    public float PointZ;
    public float AngleY;
}

/// <summary>
/// One queued attack command, written out by GetCommandAttack.
/// </summary>
public class AttackItem {
    public string AttackerID;
    public string ByAttackerID;
    public int AttackUnitID;
    public int BeingAttacked;
    public string AttackTypes;
    public float AttackDamage;
}

/// <summary>
/// One parsed damage result, filled by ParseCommandDamage.
/// </summary>
public class DamageItem {
    public string ByAttacker;
    public int BeingAttacked;
    public string AttackerID;
    public float HP;
}

/// <summary>
/// One parsed creation command, filled by ParseCommandCreate.
/// </summary>
public class CreateUnit {
    public string CreatorID;
    public int UnitID;
    public int TeamID;
    public string instantieName;
    public float HP;
    public float MovementSpeed;
    public float PointX;
    public float PointY;
    public float PointZ;
    public float AngleY;
}
