/*
 * Maps a UID and a requested value onto either a stored entry or a result from FormulaCollection.
 * Each call reads player levels from UserUnitData, stat tables from UserUnitStats, and resources
 * and config from the DataStorageManagement passed in. Add-on entries are found by appending
 * E001–E004 to the owner UID. getUserAttribute and getAIAttribute both fill a unitData. The first
 * uses the player's stored levels; the second uses the level already on the unitData, assumes
 * add-on level = level + 2 and scales by Config.Weaken.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace NetworkDataManagement
{
    /// <summary>
    /// Turns stored stats and player levels into the values screens and units use, through
    /// FormulaCollection.
    /// </summary>
    public class DataAdapterManagement
    {
        private static Dictionary<string, int> ks;
        //策划公式放置
        private FormulaCollection formulaCollection = new FormulaCollection();

        
        public DataAdapterManagement()
        { }
        /// <summary>
        /// Same formula and arguments as the cost in getItemData. Here, though, the level comes
        /// from the caller, not from UserUnitData.
        /// </summary>
        public float getUnitCost(string UID, int level, DataStorageManagement data)
        {
            // Cost uses formula 2 with P007 as base and level + 2 as the attribute level. For
            // example, level 1 adds the growth term for attribute level 3.
            return (float)formulaCollection.formulaSelect(2, new object[] { data.UserUnitStats[UID].Attribute["P007"], level, level + 2, data.UserUnitStats[UID].Ratio["P007"] });
        }

        //通过UID和级数获取对应的团队数据
        public object getUnitData(string UID , UnitDataType Type , DataStorageManagement data)
        {
            // Each case returns a differently typed boxed value, such as an int resource, a float
            // formula result, a string, a SkillItem or a list, so callers must cast to the type
            // their case yields. Formula 2 and 5 cases yield boxed floats; formula 3, 4, 7, 8 and
            // 9 cases yield boxed ints.
            switch (Type)
            {
                    //主页数据绑定，匹配所有的数据
                case UnitDataType.DATA_UNIT_USER_FEATS:
                    // The UID is ignored here and in the other account-wide cases below (money,
                    // team list size, fatigue, schedule, score, coins, ad cooldown).
                    return data.UserResourceData["R002"];
                case UnitDataType.DATA_UNIT_LEVEL:
                    // Unknown UIDs give -1 instead of throwing. Most other cases index directly
                    // and throw when the key is missing.
                    if (data.UserUnitData.ContainsKey(UID))
                        return data.UserUnitData[UID].Level;
                    else
                        return -1;
                // Read straight from the stat table, with no level applied.
                case UnitDataType.DATA_UNIT_UPDATE_MAX:
                    return data.UserUnitStats[UID].UpdateStatus;
                case UnitDataType.DATA_UNIT_UNLOCK_PRICES:
                    return data.UserUnitStats[UID].UnlockPrice;
                // For example, an add-on UID of "U001E002" gives keyA "U001". With owner level 3,
                // add-on level 1 (so 2 is passed) and owner UnlockPrice 200, formula 4 yields 200
                // × 0.005 × (4 + 3 + 2) = 9.
                case UnitDataType.DATA_UNIT_PRICES_A:
                    // The owning unit UID is everything before the first 'E'. This assumes the
                    // owner part itself has no 'E'; with no 'E' at all, IndexOf returns -1 and
                    // Substring throws.
                    string keyA = UID.Substring(0, UID.IndexOf('E'));
                    // Price for the next add-on level, hence the Level + 1.
                    return formulaCollection.formulaSelect(4, new object[] { data.UserUnitData[keyA].Level, data.UserUnitData[UID].Level + 1, data.UserUnitStats[keyA].UnlockPrice });
                // The test is a substring match, so any UID with "S1" anywhere in it takes the
                // experience branch.
                case UnitDataType.DATA_UNIT_PRICES:
                    // UIDs containing "S1" use the experience-based formulas 8 and 9. All others
                    // use formulas 3 and 1.
                    if(UID.Contains("S1"))
                        return formulaCollection.formulaSelect(8, new object[] { data.UserUnitData[UID].Level, data.UserUnitStats[UID].UnlockPrice });
                    else
                        return formulaCollection.formulaSelect(3, new object[] { data.UserUnitData[UID].Level, data.UserUnitStats[UID].UnlockPrice });
                // The non-S1 branch ignores the price. For example, level 1 gives (2 + 1)² × 60 =
                // 540 seconds. The S1 branch divides by 3600 in integer arithmetic, so any product
                // under 3600 gives 0.
                case UnitDataType.DATA_UNIT_UPDATE_TIME:
                    if (UID.Contains("S1"))
                        return formulaCollection.formulaSelect(9, new object[] { data.UserUnitData[UID].Level, data.UserUnitStats[UID].UnlockPrice });
                    else
                        return formulaCollection.formulaSelect(1, new object[] { data.UserUnitData[UID].Level });
                case UnitDataType.DATA_UNIT_UNLOCK_STATE:
                    return data.UserUnitData[UID].UnlockState;
                // UserDataParsing sets UNIT_UPDATE for UIDs with a running timer. ComparisonData
                // sets met or not met for all other units.
                case UnitDataType.DATA_UNIT_STATE:
                    return data.UserUnitData[UID].UnitState;

                   
                    //属性数据绑定，主要匹配各种参数
                case UnitDataType.DATA_ATTRIBUTE_DAMAGE:
                    // Formula 2 unboxes the stat as float, so Attribute values must be stored as
                    // floats. At unit level 1 with add-on level 0, both growth terms are zero and
                    // the base P001 value comes back unchanged.
                    return formulaCollection.formulaSelect(2, new object[] { data.UserUnitStats[UID].Attribute["P001"], data.UserUnitData[UID].Level, data.UserUnitData[UID+"E001"].Level, data.UserUnitStats[UID].Ratio["P001"] });
                case UnitDataType.DATA_ATTRIBUTE_ARMOUR:
                    // Same shape as damage, but using P002 and the E002 add-on level. Armour and
                    // health have no presence check, so E002 and E003 must exist.
                    return formulaCollection.formulaSelect(2, new object[] { data.UserUnitStats[UID].Attribute["P002"], data.UserUnitData[UID].Level, data.UserUnitData[UID+"E002"].Level, data.UserUnitStats[UID].Ratio["P002"] });
                case UnitDataType.DATA_ATTRIBUTE_HEALTH:
                    return formulaCollection.formulaSelect(2, new object[] { data.UserUnitStats[UID].Attribute["P003"], data.UserUnitData[UID].Level, data.UserUnitData[UID + "E003"].Level, data.UserUnitStats[UID].Ratio["P003"] });
                case UnitDataType.DATA_ATTRIBUTE_SPEED:
                    // Units without a speed add-on keep their base speed.
                    if(data.UserUnitData.ContainsKey(UID+"E004"))
                        return (float)formulaCollection.formulaSelect(2, new object[] { data.UserUnitStats[UID].Attribute["P004"], data.UserUnitData[UID].Level, data.UserUnitData[UID + "E004"].Level, data.UserUnitStats[UID].Ratio["P004"] });
                    else
                        return data.UserUnitStats[UID].Attribute["P004"];
                // View range, fire range and reload speed are fixed stats. Neither unit level nor
                // add-ons change them.
                case UnitDataType.DATA_ATTRIBUTE_VIEWRANGE:
                    return data.UserUnitStats[UID].Attribute["P008"];
                case UnitDataType.DATA_ATTRIBUTE_FIRERANGE:
                    return data.UserUnitStats[UID].Attribute["P005"];
                case UnitDataType.DATA_ATTRIBUTE_RELOAD_SPEED:
                    return data.UserUnitStats[UID].Attribute["P006"];
                    #region 提示信息显示专用
                // This is the hint text written by ComparisonData. It is "no" for units with no
                // unit or tech requirements.
                case UnitDataType.DATA_UNIT_PRE:
                    return data.UserUnitData[UID].PreData;
                // R001 is read without a presence check.
                case UnitDataType.DATA_UNIT_USER_MONEY:
                    return data.UserResourceData["R001"];
                case UnitDataType.DATA_UNIT_TEAM_LIST_MAX:
                    return data.Config.Teamlist;
                    #endregion
                    #region 增幅属性专用的预览接口
                case UnitDataType.DATA_ATTRIBUTE_DAMAGE_P:
                    // The "_P" previews give the gain from the next add-on level. The "_N"
                    // previews below give the gain for one add-on level at the next unit level.
                    return formulaCollection.formulaSelect(5, new object[] { data.UserUnitData[UID].Level, data.UserUnitData[UID + "E001"].Level + 1, data.UserUnitStats[UID].Ratio["P001"] });
                case UnitDataType.DATA_ATTRIBUTE_ARMOUR_P:
                    return formulaCollection.formulaSelect(5, new object[] { data.UserUnitData[UID].Level, data.UserUnitData[UID + "E002"].Level + 1, data.UserUnitStats[UID].Ratio["P002"] });
                case UnitDataType.DATA_ATTRIBUTE_HEALTH_P:
                    return formulaCollection.formulaSelect(5, new object[] { data.UserUnitData[UID].Level, data.UserUnitData[UID + "E003"].Level + 1, data.UserUnitStats[UID].Ratio["P003"] });
                // When the unit has no speed add-on, the preview gain is 0f, matching
                // DATA_ATTRIBUTE_SPEED, which then returns the unchanged base speed.
                case UnitDataType.DATA_ATTRIBUTE_SPEED_P:
                    if (data.UserUnitData.ContainsKey(UID + "E004"))
                        return formulaCollection.formulaSelect(5, new object[] { data.UserUnitData[UID].Level, data.UserUnitData[UID + "E004"].Level + 1, data.UserUnitStats[UID].Ratio["P004"] });
                    else
                        return 0f;
                // For example, unit level 1 and ratio 1 use level 2: sum = 1 × 1.667 × 2 ≈ 3.333,
                // steps 4 gives a divisor of 10, and one add-on step is worth ≈ 0.333.
                case UnitDataType.DATA_ATTRIBUTE_DAMAGE_N:
                    return formulaCollection.formulaSelect(5, new object[] { data.UserUnitData[UID].Level+1, 1, data.UserUnitStats[UID].Ratio["P001"] });
                case UnitDataType.DATA_ATTRIBUTE_ARMOUR_N:
                    return formulaCollection.formulaSelect(5, new object[] { data.UserUnitData[UID].Level+1, 1, data.UserUnitStats[UID].Ratio["P002"] });
                case UnitDataType.DATA_ATTRIBUTE_HEALTH_N:
                    return formulaCollection.formulaSelect(5, new object[] { data.UserUnitData[UID].Level+1, 1, data.UserUnitStats[UID].Ratio["P003"] });
                case UnitDataType.DATA_ATTRIBUTE_SPEED_N:
                    if (data.UserUnitData.ContainsKey(UID + "E004"))
                        return formulaCollection.formulaSelect(5, new object[] { data.UserUnitData[UID].Level + 1, 1, data.UserUnitStats[UID].Ratio["P004"] });
                    else
                        return 0f;
                case UnitDataType.DATA_USER_FATIGUE:
                        return data.UserResourceData["R003"];
                case UnitDataType.DATA_USER_FATIGUELIMIT:
                        return data.Config.FatigueLimit;
                case UnitDataType.DATA_COURSE_SCHEDULE:
                        return data.CourseSchedule;
                case UnitDataType.DATA_USER_SCORE:
                        return data.UserScoreData;
                case UnitDataType.DATA_USER_SKILL:
                        SkillItem skill = null;
                        // Locked skills return null, so callers must null-check.
                        if (data.UserUnitData[UID].UnlockState == 1)
                        {
                            // getSkillItem needs P101–P104 in the stat table for this UID.
                            skill = getSkillItem(UID, data); 
                        }
                        return skill;
                case UnitDataType.DATA_TASK_REWARD_MONEY:
                        // For reward cases the UID carries the numeric task reward and must parse
                        // as an int, or int.Parse throws.
                        int TIDM = int.Parse(UID);
                        // For example, a reward of 50 with S998 at level 3 gives (int)(50 × 3 ×
                        // 0.4) = 60.
                        return formulaCollection.formulaSelect(7, new object[] { TIDM, data.UserUnitData["S998"].Level });
                case UnitDataType.DATA_TASK_REWARD_FEAT:
                        int TIDF = int.Parse(UID);
                        // Same formula as the money reward, but scaled by S999's level. S998 and
                        // S999 must both exist in UserUnitData.
                        return formulaCollection.formulaSelect(7, new object[] { TIDF, data.UserUnitData["S999"].Level });
                case UnitDataType.DATA_GOLD_COINS:
                        // A missing R004 entry reads as zero coins, unlike R001–R003, which must
                        // exist.
                        if (data.UserResourceData.ContainsKey("R004"))
                            return data.UserResourceData["R004"];
                        else
                            return 0;
                case UnitDataType.AD_COOL_DOWN_TIME:
                        return data.Config.ADCooldownTime;
                    #endregion
                // Unhandled types return null instead of throwing, so a missing case shows up as a
                // null at the caller.
                default:
                    return null;
            }
        }
        /// <summary>
        /// Builds a new SkillItem on every call from the four base stats. The UID-specific
        /// adjustments below then run either on top of those stats or in place of them.
        /// </summary>
        public SkillItem getSkillItem(string UID, DataStorageManagement data)
        {
            SkillItem skill = new SkillItem();

            // P101–P104 must all be present for every skill UID passed in.
            skill.effect = data.UserUnitStats[UID].Attribute["P101"];
            skill.scope = data.UserUnitStats[UID].Attribute["P102"];
            skill.cooldown = data.UserUnitStats[UID].Attribute["P103"];
            skill.duration = data.UserUnitStats[UID].Attribute["P104"];

            // S112, S113 and S117 add bonuses to effect and cooldown. S120 and S121 replace effect
            // with a level-scaled value. Every other UID keeps its base stats.
            switch (UID)
            {
                    #region S1共通科技添加
                case "S112":
                case "S113":
                case "S117":
                {
                    // These three skills get bonuses from S109 and S103, but only when those techs
                    // are unlocked. S109 and S103 must still exist in UserUnitData.
                    if(data.UserUnitData["S109"].UnlockState == 1)
                        skill.effect +=(float)formulaCollection.formulaSelect(6, new object[]{data.UserUnitStats[UID].Attribute["P105"],data.UserUnitData["S109"].Level,0.3f});
                    // For example, with S103 at level 2 and P106 of 10, formula 6 adds 10 × 3 ×
                    // 0.2 = 6 to the cooldown.
                    if (data.UserUnitData["S103"].UnlockState == 1)
                        skill.cooldown += (float)formulaCollection.formulaSelect(6, new object[] { data.UserUnitStats[UID].Attribute["P106"], data.UserUnitData["S103"].Level, 0.2f });
                    break;
                }
                #endregion
                #region S5科技单位相关的特殊效果添加
                   
                case "S120":
                {
                        // The skill's own level scales its base effect. For example, level 2 gives
                        // effect × 3 × 0.15.
                        skill.effect = (float)formulaCollection.formulaSelect(6, new object[] { skill.effect, data.UserUnitData[UID].Level, 0.15f });
                    break;
            }
                  
                case "S121":
                {
                        // Because the result replaces effect, level 1 leaves effect × 0.1 and
                        // level 0 sets effect to 0.
                        skill.effect = (float)formulaCollection.formulaSelect(6, new object[] { skill.effect, data.UserUnitData[UID].Level, 0.1f });
                    break;
                }
                #endregion
                default:
                    break;
            }
            return skill;
        }

        //通过对整个函数的纠正，使之统一到公式计算一个个元素参数上，来生成需要的计算结构体
        #region 接口集
        /******************************** 获取item属性 ********************************/
        //**调用获取item属性**//
        public bool getItemData(string UID, item i, DataStorageManagement dataStorage)
        {
            //UID是新建物体的ID,i是管理该物体的item的类
            if (dataStorage.UnitBaseDataCollection.ContainsKey(UID))
            {
                // Only the definition table is checked. UserUnitStats must also hold the UID, or
                // the cost line throws.
                UnitBaseData singleUnitData = dataStorage.UnitBaseDataCollection[UID];

                //id
                i.UID = singleUnitData.UID;
                
                //花费
                int level = 1;
                // Units with no player entry are priced as level 1.
                if(dataStorage.UserUnitData.ContainsKey(i.UID))
                {
                    level = dataStorage.UserUnitData[i.UID].Level;
                }
                // For example, at level 1 the attribute level is 3, so formula 2 gives 6 × (1.667
                // × ratio / 6). The cost is then the P007 base + 1.667 × ratio.
                i.cost = (float)formulaCollection.formulaSelect(2, new object[] { dataStorage.UserUnitStats[i.UID].Attribute["P007"], level, level + 2, dataStorage.UserUnitStats[i.UID].Ratio["P007"] });

                //建造时间
                i.buildTime = singleUnitData.BuildTime;
                
                //模型预设文件名
                i.unit = singleUnitData.ModelName;
                //UI显示用的名字
                i.name = singleUnitData.name;
                //生成的绿队
                i.TeamUnitNumber = singleUnitData.TeamUnit;
                return true; 
            }
            // Unknown UIDs leave the item untouched.
            return false;
        }
            //调用获取单位列表
        public List<string>  getDataNameList(string ListName, DataStorageManagement dataStorage)
        {
            return dataStorage.UnitList[ListName];
        }
            //调用获取数据
        public void getUnitBaseData(string UID, unitData unitdata, DataStorageManagement dataStorage)
        {
            // Throws if UID is not a known unit definition, unlike getItemData, which returns
            // false.
            UnitBaseData singleUnitData = dataStorage.UnitBaseDataCollection[UID];
            unitdata.isTeamUnit = singleUnitData.isTeamUnit;
            //攻击单位体系
            unitdata.setScheme(singleUnitData.AttackSchema, singleUnitData.Weights);
            //单位类型
            unitdata.unitArmType = (UnitArmType)singleUnitData.UnitType;
            //单位炮台数据
            unitdata.isRotateTuret = singleUnitData.isRotateTuret;
            unitdata.turretSpeed = singleUnitData.turretSpeed;
        }
            //调用获取用户单位属性，不好加buff
        public void getUserAttribute(string UName, unitData unitdata, DataStorageManagement data)
        {
            // UName is a definition key. The stat and level tables are keyed by the UID stored
            // inside that definition.
            string UID = data.UnitBaseDataCollection[UName].UID;

            UnitDataCollection singleUnitStats= data.UserUnitStats[UID];
            //属性中定值
            unitdata.attackRange = singleUnitStats.Attribute["P005"];
            // Range, fire rate and sight are written before the lock check, so locked and unlocked
            // units get them alike.
            unitdata.rateOfFire = singleUnitStats.Attribute["P006"];
            unitdata.sightRange = singleUnitStats.Attribute["P008"];

            //动态属性
            if (data.UserUnitData[UID].UnlockState == 1)
            {
                UserUnitData singleUnitData = data.UserUnitData[UID];

                // The level is written only for unlocked units.
                unitdata.level = singleUnitData.Level;

                // All three add-on entries E001–E003 must exist for every unlocked unit. Only E004
                // is optional.
                unitdata.damage = (float)formulaCollection.formulaSelect(2, new object[] { singleUnitStats.Attribute["P001"], singleUnitData.Level, data.UserUnitData[UID + "E001"].Level, singleUnitStats.Ratio["P001"] });
                unitdata.armour = (float)formulaCollection.formulaSelect(2, new object[] { singleUnitStats.Attribute["P002"], singleUnitData.Level, data.UserUnitData[UID + "E002"].Level, singleUnitStats.Ratio["P002"] });
                unitdata.health = (float)formulaCollection.formulaSelect(2, new object[] { singleUnitStats.Attribute["P003"], singleUnitData.Level, data.UserUnitData[UID + "E003"].Level, singleUnitStats.Ratio["P003"] });
                // Speed is the only add-on allowed to be missing. Without E004, moveSpeed stays at
                // the base P004 value.
                if (data.UserUnitData.ContainsKey(UID + "E004"))
                {
                        unitdata.moveSpeed = (float)formulaCollection.formulaSelect(2, new object[] { singleUnitStats.Attribute["P004"], singleUnitData.Level, data.UserUnitData[UID + "E004"].Level, singleUnitStats.Ratio["P004"] });
                }
                else
                {
                    unitdata.moveSpeed = singleUnitStats.Attribute["P004"];
                }
            }
            //静态属性,用于单位解锁选择界面用
            else
            {
                // Locked units get the raw base stats with no growth. Because unitdata.level is
                // not written here, it keeps whatever value the caller left.
                unitdata.damage = singleUnitStats.Attribute["P001"];
                unitdata.armour = singleUnitStats.Attribute["P002"];
                unitdata.health = singleUnitStats.Attribute["P003"];
                unitdata.moveSpeed = singleUnitStats.Attribute["P004"];
                unitdata.sightRange = singleUnitStats.Attribute["P008"];
            }
        }
            //AI调用
        public void getAIAttribute(string UName, unitData unitdata, DataStorageManagement data)
        {
            // The caller must set unitdata.level before this call, since every growth term below
            // reads it.
            string UID = data.UnitBaseDataCollection[UName].UID;

            UnitDataCollection singleUnitStats = data.UserUnitStats[UID];
            //属性中定值
            unitdata.attackRange = singleUnitStats.Attribute["P005"];
            unitdata.rateOfFire = singleUnitStats.Attribute["P006"];
            unitdata.sightRange = singleUnitStats.Attribute["P008"];

            //动态属性
                        unitdata.damage = (float)formulaCollection.formulaSelect(2, new object[] { singleUnitStats.Attribute["P001"], unitdata.level, unitdata.level+2, singleUnitStats.Ratio["P001"] });
                        // The add-on level is taken as level + 2, not read from player data. For
                        // example, level 1 gives add-on level 3, as in the unit cost.
                        unitdata.armour = (float)formulaCollection.formulaSelect(2, new object[] { singleUnitStats.Attribute["P002"], unitdata.level, unitdata.level +2, singleUnitStats.Ratio["P002"] });
                        unitdata.health = (float)formulaCollection.formulaSelect(2, new object[] { singleUnitStats.Attribute["P003"], unitdata.level, unitdata.level + 2, singleUnitStats.Ratio["P003"] });
                        // The E004 presence test still consults the player's UserUnitData, even
                        // for AI units.
                        if (data.UserUnitData.ContainsKey(UID + "E004"))
                        {
                            unitdata.moveSpeed = (float)formulaCollection.formulaSelect(2, new object[] { singleUnitStats.Attribute["P004"], unitdata.level, unitdata.level + 2, singleUnitStats.Ratio["P004"] });
                        }
                        else
                        {
                            unitdata.moveSpeed = singleUnitStats.Attribute["P004"];
                        }
                        // Weaken scales only damage, armour and health; speed, ranges and fire
                        // rate stay unscaled. For example, a Weaken of 0.5 turns damage 100 into
                        // 50.
                        unitdata.damage *= data.Config.Weaken;
                        unitdata.armour *= data.Config.Weaken;
                        unitdata.health *= data.Config.Weaken;
        }
        #endregion
    }
}
