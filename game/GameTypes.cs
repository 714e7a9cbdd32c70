/// <summary>
/// 游戏状态
/// </summary>
public enum GameStante
{
    PAUSE,
    START,
    OVER,
    MAMAGE,
    TEACH
}

/// <summary>
/// 英雄移动状态 也是动画参数名
/// </summary>
public enum HeroState
{
    Forward,
    Left,
    Right,
    SpeedUP
}

/// <summary>
/// 英雄所在位置
/// </summary>
public enum HeroPos
{
    Left,
    Middle,
    Right
}

/// <summary>
/// 障碍物所在列
/// </summary>
public enum InTheColumn
{
    One,
    Two,
    Three
}

/// <summary>
/// 障碍物类型
/// </summary>
public enum HamperType
{
    NULL = 0,
    Bench,
    Barrel,
    Bonsai
}

public delegate bool Probability(int min, int max, int value);
