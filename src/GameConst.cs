/// <summary>
/// 定数
/// </summary>
public static class GameConst
{
    /// <summary>
    /// キャラタイプ
    /// </summary>
    public static class tagCharType
    {
        //近距離
        public const int NSHORT = 1;
        //遠距離
        public const int NLONG = 2;
        //基地
        public const int BASE = 3;
    }
}

/// <summary>
/// キャラタイプ(1:歩兵、2:魔法使い、3:巨人)
/// </summary>
public enum CharType
{
    ATK = 1,
    VIT = 2,
    MAA = 3
}

/// <summary>
/// 移動方向(0:上、1:右、2:下、3:左)
/// </summary>
public enum MoveDir
{
    TOP = 0,
    RIGHT = 1,
    BUTTOM = 2,
    LEFT = 3
}

/// <summary>
/// バトルSEの種類(1:剣、2:魔法)
/// </summary>
public enum BattleSE
{
    KICK = 1,
    SWORD = 2
}
