/*
 * Works out the team-skill bonuses for a list of cards, and the matching display lines.
 * getTeamSkill and getTeamSkillStr test the same four conditions, each built from countType (the
 * number of cards with a given charType) and hasAnimator (whether any card has an exact animator
 * name). The conditions are checked independently, so any number of them can hold at once. No two
 * conditions add to the same key, so their bonuses never stack on one stat.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Team skills: bonuses that hold while the team has a given combination of cards. Like
/// LeaderSkill, the bonuses are fractions (0.1 = +10%) under the same eight keys.
/// </summary>
public class TeamSkill
{
    /// <summary>
    /// Always returns all eight keys, with 0 where nothing applies. For example, cards of charType
    /// 1, 1, 1 and 2 meet only the first condition, giving atk 0.1 and 0 under the other seven
    /// keys. Cards are counted, not kinds, so any three cards of charType 1 qualify.
    /// </summary>
    public static Dictionary<string, float> getTeamSkill(List<PlayerParamModel> team)
    {
        Dictionary<string, float> dict = new Dictionary<string, float>();

        float atk = 0;
        float def = 0;
        float hp = 0;
        float recovery = 0;
        float atkRange = 0;
        float speed = 0;
        float delay = 0;
        float horming = 0;

        //歩兵3種類
        if (countType(team, 1) >= 3)
        {
            atk += 0.1f;
        }
        //魔法使い2種類
        if (countType(team, 2) >= 2)
        {
            atkRange += 0.1f;
            horming += 0.1f;
        }
        //歩兵・魔法使い・巨人
        if (countType(team, 1) >= 1 && countType(team, 2) >= 1 && countType(team, 3) >= 1)
        {
            def += 0.1f;
            hp += 0.1f;
        }
        //見習い兵と見習い魔法使い
        if (hasAnimator(team, "Player2") && hasAnimator(team, "PlayerM2"))
        {
            recovery += 0.2f;
            speed += 0.1f;
        }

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
    /// Tests the same conditions in the same order as getTeamSkill, so a condition changed in one
    /// must change in the other, or the shown lines won't match the bonuses. A team that meets none
    /// of them gives an empty list.
    /// </summary>
    public static List<string> getTeamSkillStr(List<PlayerParamModel> team)
    {
        List<string> str = new List<string>();

        if (countType(team, 1) >= 3)
        {
            str.Add("歩兵の団結：攻撃１０％アップ");
        }
        if (countType(team, 2) >= 2)
        {
            str.Add("魔法の共鳴：攻撃範囲・魔法追尾１０％アップ");
        }
        if (countType(team, 1) >= 1 && countType(team, 2) >= 1 && countType(team, 3) >= 1)
        {
            str.Add("三種の陣：防御・ＨＰ１０％アップ");
        }
        if (hasAnimator(team, "Player2") && hasAnimator(team, "PlayerM2"))
        {
            str.Add("見習いの絆：回復２０％・移動速度１０％アップ");
        }
        return str;
    }

    /// <summary>
    /// Number of cards of the given charType in the team.
    /// </summary>
    static int countType(List<PlayerParamModel> team, int charType)
    {
        int count = 0;
        // An empty team gives 0 here and false in hasAnimator, so no skill applies.
        foreach (PlayerParamModel player in team)
        {
            if (player.charType == charType)
            {
                count++;
            }
        }
        return count;
    }

    static bool hasAnimator(List<PlayerParamModel> team, string animator)
    {
        foreach (PlayerParamModel player in team)
        {
            if (player.animator == animator)
            {
                return true;
            }
        }
        return false;
    }
}
