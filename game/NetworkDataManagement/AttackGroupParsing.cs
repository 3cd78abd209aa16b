/*
 * Builds one SchemeData per child of the given database object and adds it to attackGroup under
 * that child's key. Audio, flame and bullet names are stored in the database as integer indexes
 * into the three supplied name lists and are resolved to strings here. Each of the four parts is
 * optional: a missing key only clears its flag and leaves the matching fields unset. All the work
 * happens inside the constructor, so the caller reads the filled dictionary once the object is
 * built.
 */
using PlayerIOClient;
using System;
using System.Collections.Generic;

namespace NetworkDataManagement
{
    public class AttackGroupParsing
	{
	    public AttackGroupParsing(List<string> audioList,List<string> flameList,List<string> bulletList,Dictionary<string, SchemeData> attackGroup, DatabaseObject obj)
	    {
	        DataParsing(audioList,flameList,bulletList,attackGroup, obj);
	    }

	    private void DataParsing(List<string> audioList,List<string> flameList,List<string> bulletList,
	        Dictionary<string,SchemeData> attackGroup, DatabaseObject obj)
	    {
	        // Every value under obj must itself be a DatabaseObject, or the cast below throws
	        // InvalidCastException.
	        foreach (KeyValuePair<string, object> item in obj)
	        {
	            DatabaseObject schemeObj = (DatabaseObject)item.Value;
	            SchemeData scheme = new SchemeData();
	            DatabaseObject singleObj = null;

	            //音效
                if (schemeObj.Contains("Audio"))
	            {
	                scheme.isAudio = true;
                    // "Audio" stores a list index, so a stored 2 gives audioList[2]; an index
                    // outside the list throws ArgumentOutOfRangeException.
                    scheme.audioName = audioList[schemeObj.GetInt("Audio")];
	            }
                else
                {
                    scheme.isAudio = false;
                }
	            singleObj = null;
	            //火焰
                if (schemeObj.Contains("Flame"))
	            {
	                scheme.isFlame = true;
                    // Flame and Bullet are nested objects that each hold a name index and a
                    // separate integer type.
                    singleObj = schemeObj.GetObject("Flame");
                    scheme.flameName = flameList[singleObj.GetInt("FlameName")];
                    scheme.flameType = singleObj.GetInt("FlameType");
	            }
	            else
	            {
	                scheme.isFlame = false;
	            }
	            singleObj = null;
	            //子弹
                if (schemeObj.Contains("Bullet"))
	            {
	                scheme.isBullet = true;
                    singleObj = schemeObj.GetObject("Bullet");
                    scheme.bulletName = bulletList[singleObj.GetInt("BulletName")];
                    scheme.bulletType = singleObj.GetInt("BulletType");
	            }
	            else
	            {
	                scheme.isBullet = false;
	            }

	            if (schemeObj.Contains("AdditionalName"))
	            {
	                scheme.isAdditionalAttacks = true;
	                scheme.AdditionalName = schemeObj.GetString("AdditionalName");
	            }
                else
                {
                    scheme.isAdditionalAttacks = false;
                }
	            // attackGroup is never cleared here, so a key already in it makes Add throw
	            // ArgumentException.
	            attackGroup.Add(item.Key, scheme);
	        }
	    }
	}
}
