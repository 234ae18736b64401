using UnityEngine;

/// <summary>
/// カードデルの中身: the odds of each rarity and the roster of cards a draw can give.
/// </summary>
public class GachaChar
{
    /// <summary>
    /// Odds by rarity while fewer than 9 stories are cleared. Row r is rarity r+1; column 1 is the
    /// percent shown on the draw screen, and the percents of a table add up to 100.
    /// </summary>
    public static string[,] nakami3 = {
        { "1", "60" },
        { "2", "25" },
        { "3", "10" },
        { "4", "4" },
        { "5", "1" },
    };

    /// <summary>
    /// Odds from 9 cleared stories on.
    /// </summary>
    public static string[,] nakami4 = {
        { "1", "45" },
        { "2", "30" },
        { "3", "15" },
        { "4", "7" },
        { "5", "3" },
    };

    /// <summary>
    /// Odds from 15 cleared stories on.
    /// </summary>
    public static string[,] nakami5 = {
        { "1", "35" },
        { "2", "30" },
        { "3", "20" },
        { "4", "10" },
        { "5", "5" },
    };

    // Column 0 is the card's number (its uniquId, as saved in "GetCharNo"). Column 1 holds, comma
    // separated: animator, name, charType, detail, spriteName, then life, atk, def, speed, delay,
    // atkRange, homing, recoveryPoint, num, bornCount, knockBack, comment, removeComment,
    // endComment. Speed, delay, atkRange and homing are stored at ten times their in-battle size.
    public static string[,] rare1 = {
        { "3", "Player2,見習い兵,1,テスト,char_p_f01_28,100,5,5,15,19,10,0,1,10,0,2,よろしく！,また会う日まで。。,また会う日まで。。" },
        { "4", "Player4,剣士,1,剣を振るう歩兵,char_p_f01_4,120,6,6,15,18,10,0,1,8,0,2,まかせて！,また会う日まで。。,また会う日まで。。" },
        { "5", "PlayerM2,見習い魔法使い,2,遠くから魔法を放つ,char_p_m01_2,80,10,4,14,25,30,10,1,5,0,2,がんばります！,また会う日まで。。,また会う日まで。。" },
    };

    public static string[,] rare2 = {
        { "6", "Player3,槍兵,1,長い槍で戦う歩兵,char_p_f01_3,200,12,10,18,16,10,0,2,8,0,2,いくぞ！,さらばだ。,さらばだ。" },
        { "7", "PlayerM3,魔法使い,2,炎の魔法を操る,char_p_m01_3,150,20,8,15,22,32,12,2,5,0,2,燃やしちゃうよ！,またね。,またね。" },
        { "8", "Hamu,ハムスター,3,卵からかえる巨人,char_p_b01_1,2000,40,20,10,30,10,0,5,1,10,4,ちゅー！,ちゅー。。,ちゅー。。" },
    };

    public static string[,] rare3 = {
        { "9", "Player12,騎士,1,鎧に身を包んだ歩兵,char_p_f02_12,350,30,20,25,14,10,0,4,6,0,3,お守りします！,お元気で。,お元気で。" },
        { "10", "Usagi,うさぎ,3,卵からかえる巨人,char_p_b01_2,3000,60,25,12,28,10,0,6,1,10,4,ぴょん！,ぴょん。。,ぴょん。。" },
    };

    public static string[,] rare4 = {
        { "11", "Player25,重騎士,1,守りの固い歩兵,char_p_f02_25,500,45,35,22,12,10,0,6,5,0,3,この盾で守る！,名残惜しい。,名残惜しい。" },
        { "12", "PlayerM8,大魔導士,2,強力な魔法を放つ,char_p_m02_8,400,70,20,18,18,40,20,5,4,0,3,魔法の真髄を見せよう,達者でな。,達者でな。" },
        { "13", "Morikuma,森のくま,3,卵からかえる巨人,char_p_b01_3,5000,90,30,12,25,10,0,8,1,12,5,がおー！,がおー。。,がおー。。" },
    };

    public static string[,] rare5 = {
        { "14", "Player35,盾の勇者,1,仲間を守る伝説の歩兵,char_p_f03_35,800,80,50,30,8,10,0,10,4,0,4,世界を救おう！,またいつか。,またいつか。" },
        { "15", "Player7,剣聖,1,剣を極めた歩兵,char_p_f03_7,850,95,40,35,6,10,0,10,3,0,4,参る！,さらば。,さらば。" },
        { "16", "Dragon,ドラゴン,3,卵からかえる最強の巨人,char_p_b02_1,9000,200,40,15,20,10,0,15,1,15,5,ぎゃおー！,ぎゃおー。。,ぎゃおー。。" },
        { "17", "Gorira,ゴリラ,3,卵からかえる力自慢の巨人,char_p_b02_2,8000,180,45,14,20,10,0,15,1,12,5,うほっ！,うほ。。,うほ。。" },
    };

    /// <summary>
    /// Draws one card. The rarity is picked with the odds table for the saved clearStory (the
    /// same thresholds the draw screen shows), then a card of that rarity at random. Each call
    /// returns a new model.
    /// </summary>
    public static PlayerParamModel GetChar()
    {
        SystemModel systemData = ES2.Load<SystemModel>("SystemData");
        string[,] nakami;
        if (int.Parse(systemData.clearStory) < 9)
        {
            nakami = nakami3;
        }
        else if (int.Parse(systemData.clearStory) < 15)
        {
            nakami = nakami4;
        }
        else
        {
            nakami = nakami5;
        }

        // A roll of 0..99 falls in the row whose running total of percents first exceeds it.
        int roll = Random.Range(0, 100);
        int total = 0;
        int rare = 1;
        for (int i = 0; i < nakami.GetLength(0); i++)
        {
            total += int.Parse(nakami[i, 1]);
            if (roll < total)
            {
                rare = int.Parse(nakami[i, 0]);
                break;
            }
        }

        string[,] table;
        if (rare == 1)
        {
            table = rare1;
        }
        else if (rare == 2)
        {
            table = rare2;
        }
        else if (rare == 3)
        {
            table = rare3;
        }
        else if (rare == 4)
        {
            table = rare4;
        }
        else
        {
            table = rare5;
        }

        int no = Random.Range(0, table.GetLength(0));
        string[] data = table[no, 1].Split(',');

        PlayerParamModel playerParam = new PlayerParamModel();
        playerParam.uniquId = int.Parse(table[no, 0]);
        playerParam.animator = data[0];
        playerParam.charName = data[1];
        playerParam.charType = int.Parse(data[2]);
        playerParam.detail = data[3];
        playerParam.spriteName = data[4];
        playerParam.life = float.Parse(data[5]);
        playerParam.atk = float.Parse(data[6]);
        playerParam.def = float.Parse(data[7]);
        playerParam.speed = float.Parse(data[8]);
        playerParam.delay = float.Parse(data[9]);
        playerParam.atkRange = float.Parse(data[10]);
        playerParam.homing = float.Parse(data[11]);
        playerParam.recoveryPoint = float.Parse(data[12]);
        playerParam.num = int.Parse(data[13]);
        playerParam.bornCount = int.Parse(data[14]);
        playerParam.knockBack = int.Parse(data[15]);
        playerParam.comment = data[16];
        playerParam.removeComment = data[17];
        playerParam.endComment = data[18];
        playerParam.rare = rare;
        playerParam.level = 1;
        playerParam.exp = 0;
        playerParam.readerFlg = 0;
        playerParam.MergeCount = 0;
        return playerParam;
    }
}
