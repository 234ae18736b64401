using UnityEngine;

public class ExpTable
{
    /// <summary>
    /// Experience needed to go from level to level + 1: 100 per level, so level 1 needs 100 and
    /// level 10 needs 1000. Levels below 1 count as 1, so the result is never 0.
    /// </summary>
    public static int GetBaseExp(int level)
    {
        if (level < 1)
        {
            level = 1;
        }
        return level * 100;
    }
}
