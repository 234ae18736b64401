/*
 * Maps a player level to leader skill bonuses, where six stats each gain 0.1 at a first level
 * threshold and 0.2 at a later one, returned either as fractions keyed by stat name or as display
 * labels.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeaderSkill{

	/// <summary>
	/// Each higher tier replaces the lower one rather than adding to it; for example level 47 gives
	/// atk, def and hp 0.2 but recovery, atkRange and speed 0.1, and any level below 5 gives all
	/// zeros.
	/// </summary>
	public static Dictionary<string,float>getLeaderSkill(int level)
	{
		Dictionary<string,float> dict = new Dictionary<string, float>();

		float atk = 0;
		float def = 0;
		float hp = 0;
		float recovery = 0;
		float atkRange = 0;
		float speed = 0;
		float delay = 0;
		float horming = 0;


		if(level >= 35)
		{
			atk = 0.2f;
		}else if(level >= 5)
		{
			atk = 0.1f;
		}

		if(level >= 40)
		{
			def = 0.2f;
		}
		else if(level >= 10)
		{
			def = 0.1f;
		}

		if(level >= 45)
		{
			hp = 0.2f;
		}
		else if(level >= 15)
		{
			hp = 0.1f;
		}

		// Recovery shares level 15 with hp as its first tier but reaches 0.2 only at level 50.
		if(level >= 50)
		{
			recovery = 0.2f;
		}
		else if(level >= 15)
		{
			recovery = 0.1f;
		}

		if(level >= 55)
		{
			atkRange = 0.2f;
		}
		else if(level >= 20)
		{
			atkRange = 0.1f;
		}

		if(level >= 60)
		{
			speed = 0.2f;
		}
		else if(level >= 25)
		{
			speed = 0.1f;
		}

        // All eight keys are added for every level, so callers can read any of them by name.
        dict.Add("atk", atk);
        dict.Add("def", def);
        dict.Add("hp", hp);
        dict.Add("recovery", recovery);
        dict.Add("atkRange", atkRange);
        dict.Add("speed", speed);
        dict.Add("delay", delay);
        dict.Add("horming", horming);
        return dict;
    }

    /// <summary>
    /// Returns one label per nonzero bonus, in the same stat order and with the same thresholds as
    /// getLeaderSkill; level 30 yields six ten-percent labels, and a level below 5 yields an empty
    /// list.
    /// </summary>
    public static List<string>findLeaderSkillStr(int level)
    {
        List<string> str = new List<string>();

        if (level >= 35)
        {
            str.Add("攻撃２０％アップ");
        }
        else if (level >= 5)
        {
            str.Add("攻撃１０％アップ");
        }

        if (level >= 40)
        {
            str.Add("防御２０％アップ");
        }
        else if (level >= 10)
        {
            str.Add("防御１０％アップ");
        }

        if (level >= 45)
        {
            str.Add("ＨＰ２０％アップ");
        }
        else if (level >= 15)
        {
            str.Add("ＨＰ１０％アップ");
        }

        if (level >= 50)
        {
            str.Add("回復２０％アップ");
        }else if (level >= 15)
        {
            str.Add("回復１０％アップ");
        }

        if (level >= 55)
        {
            str.Add("遠距離攻撃範囲２０％アップ");
        }
        else if (level >= 20)
        {
            str.Add("遠距離攻撃範囲１０％アップ");
        }

        if (level >= 60)
        {
            str.Add("歩兵の移動速度２０％アップ");
        }
        else if (level >= 25)
        {
            str.Add("歩兵の移動速度１０％アップ");
        }
        return str;
    }

    /// <summary>
    /// Reports only the skill unlocked at exactly this level, checking thresholds in order and
    /// returning at the first match.
    /// </summary>
    public static string getLeaderSkillStr(int level)
    {
        if (level == 35)
        {
            return "攻撃２０％アップ";
        }
        else if (level == 5)
        {
            return "攻撃１０％アップ";
        }

        if (level == 40)
        {
            return "防御２０％アップ";
        }
        else if (level == 10)
        {
            return "防御１０％アップ";
        }

        if (level == 45)
        {
            return "ＨＰ２０％アップ";
        }
        else if (level == 15)
        {
            // Recovery unlocks at the same level, so both are returned.
            return "ＨＰ１０％アップ・回復１０％アップ";
        }

        if (level == 50)
        {
            return "回復２０％アップ";
        }
        else if (level == 15)
        {
            return "回復１０％アップ";
        }
      
        if (level == 55)
        {
            return "遠距離攻撃範囲２０％アップ";
        }
        else if (level == 20)
        {
            return "遠距離攻撃範囲１０％アップ";
        }

        if (level == 60)
        {
            return "歩兵の移動速度２０％アップ";
        }
        else if (level == 25)
        {
            return "歩兵の移動速度１０％アップ";
        }
        // Reached for any level that is not a threshold, such as 30.
        return null;
    }
}
