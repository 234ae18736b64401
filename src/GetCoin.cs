/*
 * Maps a stage number to its coin reward with a chain of stage checks in one static method. Two
 * special stage codes are handled after the numbered stages. The first matching stage returns at
 * once, and a stage with no match falls through to zero. The play mode argument is checked in
 * every numbered stage, but each of its branches returns the same value. The level argument
 * matters only for stage 8888.
 */
using UnityEngine;

public class GetCoin
{
    /// <summary>
    /// Stages 1 to 17 pay 20 coins per stage number, so stage 5 gives 100 and stage 17 gives 340.
    /// After that the reward jumps to 400, 500, 800, 1000 and 1200 for stages 18 to 22.
    /// </summary>
    public static int CoinNum(int stageNo, int playMode, int endressLv)
    {
        if (stageNo == 1)
        {
            // All three mode branches return the same amount, so only stageNo decides the reward
            // for each numbered stage.
            if (playMode == 0)
                return 20;

            else if (playMode == 1)
                return 20;

            else
                return 20;
        }


        if (stageNo == 2)
        {
            if (playMode == 0)
                return 40;

            else if (playMode == 1)
                return 40;

            else
                return 40;
        }


        if (stageNo == 3)
        {
            if (playMode == 0)
                return 60;

            else if (playMode == 1)
                return 60;

            else
                return 60;
        }

        if (stageNo == 4)
        {
            if (playMode == 0)
                return 80;

            else if (playMode == 1)
                return 80;

            else
                return 80;
        }

        if (stageNo == 5)
        {
            if (playMode == 0)
                return 100;

            else if (playMode == 1)
                return 100;

            else
                return 100;
        }

        if (stageNo == 6)
        {
            if (playMode == 0)
                return 120;

            else if (playMode == 1)
                return 120;

            else
                return 120;

        }

        if (stageNo == 7)
        {
            if (playMode == 0)
                return 140;

            else if (playMode == 1)
                return 140;

            else
                return 140;
        }

        if (stageNo == 8)
        {
            if (playMode == 0)
                return 160;

            else if (playMode == 1)
                return 160;

            else
                return 160;
        }

        if (stageNo == 9)
        {
            if (playMode == 0)
                return 180;

            else if (playMode == 1)
                return 180;

            else
                return 180;
        }

        if (stageNo == 10)
        {
            if (playMode == 0)
                return 200;

            else if (playMode == 1)
                return 200;

            else
                return 200;
        }

        if (stageNo == 11)
        {
            if (playMode == 0)
                return 220;

            else if (playMode == 1)
                return 220;

            else
                return 220;

        }

        if (stageNo == 12)
        {
            if (playMode == 0)
                return 240;

            else if (playMode == 1)
                return 240;

            else
                return 240;

        }

        if (stageNo == 13)
        {
            if (playMode == 0)
                return 260;

            else if (playMode == 1)
                return 260;

            else
                return 260;

        }

        if (stageNo == 14)
        {
            if (playMode == 0)
                return 280;

            else if (playMode == 1)
                return 280;

            else
                return 280;

        }

        if (stageNo == 15)
        {
            if (playMode == 0)
                return 300;

            else if (playMode == 1)
                return 300;

            else
                return 300;

        }
        if (stageNo == 16)
        {
            if (playMode == 0)
                return 320;

            else if (playMode == 1)
                return 320;

            else
                return 320;
        }

        if (stageNo == 17)
        {
            if (playMode == 0)
                return 340;

            else if (playMode == 1)
                return 340;

            else
                return 340;

        }

        // The step of 20 per stage ends here: stage 18 pays 400 rather than the 360 the earlier
        // pattern would give.
        if (stageNo == 18)
        {
            if (playMode == 0)
                return 400;

            else if (playMode == 1)
                return 400;

            else
                return 400;

        }

        if (stageNo == 19)
        {
            if (playMode == 0)
                return 500;

            else if (playMode == 1)
                return 500;

            else
                return 500;
        }

        if (stageNo == 20)
        {
            if (playMode == 0)
                return 800;

            else if (playMode == 1)
                return 800;

            else
                return 800;
        }

        if (stageNo == 21)
        {
            if (playMode == 0)
                return 1000;

            else if (playMode == 1)
                return 1000;

            else
                return 1000;
        }

        if (stageNo == 22)
        {
            if (playMode == 0)
                return 1200;

            else if (playMode == 1)
                return 1200;

            else
                return 1200;
        }


        // Stage code 8888 scales with the level at 10 coins per level, capped at 500. Level 37
        // gives 370, while level 60 would give 600 and is cut to 500.
        if (stageNo == 8888)
        {
            int num;
            SystemModel data = ES2.Load<SystemModel>("SystemData");
            num = 10 * endressLv;

            // Only the upper side is clamped, so a level of zero gives zero coins and a negative
            // level gives a negative count.
            if (num > 500)
                num = 500;
            return num;
        }

        // Stage code 9999 pays a flat 50 whatever the mode or level.
        if (stageNo == 9999)
        {
            return 50;
        }

        // Any other stage number, including 0, negatives and stages above 22, earns no coins.
        return 0;
    }
}
