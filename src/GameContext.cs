/// <summary>
/// Static state of the running level: the stored level layouts, the item code groups, and the
/// flags that the timer, the dialogs and the player read.
/// </summary>
public class GameContext
{
    public static int maxI = 11;
    public static int maxJ = 13;
    /// <summary>
    /// 0-based index of the level to play; set before the level's scene loads.
    /// </summary>
    public static int curLevelMap = 0;
    public static int NUMBER_LIVES_PLAYER = 3;
    public static int numberEnemy = 0;
    public static bool isStartGame = false;
    public static bool gameOver = false;
    public static bool gameWin = false;
    public static bool isShowDialog = false;
    public static bool isPause = false;
    public static bool isShowDialogInvite = false;
    public static bool playerDie = false;
    public static bool isItemBonus = false;
    /// <summary>
    /// Codes whose cell holds only "map i j" tiles: empty ground, extra ground, enemy and boss
    /// spawns.
    /// </summary>
    public static int[] arrItemBG = { 0, 10, 11, 12, 34, 35, 101, 102, 103, 104, 200 };
    /// <summary>
    /// Codes drawn as breakable "item i j" objects.
    /// </summary>
    public static int[] arrItemCanDestroy = { 1, 2, 3, 4, 5, 13, 22, 23, 29 };
    /// <summary>
    /// Codes drawn as permanent "undestroy i j" obstacles.
    /// </summary>
    public static int[] arrItemUndestroy = { 6, 7, 8, 9, 36, 14, 15, 16, 17, 18, 19, 20, 21, 24, 25, 26, 27, 28, 30, 31, 32, 33 };

    // One layout a season; 101 to 104 are enemy spawns and 200 the boss.
    private static int[,] season1 = {
        { 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6 },
        { 6, 0, 0, 0, 1, 0, 2, 0, 3, 0, 0, 101, 6 },
        { 6, 0, 7, 4, 8, 0, 9, 5, 36, 0, 7, 0, 6 },
        { 6, 1, 0, 0, 2, 10, 0, 0, 3, 0, 4, 0, 6 },
        { 6, 5, 8, 0, 9, 0, 36, 1, 7, 0, 8, 2, 6 },
        { 6, 0, 0, 3, 0, 11, 104, 0, 0, 12, 0, 0, 6 },
        { 6, 2, 9, 0, 7, 0, 8, 4, 9, 0, 36, 1, 6 },
        { 6, 0, 5, 0, 1, 0, 0, 2, 0, 3, 0, 0, 6 },
        { 6, 3, 36, 0, 7, 4, 8, 0, 9, 5, 7, 0, 6 },
        { 6, 102, 0, 1, 0, 0, 2, 0, 0, 0, 3, 103, 6 },
        { 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6 }
    };
    private static int[,] season2 = {
        { 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16 },
        { 16, 0, 0, 0, 13, 0, 13, 0, 13, 0, 0, 101, 16 },
        { 16, 0, 14, 13, 15, 0, 17, 13, 18, 0, 19, 0, 16 },
        { 16, 13, 0, 0, 13, 0, 0, 0, 13, 0, 13, 0, 16 },
        { 16, 13, 20, 0, 21, 0, 14, 13, 15, 0, 17, 13, 16 },
        { 16, 0, 0, 13, 0, 0, 104, 0, 0, 13, 0, 0, 16 },
        { 16, 13, 18, 0, 19, 0, 20, 13, 21, 0, 14, 13, 16 },
        { 16, 0, 13, 0, 13, 0, 0, 13, 0, 13, 0, 0, 16 },
        { 16, 13, 15, 0, 17, 13, 18, 0, 19, 13, 20, 0, 16 },
        { 16, 102, 0, 13, 0, 0, 13, 0, 0, 0, 13, 103, 16 },
        { 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16 }
    };
    private static int[,] season3 = {
        { 24, 24, 24, 24, 24, 24, 24, 24, 24, 24, 24, 24, 24 },
        { 24, 0, 0, 0, 22, 0, 23, 0, 22, 0, 0, 101, 24 },
        { 24, 0, 25, 23, 26, 0, 27, 22, 28, 0, 25, 0, 24 },
        { 24, 22, 0, 0, 23, 0, 0, 0, 22, 0, 23, 0, 24 },
        { 24, 23, 26, 0, 27, 0, 28, 22, 25, 0, 26, 23, 24 },
        { 24, 0, 0, 22, 0, 0, 104, 0, 0, 23, 0, 0, 24 },
        { 24, 22, 27, 0, 28, 0, 25, 23, 26, 0, 27, 22, 24 },
        { 24, 0, 23, 0, 22, 0, 0, 23, 0, 22, 0, 0, 24 },
        { 24, 22, 28, 0, 25, 23, 26, 0, 27, 22, 28, 0, 24 },
        { 24, 102, 0, 23, 0, 0, 22, 0, 0, 0, 23, 103, 24 },
        { 24, 24, 24, 24, 24, 24, 24, 24, 24, 24, 24, 24, 24 }
    };
    private static int[,] season4 = {
        { 32, 32, 32, 32, 32, 32, 32, 32, 32, 32, 32, 32, 32 },
        { 32, 0, 0, 0, 29, 0, 29, 0, 29, 0, 0, 101, 32 },
        { 32, 0, 30, 29, 31, 0, 33, 29, 30, 0, 31, 0, 32 },
        { 32, 29, 0, 0, 29, 34, 0, 0, 29, 0, 29, 0, 32 },
        { 32, 29, 33, 0, 30, 0, 31, 29, 33, 0, 30, 29, 32 },
        { 32, 0, 0, 29, 0, 35, 200, 0, 0, 34, 0, 104, 32 },
        { 32, 29, 31, 0, 33, 0, 30, 29, 31, 0, 33, 29, 32 },
        { 32, 0, 29, 0, 29, 0, 0, 29, 0, 29, 0, 0, 32 },
        { 32, 29, 30, 0, 31, 29, 33, 0, 30, 29, 31, 0, 32 },
        { 32, 102, 0, 29, 0, 35, 29, 0, 0, 0, 29, 103, 32 },
        { 32, 32, 32, 32, 32, 32, 32, 32, 32, 32, 32, 32, 32 }
    };
    /// <summary>
    /// The 60 levels, 15 a season; each level starts from its season's layout.
    /// </summary>
    public static int[,,] mapLevel = InitMapLevel();

    private static int[,,] InitMapLevel()
    {
        int[][,] seasons = { season1, season2, season3, season4 };
        int[,,] levels = new int[60, maxI, maxJ];
        for (int level = 0; level < 60; level++)
        {
            for (int i = 0; i < maxI; i++)
            {
                for (int j = 0; j < maxJ; j++)
                {
                    levels[level, i, j] = seasons[level / 15][i, j];
                }
            }
        }
        return levels;
    }

    public static void SetValueMatrix(int level, int i, int j, int value)
    {
        mapLevel[level, i, j] = value;
    }

    /// <summary>
    /// Puts the flags and counters back to their values at a level's start.
    /// </summary>
    public static void reset()
    {
        NUMBER_LIVES_PLAYER = 3;
        numberEnemy = 0;
        isStartGame = false;
        gameOver = false;
        gameWin = false;
        isShowDialog = false;
        isPause = false;
        isShowDialogInvite = false;
        playerDie = false;
        isItemBonus = false;
    }

    /// <summary>
    /// Clears the player's state after a respawn.
    /// </summary>
    public static void resetPlayer()
    {
        playerDie = false;
    }
}
