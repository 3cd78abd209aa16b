using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class PVPCommandJsonManage {
    public List<AttackItem> Attackitems = new List<AttackItem>();
    public List<CreateItem> CreateItems = new List<CreateItem>();

    public void AddCommandAttack(string AttackerID, int AttackUnitID, string ByAttackerID, int BeingAttacked, float AttackDamage, string AttackTypes) {
        AttackItem ap = new AttackItem();
        ap.AttackerID = AttackerID;
        ap.AttackUnitID = AttackUnitID;
        ap.ByAttackerID = ByAttackerID;
        ap.BeingAttacked = BeingAttacked;
        ap.AttackTypes = AttackTypes;
        ap.AttackDamage = AttackDamage;
        Attackitems.Add(ap);
    }

    public void AddCommandCreate(string UID, string CreatorID, int UnitID, int TeamID, string instantieName, float PointX, float PointY, float PointZ, float AngleY) {
        CreateItem ap = new CreateItem();
        ap.CreatorID = CreatorID;
        ap.UID = UID;
        ap.UnitID = UnitID;
        ap.TeamID = TeamID;
        ap.instantieName = instantieName;
        ap.PointX = PointX;
        ap.PointY = PointY;
        ap.PointZ = PointZ;
        ap.AngleY = AngleY;
        CreateItems.Add(ap);
    }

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
            itemJson.Add("PX", item.PointX.ToString(CultureInfo.InvariantCulture));
            itemJson.Add("PY", item.PointY.ToString(CultureInfo.InvariantCulture));
            itemJson.Add("PZ", item.PointZ.ToString(CultureInfo.InvariantCulture));
            itemJson.Add("AY", item.AngleY.ToString(CultureInfo.InvariantCulture));

            commandList.Add(itemJson);
        }
        ((IDictionary)JsonObject).Add("Command", commandList);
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

    public void ParseCommandCreate(List<CreateUnit> items, string commandJson) {
        items.Clear();
        LitJson.JsonData Message = LitJson.JsonMapper.ToObject(commandJson);
        LitJson.JsonData commandList = Message.Inst_Object["Command"];
        string tempString;
        foreach (LitJson.JsonData commandJsonData in (IEnumerable)commandList) {
            CreateUnit ci = new CreateUnit();
            ci.CreatorID = (string)commandJsonData.Inst_Object["CID"];
            ci.UnitID = (int)commandJsonData.Inst_Object["UID"];
            ci.TeamID = (int)commandJsonData.Inst_Object["TID"];
            ci.instantieName = (string)commandJsonData.Inst_Object["IN"];
            tempString = (string)commandJsonData.Inst_Object["HP"];
            ci.HP = float.Parse(tempString, CultureInfo.InvariantCulture);
            tempString = (string)commandJsonData.Inst_Object["MS"];
            ci.MovementSpeed = float.Parse(tempString, CultureInfo.InvariantCulture);
            tempString = (string)commandJsonData.Inst_Object["PX"];
            ci.PointX = float.Parse(tempString, CultureInfo.InvariantCulture);
            tempString = (string)commandJsonData.Inst_Object["PY"];
            ci.PointY = float.Parse(tempString, CultureInfo.InvariantCulture);
            tempString = (string)commandJsonData.Inst_Object["PZ"];
            ci.PointZ = float.Parse(tempString, CultureInfo.InvariantCulture);
            tempString = (string)commandJsonData.Inst_Object["AY"];
            ci.AngleY = float.Parse(tempString, CultureInfo.InvariantCulture);
            items.Add(ci);
        }
    }

    public void ParseCommandDamage(List<DamageItem> items, string commandJson) {
        items.Clear();
        LitJson.JsonData Message = LitJson.JsonMapper.ToObject(commandJson);
        LitJson.JsonData commandList = Message.Inst_Object["Command"];
        string tempString;
        foreach (LitJson.JsonData commandJsonData in (IEnumerable)commandList) {
            DamageItem ci = new DamageItem();
            ci.BeingAttacked = (int)commandJsonData.Inst_Object["BUID"];
            ci.ByAttacker = (string)commandJsonData.Inst_Object["BAID"];
            ci.AttackerID = (string)commandJsonData.Inst_Object["AID"];
            tempString = (string)commandJsonData.Inst_Object["HP"];
            ci.HP = float.Parse(tempString, CultureInfo.InvariantCulture);
            items.Add(ci);
        }
    }
}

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

public class AttackItem {
    public string AttackerID;
    public string ByAttackerID;
    public int AttackUnitID;
    public int BeingAttacked;
    public string AttackTypes;
    public float AttackDamage;
}

public class DamageItem {
    public string ByAttacker;
    public int BeingAttacked;
    public string AttackerID;
    public float HP;
}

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
