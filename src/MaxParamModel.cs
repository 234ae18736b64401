/*
 * Looks up the upper limit for each character stat from a rarity value and a character type given
 * as a GameConst.tagCharType constant. Every method is static and stateless, so callers can query
 * any stat in any order. Life, attack, defence and attack delay have a table per type for rarities
 * 1 to 5, while BASE uses two tiers. Unmatched rarities or types fall through to 0. Speed and team
 * size depend only on type, and the remaining caps are constants that ignore rare.
 */
using UnityEngine;

public class MaxParamModel
{

    /// <summary>
    /// HP上限値算出
    /// </summary>
    /// <param name="rare"></param>
    /// <returns></returns>
    public static float getMaxLife(int rare, int charType)
    {
        // Every type other than BASE shares one table, 500 to 900 in steps of 100; for example
        // rare 3 gives 700.
        if (charType != GameConst.tagCharType.BASE)
        {

            switch (rare)
            {
                case 1:
                    return 500f;
                case 2:
                    return 600f;
                case 3:
                    return 700f;
                case 4:
                    return 800f;
                case 5:
                    return 900f;
            }

        }
        else
        {
            // BASE uses two tiers: any rare below 5, including 0 and negatives, gives 10000, and
            // exactly 5 gives 12000.
            if(rare < 5)
            {
                return 10000f;
            }
            else if (rare == 5)
            {
                return 12000f;
            }
        }


        // Reached for a non-BASE rare outside 1 to 5 or a BASE rare above 5, giving a cap of 0.
        return 0f;
    }

    /// <summary>
    /// 攻撃力上限値算出
    /// </summary>
    /// <param name="rare"></param>
    /// <returns></returns>
    public static float getMaxAtk(int rare, int charType)
    {
        //近距離
        if (charType == GameConst.tagCharType.NSHORT)
        {
            // Short-range attack rises by 10 per rarity step, so rare 1 gives 60 and rare 5 gives
            // 100.
            switch (rare)
            {
                case 1:
                    return 60f;
                case 2:
                    return 70f;
                case 3:
                    return 80f;
                case 4:
                    return 90f;
                case 5:
                    return 100f;
            }
        }
        //遠距離
        else if (charType == GameConst.tagCharType.NLONG)
        {
            // Long-range attack starts higher and rises unevenly: +20 from rare 1 to 2, then +10
            // per step.
            switch (rare)
            {
                case 1:
                    return 100f;
                case 2:
                    return 120f;
                case 3:
                    return 130f;
                case 4:
                    return 140f;
                case 5:
                    return 150f;
            }
        }
        //基地
        else if (charType == GameConst.tagCharType.BASE)
        {
            // BASE attack uses the same two tiers as life: 200 below rare 5 and 300 at exactly 5.
            if (rare < 5)
            {
                return 200f;
            }
            else if (rare == 5)
            {
                return 300f;
            }
        }

        // Also reached for any charType that matches none of the three constants, so such a type
        // gets an attack cap of 0.
        return 0f;
    }

    /// <summary>
    /// 防御力上限値算出
    /// </summary>
    /// <param name="rare"></param>
    /// <returns></returns>
    public static float getMaxDef(int rare, int charType)
    {
        //近距離
        if (charType == GameConst.tagCharType.NSHORT)
        {
            // Short-range defence rises by 10 per step up to rare 4, then only by 5 to reach 75 at
            // rare 5.
            switch (rare)
            {
                case 1:
                    return 40f;
                case 2:
                    return 50f;
                case 3:
                    return 60f;
                case 4:
                    return 70f;
                case 5:
                    return 75f;
            }
        }
        //遠距離
        else if (charType == GameConst.tagCharType.NLONG)
        {
            // Long-range defence is 10 below short-range at rares 1 to 4 and 5 below at rare 5.
            switch (rare)
            {
                case 1:
                    return 30f;
                case 2:
                    return 40f;
                case 3:
                    return 50f;
                case 4:
                    return 60f;
                case 5:
                    return 70f;
            }
        }
        //基地
        else if (charType == GameConst.tagCharType.BASE)
        {
            if (rare < 5)
            {
                return 50f;
            }
            else if (rare == 5)
            {
                return 60f;
            }
        }

        // An unknown type, or a rare outside the tables, gets a defence cap of 0.
        return 0f;
    }

    /// <summary>
    /// 移動速度上限値算出
    /// </summary>
    /// <param name="rare"></param>
    /// <returns></returns>
    public static float getMaxSpeed(int rare, int charType)
    {
        //遠距離の場合は速度を上限を下げる
        if (charType == GameConst.tagCharType.NLONG)
        {
            // The cap depends only on type: NLONG gets 38 and every other type gets 40, whatever
            // rare is.
            return 38f;
        }


        return 40f;
    }

    /// <summary>
    /// 攻撃スピード上限算出
    /// </summary>
    /// <param name="rare"></param>
    /// <returns></returns>
    public static float getMaxDelay(int rare, int charType)
    {
        // This cap falls as rarity rises: NLONG goes 21, 18, 14, 10, 6.
        if (charType == GameConst.tagCharType.NLONG)
        {
            switch (rare)
            {
                case 1:
                    return 21f;
                case 2:
                    return 18f;
                case 3:
                    return 14f;
                case 4:
                    return 10f;
                case 5:
                    return 6f;
            }
        }
        else
        {
            // Every non-NLONG type, BASE included, goes from 10 down to 2 in steps of 2.
            switch (rare)
            {
                case 1:
                    return 10f;
                case 2:
                    return 8f;
                case 3:
                    return 6f;
                case 4:
                    return 4f;
                case 5:
                    return 2f;
            }
        }


        // Any rare outside 1 to 5 gives 0, whatever the type.
        return 0f;
    }

    /// <summary>
    /// 攻撃範囲上限算出
    /// </summary>
    /// <param name="rare"></param>
    /// <returns></returns>
    public static float getMaxAtkRange(int rare)
    {

        // A constant 50; rare is not read.
        return 50f;
    }

    /// <summary>
    /// 回復ポイント上限算出
    /// </summary>
    /// <param name="rare"></param>
    /// <returns></returns>
    public static float getMaxRecoveryPoint(int rare)
    {

        // A constant 20; rare is not read.
        return 20f;
    }

    /// <summary>
    /// Max編成人数算出
    /// </summary>
    /// <param name="rare"></param>
    /// <returns></returns>
    public static int getMaxNum(int rare, int charType)
    {
        //基地は最大5人（現在固定）
        if(charType == GameConst.tagCharType.BASE)
        {
            // Team size depends only on type: BASE gets 5 and NSHORT gets 30.
            return 5;
        }else if(charType == GameConst.tagCharType.NSHORT)
        {
            return 30;
        }

        // Every other type, NLONG included, gets 15.
        return 15;
    }

    /// <summary>
    /// ホーミング量の上限
    /// </summary>
    /// <param name="rare"></param>
    /// <returns></returns>
    public static float getMaxHorming(int rare)
    {
        // A constant 200; rare is not read.
        return 200f;
    }

    public static int getMaxBornCount(int rare)
    {
        // A constant 5; rare is not read.
        return 5;
    }
}
