using PlayerIOClient;
using System;
using System.Collections.Generic;

namespace NetworkDataManagement
{
    /// <summary>
    /// Turns the stored records into DataManger's data store: it hands each record to its parser
    /// and fills the caller's collections in place. The GameData records come in the order
    /// yahooNetwork.UserDataLoad asks for them: DataBase, unitDataCollection, PreData, the player,
    /// AttackScenario, UnitsCreateData, ChargeItem.
    /// </summary>
    public class AnalyticalDataManagement
    {
        public AnalyticalDataManagement()
        { }

        /// <summary>
        /// Reads the GameConfig record: server settings, limits and the payment channels
        /// (channel key to its display name).
        /// </summary>
        public void ConfigParsing(Dictionary<string, string> channel, GameConfig config, DatabaseObject obj)
        {
            config.IP = obj.GetString("IP");
            config.NetWork = obj.GetBool("NetWork");
            config.DelayTime = obj.GetInt("DelayTime");
            config.Teamlist = obj.GetInt("Teamlist");
            config.FatigueLimit = obj.GetInt("FatigueLimit");
            config.Weaken = (float)Convert.ChangeType(obj.GetValue("Weaken"), typeof(float));
            config.ADCooldownTime = (float)Convert.ChangeType(obj.GetValue("ADCooldownTime"), typeof(float));
            foreach (KeyValuePair<string, object> item in obj.GetObject("Channel"))
            {
                channel.Add(item.Key, (string)item.Value);
            }
        }

        public void initialization(Dictionary<string, List<string>> unitList,
                                   Dictionary<string, DateTime> EndTime,
                                   Dictionary<string, int> userResourceData,
                                   Dictionary<string, UnitDataCollection> userUnitStats,
                                   Dictionary<string, preconditions> presCollection,
                                   Dictionary<string, UserUnitData> userUnitData,
                                   Dictionary<string, SchemeData> attackGroup,
                                   Dictionary<string, UnitBaseData> unitBaseDataCollection,
                                   Dictionary<string, ChargeItem> chargeItems,
                                   List<string> Teamlist,
                                   DatabaseObject[] obj)
        {
            // Every DataBase entry is a named list of strings: the unit, tech and add-on UIDs, the
            // buildable units, and the icon, audio, flame and bullet names the parsers index into.
            List<string> listNames = new List<string>();
            new DataParsing(listNames, unitList, obj[0]);

            UnitStatsParsing(userUnitStats, obj[1]);
            new UserDataParsing(unitList, EndTime, userResourceData, userUnitData, Teamlist, obj[3]);
            PreconditionsParsing(presCollection, obj[2]);
            new ComparisonData(presCollection, userUnitData, userResourceData);
            new AttackGroupParsing(unitList["Audio"], unitList["Flame"], unitList["Bullet"], attackGroup, obj[4]);
            new UnitBaseDataParsing(unitList["IconName"], unitBaseDataCollection, obj[5]);
            ChargeItemParsing(chargeItems, obj[6]);
        }

        /// <summary>
        /// Reloads the player's record. End times and resources are emptied first, since
        /// UserDataParsing adds to them, and the prerequisite states are worked out again.
        /// </summary>
        public void UpdateData(Dictionary<string, List<string>> unitList,
                               Dictionary<string, DateTime> EndTime,
                               Dictionary<string, int> userResourceData,
                               Dictionary<string, preconditions> presCollection,
                               Dictionary<string, UserUnitData> userUnitData,
                               List<string> Teamlist,
                               DatabaseObject obj)
        {
            EndTime.Clear();
            userResourceData.Clear();
            new UserDataParsing(unitList, EndTime, userResourceData, userUnitData, Teamlist, obj);
            new ComparisonData(presCollection, userUnitData, userResourceData);
        }

        /// <summary>
        /// Outcome "Config": each rank name with the score span (from..to) that earns it.
        /// </summary>
        public void PiecewiseParsing(Dictionary<string, PiecewiseItem> piecewise, DatabaseObject obj)
        {
            piecewise.Clear();
            foreach (KeyValuePair<string, object> item in obj)
            {
                DatabaseObject singleObj = (DatabaseObject)item.Value;
                PiecewiseItem span = new PiecewiseItem();
                span.from = singleObj.GetInt("from");
                span.to = singleObj.GetInt("to");
                piecewise.Add(item.Key, span);
            }
        }

        /// <summary>
        /// A leaderboard record ("EverydayAll" or a rank's record): its "List" array, best first,
        /// replaces the list's contents. The player's own places are not in these lists; they come
        /// with the player's record (UserScoreParsing), so userScore is left as it is.
        /// </summary>
        public void ListDataParsing(UserScore userScore, List<ScoreItem> scoreList, DatabaseObject obj)
        {
            scoreList.Clear();
            DatabaseArray arr = obj.GetArray("List");
            for (int i = 0; i < arr.Count; i++)
            {
                DatabaseObject singleObj = arr.GetObject(i);
                ScoreItem item = new ScoreItem();
                item.ID = singleObj.GetString("ID");
                item.Score = singleObj.GetInt("Score");
                item.Floating = singleObj.GetInt("Floating");
                scoreList.Add(item);
            }
        }

        /// <summary>
        /// The player's Outcome record. The rank is the piecewise span the score falls in; the
        /// answer is false when that rank changed, so the caller fetches the new rank's list.
        /// </summary>
        public bool UserScoreParsing(UserScore userScore, Dictionary<string, PiecewiseItem> piecewise, DatabaseObject obj)
        {
            userScore.Score = obj.GetInt("Score");
            userScore.victory = obj.GetInt("victory");
            userScore.failure = obj.GetInt("failure");
            userScore.escape = obj.GetInt("escape");
            userScore.ranking = obj.GetInt("ranking");
            userScore.Floating = obj.GetInt("Floating");
            userScore.rankingAll = obj.GetInt("rankingAll");
            userScore.FloatingAll = obj.GetInt("FloatingAll");

            string rank = null;
            foreach (KeyValuePair<string, PiecewiseItem> item in piecewise)
            {
                if (userScore.Score >= item.Value.from && userScore.Score <= item.Value.to)
                    rank = item.Key;
            }
            bool unchanged = rank == userScore.Rank;
            userScore.Rank = rank;
            return unchanged;
        }

        /// <summary>
        /// unitDataCollection: per UID its unlock price, highest level, and the base values and
        /// growth ratios of its attributes (P001...). Numbers may be stored as int or float.
        /// </summary>
        private void UnitStatsParsing(Dictionary<string, UnitDataCollection> userUnitStats, DatabaseObject obj)
        {
            foreach (KeyValuePair<string, object> item in obj)
            {
                DatabaseObject singleObj = (DatabaseObject)item.Value;
                UnitDataCollection stats = new UnitDataCollection(singleObj.GetInt("UnlockPrice"), singleObj.GetInt("UpdateStatus"));
                foreach (KeyValuePair<string, object> value in singleObj.GetObject("Attribute"))
                {
                    stats.Attribute.Add(value.Key, (float)Convert.ChangeType(value.Value, typeof(float)));
                }
                foreach (KeyValuePair<string, object> value in singleObj.GetObject("Ratio"))
                {
                    stats.Ratio.Add(value.Key, (float)Convert.ChangeType(value.Value, typeof(float)));
                }
                userUnitStats.Add(item.Key, stats);
            }
        }

        /// <summary>
        /// PreData: per UID the units, techs and add-ons it needs, each with the level required.
        /// A group is made only when the record has it.
        /// </summary>
        private void PreconditionsParsing(Dictionary<string, preconditions> presCollection, DatabaseObject obj)
        {
            foreach (KeyValuePair<string, object> item in obj)
            {
                DatabaseObject singleObj = (DatabaseObject)item.Value;
                preconditions pre = new preconditions();
                if (singleObj.Contains("Unit"))
                {
                    pre.CreateUnitPre();
                    LevelParsing(pre.UnitPre, singleObj.GetObject("Unit"));
                }
                if (singleObj.Contains("Science"))
                {
                    pre.CreateSciencePre();
                    LevelParsing(pre.SciencePre, singleObj.GetObject("Science"));
                }
                if (singleObj.Contains("Extend"))
                {
                    pre.CreateExtendPre();
                    LevelParsing(pre.ExtendPre, singleObj.GetObject("Extend"));
                }
                presCollection.Add(item.Key, pre);
            }
        }

        private void LevelParsing(Dictionary<string, int> levels, DatabaseObject obj)
        {
            foreach (KeyValuePair<string, object> item in obj)
            {
                levels.Add(item.Key, obj.GetInt(item.Key));
            }
        }

        /// <summary>
        /// ChargeItem: per goods code its price, texts, shop tab (GoodsType) and what it gives.
        /// </summary>
        private void ChargeItemParsing(Dictionary<string, ChargeItem> chargeItems, DatabaseObject obj)
        {
            foreach (KeyValuePair<string, object> item in obj)
            {
                DatabaseObject singleObj = (DatabaseObject)item.Value;
                ChargeItem goods = new ChargeItem();
                goods.amount = singleObj.GetInt("amount");
                goods.subject = singleObj.GetString("subject");
                goods.body = singleObj.GetString("body");
                goods.type = (GoodsType)singleObj.GetInt("type");
                goods.result = singleObj.GetInt("result");
                chargeItems.Add(item.Key, goods);
            }
        }
    }
}
