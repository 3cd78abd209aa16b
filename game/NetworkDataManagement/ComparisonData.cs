/*
 * Builds the requirement text shown for each entry in presCollection and decides whether the
 * player meets that entry's conditions. For each UID, ContrastPre lists the required units (with
 * their extended attributes through ContrastUnit) and the required sciences (through
 * ContrastScience) as rich text. Levels that are met are coloured #09F738 and unmet ones #EE1111.
 * The text goes into userUnitData[UID].PreData, and UnitState becomes UNIT_MEET or UNIT_NO_MEET
 * unless it is already UNIT_UPDATE. userUnitData must already hold the UnlockState and Level
 * values that UserDataParsing writes. Every UID, prerequisite key and extend key looked up must be
 * present, or the indexer throws KeyNotFoundException.
 */
using System.Collections.Generic;

namespace NetworkDataManagement
{
public class ComparisonData
{
    private static Dictionary<string, int> kr;

    public ComparisonData(Dictionary<string, preconditions> presCollection,Dictionary<string, UserUnitData> userUnitData,
        Dictionary<string, int> userResourceData)
    {
        DataParsing(presCollection, userUnitData,userResourceData);
    }

    private void DataParsing(Dictionary<string, preconditions> presCollection, Dictionary<string, UserUnitData> userUnitData,
                                 Dictionary<string, int> userResourceData)
    {
        // Each UID is checked on its own, starting from a null message, so no text carries over
        // between entries.
        foreach (KeyValuePair<string, preconditions> item in presCollection)
        {
            string UID = item.Key;
            string preMessage = null;
            // preMessage starts as null. String concatenation treats null as empty, so the first
            // append yields "\n" plus the heading.
            ContrastPre(UID,ref preMessage, presCollection, userUnitData);
        }                                        
    }
    //对比资源消耗，减少客户端数据更新工作量，暂不加入
    private void ContrastResource(string UID, ref string preMessage,Dictionary<string, preconditions> presCollection, Dictionary<string, UserUnitData> userUnitData)
    {
    }
    //更新型单位的消耗先不用考虑，默认为所有研究到最低级别的单位是满足条件的
    private void ContrastPre(string UID, ref string preMessage, Dictionary<string, preconditions> presCollection, Dictionary<string, UserUnitData> userUnitData)
    {
        bool Conform = true;
        // Conform stays true unless one of the two checks fails, so an entry that has neither
        // units nor sciences counts as met.
        if (presCollection[UID].IsHaveUnit)
        {
            preMessage = preMessage + "\n" + multiLanguageText.instance.Get("MENU_FOLLOWING_UNIT") + ":";
			if (!ContrastUnit(ref preMessage, presCollection[UID], userUnitData))
                Conform = false;
        }
        if (presCollection[UID].IsHaveScience)
        {
            preMessage = preMessage + "\n" + multiLanguageText.instance.Get("MENU_FOLLOWING_TECH") + ":";
			if (!ContrastScience(ref preMessage, presCollection[UID].SciencePre,userUnitData))
                Conform = false;
        }
        //未录入条件的单位
        if(string.IsNullOrEmpty(preMessage))
        {
            // An entry with no recorded conditions gets the placeholder "no" rather than a null or
            // empty PreData.
            preMessage="no";
        }
        userUnitData[UID].PreData = preMessage;
        // A unit whose development is running (marked UNIT_UPDATE by UserDataParsing) keeps that
        // state, whatever this check finds.
        if(userUnitData[UID].UnitState != (int)UnitState.UNIT_UPDATE)
        {
            if(Conform)
            userUnitData[UID].UnitState= (int)UnitState.UNIT_MEET;
            else
                userUnitData[UID].UnitState = (int)UnitState.UNIT_NO_MEET;
        }
    }
    /// <summary>
    /// Maps one of the four extend suffixes to its localized attribute label. Any other key gives
    /// an empty string.
    /// </summary>
    private string GetExtendName(string key)
    {
        switch(key)
        {
                        case "E001":
                return multiLanguageText.instance.Get("MENU_ATTACK");
                        case "E002":
                return multiLanguageText.instance.Get("MENU_DEFENSE");
                        case "E003":
                return multiLanguageText.instance.Get("MENU_HEALTH");
                        case "E004":
                return multiLanguageText.instance.Get("MENU_SPEED");
                        default:
                return string.Empty;
        }
    }
    //附加属性，要判断属性大的是全没解锁，还是有部分解锁（跳过解锁的），并分别给提示。
    private bool ContrastUnit(ref string preMessage,preconditions presCollection, Dictionary<string, UserUnitData> userUnitData)
    {
        // The order of this array sets the order in which attribute lines appear under each
        // prerequisite unit.
        string[] extendSuffixes = new string[4] { "E001", "E002", "E003", "E004" };
        bool Conform = true;
        foreach (KeyValuePair<string, int> itemPre in presCollection.UnitPre)
        {
            //前置单位的状态
            bool CheckExtend = true;
            // A locked prerequisite (UnlockState 0) makes the whole line red and turns off the
            // per-attribute level checks below.
            if (userUnitData[itemPre.Key].UnlockState == 0)
            {
                Conform = false;
                CheckExtend = false;
                preMessage += "\n<color=#EE1111>" + multiLanguageText.instance.Get("MENU_NOT_UNLOCK") + " -- " + multiLanguageText.instance.GetUatName(itemPre.Key) + "  " + multiLanguageText.instance.Get("MENU_LEVEL") + ":" + itemPre.Value.ToString() + "</color>";
            }
            else if (itemPre.Value > userUnitData[itemPre.Key].Level)
            {
                Conform = false;
                // The unit is unlocked but below the required level. Only the required number is
                // red, for example a requirement of 5 against level 3.
                preMessage += "\n" + multiLanguageText.instance.GetUatName(itemPre.Key) + "  " + multiLanguageText.instance.Get("MENU_LEVEL") + ":<color=#EE1111>" + itemPre.Value.ToString() + "</color>";
            }
            else
            {
                preMessage += "\n" + multiLanguageText.instance.GetUatName(itemPre.Key) + "  " + multiLanguageText.instance.Get("MENU_LEVEL") + ":<color=#09F738>" + itemPre.Value.ToString() + "</color>";
            }
            if (presCollection.IsHaveExtend)
            {
                if (CheckExtend)
                {
                    for (int i = 0; i < extendSuffixes.Length; i++)
                    {
                        // Extend keys are the prerequisite key with a suffix appended, so key K
                        // checks K+"E001" up to K+"E004". Each such key must also exist in
                        // userUnitData.
                        string key = itemPre.Key + extendSuffixes[i];
                        if (presCollection.ExtendPre.ContainsKey(key))
                        {
                            if (presCollection.ExtendPre[key] > userUnitData[key].Level)
                            {
                                Conform = false;
                                preMessage += "\n" + GetExtendName(extendSuffixes[i]) + ":<color=#EE1111>" + presCollection.ExtendPre[key] + "</color>";
                            }
                            else
                            {
                                preMessage += "\n" + GetExtendName(extendSuffixes[i]) + ":<color=#09F738>" + presCollection.ExtendPre[key] + "</color>";
                            }
                        }
                    }
                }
                else
                {
                    // For a locked unit, every required attribute is listed inside one red span
                    // with no level comparison, since Conform is already false.
                    preMessage += "<color=#EE1111>";
                    for (int i = 0; i < extendSuffixes.Length; i++)
                    {
                        string key = itemPre.Key + extendSuffixes[i];
                        if (presCollection.ExtendPre.ContainsKey(itemPre.Key + extendSuffixes[i]))
                        {
                            preMessage += "\n" + GetExtendName(extendSuffixes[i]) + ":" + presCollection.ExtendPre[key];
                        }
                    }
                    // Closes the colour tag opened before the list.
                    preMessage += "</color>";
                }
            }
        }                                      
        return Conform;
    }
    /// <summary>
    /// Works like the unit check without attributes: locked gives a fully red line, too low a level
    /// gives a red number, otherwise a green one.
    /// </summary>
    private bool ContrastScience(ref string preMessage,Dictionary<string, int> sciencePre, Dictionary<string, UserUnitData> userUnitData)
    {
        bool Conform = true;
        foreach (KeyValuePair<string, int> item in sciencePre)
        {                                              
            //前置单位的状态
            if (userUnitData[item.Key].UnlockState == 0)
            {
                preMessage += "\n<color=#EE1111>" + multiLanguageText.instance.Get("MENU_NOT_UNLOCK") + " -- " + multiLanguageText.instance.GetUatName(item.Key) + "  " + multiLanguageText.instance.Get("MENU_LEVEL") + ":" + item.Value.ToString() + "</color>";
                Conform = false;
            }
            else if (item.Value > userUnitData[item.Key].Level)
            {
                preMessage += "\n" + multiLanguageText.instance.GetUatName(item.Key) + ":" + multiLanguageText.instance.Get("MENU_LEVEL") + "  <color=#EE1111>" + item.Value.ToString() + "</color>";
                Conform = false;
            }
            else
            {
                preMessage += "\n" + multiLanguageText.instance.GetUatName(item.Key) + ":" + multiLanguageText.instance.Get("MENU_LEVEL") + "  <color=#09F738>" + item.Value.ToString() + "</color>";
            }
        }
        return Conform;
    }
}
}
