/*
 * xUnit tests that play levels through Engine and check what the game's scripts leave in the
 * scene, in GameContext and in PlayerPrefs. Load empties the scene and the saved prefs, builds a
 * level with Program.LoadScene and returns the screen controller. Play then steps frames of 1/30
 * s, and the tests read objects back by the names the scripts give them. The scene, GameContext
 * and PlayerPrefs are static and shared, so edits to GameContext.mapLevel outlast the test that
 * made them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTest
{
    // Levels whose items get broken here, so no other test reads their changed cells.
    private const int BreakLevel = 10, MissLevel = 11, BonusLevel = 12, CrowdedLevel = 20;

    private static GameScreenControl Load(int level)
    {
        // Clear marks the old objects destroyed. Singleton getters such as GameMananger.Instance
        // test their cache with the overloaded ==, so they treat it as null and find the new
        // objects. mapLevel is not reset here.
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        GameContext.curLevelMap = level;
        Program.LoadScene();
        return GameScreenControl.Instance;
    }

    private static void Play(float seconds)
    {
        // Seconds round to whole frames: 0.1 s is 3 frames, 1.1 s is 33, and 1/30 s is 1.
        for (int frame = 0; frame < System.Math.Round(seconds * 30); frame++) Engine.Step(1 / 30f);
    }

    private static GameObject Blast(string tag)
    {
        // There is no physics, so tests hand this Collider to OnTriggerEnter through SendMessage.
        GameObject blast = new GameObject("blast");
        blast.tag = tag;
        blast.AddComponent<Collider>();
        return blast;
    }

    /// <summary>
    /// Levels 0, 15, 30 and 45 are the first of each season, and no test changes their cells.
    /// </summary>
    [Theory]
    [InlineData(0)]
    [InlineData(15)]
    [InlineData(30)]
    [InlineData(45)]
    public void DrawMapLaysEveryCellOfItsSeason(int level)
    {
        Load(level);
        Play(0.1f);
        Assert.Equal(GameContext.maxI * GameContext.maxJ, GameObject.Find("Background").transform.Cast<Transform>().Count());
        ILookup<string, SpriteRenderer> sprites = Object.FindObjectsOfType<SpriteRenderer>().ToLookup(r => r.gameObject.name);
        for (int i = 0; i < GameContext.maxI; i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                int code = GameContext.mapLevel[level, i, j];
                string cell = " " + i + " " + j;
                // Extra ground codes get a second map sprite. Empty cells and spawn codes 0, 101
                // to 104 and 200 get only the base tile.
                bool ground = new[] { 10, 11, 12, 34, 35 }.Contains(code);
                Assert.Equal(ground ? 2 : 1, sprites["map" + cell].Count());
                string prefix = GameContext.arrItemCanDestroy.Contains(code) ? "item" : GameContext.arrItemUndestroy.Contains(code) ? "undestroy" : ground ? "map" : null;
                if (prefix != null)
                {
                    // A drawn object's sortingOrder equals its row, so each row draws over the
                    // rows above it. The lookup gives an empty group for an absent name, so the
                    // counts below are 0 for the other kinds.
                    Assert.Contains(sprites[prefix + cell], r => r.sortingOrder == i);
                }
                Assert.Equal(prefix == "item" ? 1 : 0, sprites["item" + cell].Count());
                Assert.Equal(prefix == "undestroy" ? 1 : 0, sprites["undestroy" + cell].Count());
            }
        }
    }

    [Fact]
    public void StartPlacesPlayerEnemiesAndBoss()
    {
        // Level 45 is in season 4, the only layout with a boss, code 200 at row 5, column 6.
        GameScreenControl game = Load(45);
        Play(1.2f);
        Assert.Equal("3", game.livesText.text);
        Vector3 start = GameObject.Find("map 1 1").transform.position;
        Assert.Equal(start, GameObject.Find("Player(Clone)").transform.position);
        Assert.Equal(new Vector3(start.x, start.y, -10f), Camera.main.transform.position);
        string[] prefabs = { "Enemy3", "Enemy4", "Enemy5", "Enemy2" };
        int[] codes = { 101, 102, 103, 104 };
        for (int k = 0; k < codes.Length; k++)
        {
            // Single both finds the cell and checks that the code occurs once. Cell c is row c /
            // 13 and column c % 13, so code 101 at row 1, column 11 is cell 24.
            int cell = Enumerable.Range(0, GameContext.maxI * GameContext.maxJ).Single(c => GameContext.mapLevel[45, c / GameContext.maxJ, c % GameContext.maxJ] == codes[k]);
            Assert.Equal(game.GetObjectBG(cell / GameContext.maxJ, cell % GameContext.maxJ).transform.position, GameObject.Find(prefabs[k] + "(Clone)").transform.position);
        }
        Assert.Equal(GameObject.Find("map 5 6").transform.position, GameObject.Find("Boss(Clone)").transform.position);
        // Four spawn codes plus the boss show as 4/4.
        Assert.Equal("4/4", game.numberEnemyText.text);
        Assert.Equal(140f, game._time);
    }

    [Fact]
    public void TimeIsCappedAt360()
    {
        // This overwrites the 104 in season 2's row 5, leaving 11 new spawns plus the 101, 102 and
        // 103 elsewhere: 14 in all.
        for (int j = 1; j < GameContext.maxJ - 1; j++) GameContext.SetValueMatrix(CrowdedLevel, 5, j, 101);
        GameScreenControl game = Load(CrowdedLevel);
        Play(1.1f);
        Assert.Equal("14/14", game.numberEnemyText.text);
        Assert.Equal(360f, game._time);
    }

    [Fact]
    public void CountdownTurnsRedBelowTenSeconds()
    {
        GameScreenControl game = Load(0);
        Play(1.1f);
        // After one frame the time left is just under 125.7, and 125 seconds shows as 02:05.
        game.totalTime = 125.7f;
        Play(1 / 30f);
        Assert.Equal("02:05", game.textTime.text);
        Assert.Equal(Color.white, game.textTime.color);
        // A frame of about 0.033 s takes 10.02 just below ten, so the label reads 00:09 and turns
        // red with both tweens on. 10.5 stays above ten and switches them back off.
        game.totalTime = 10.02f;
        Play(1 / 30f);
        Assert.Equal("00:09", game.textTime.text);
        Assert.Equal(Color.red, game.textTime.color);
        Assert.True(game.textTime.GetComponent<TweenAlpha>().enabled && game.textTime.GetComponent<TweenScale>().enabled);
        game.totalTime = 10.5f;
        Play(1 / 30f);
        Assert.Equal(Color.white, game.textTime.color);
        Assert.False(game.textTime.GetComponent<TweenAlpha>().enabled || game.textTime.GetComponent<TweenScale>().enabled);
    }

    [Theory]
    [InlineData("isPause")]
    [InlineData("isShowDialog")]
    [InlineData("gameOver")]
    [InlineData("gameWin")]
    public void CountdownStops(string flag)
    {
        GameScreenControl game = Load(0);
        Play(1.1f);
        // Sets the named GameContext flag by reflection. Any one of the four keeps totalTime still
        // over the next 15 frames.
        typeof(GameContext).GetField(flag).SetValue(null, true);
        float left = game.totalTime;
        Play(0.5f);
        Assert.Equal(left, game.totalTime);
    }

    [Fact]
    public void RunningOutOfTimeInvitesThenEndsTheGame()
    {
        GameScreenControl game = Load(0);
        Play(1.1f);
        // 0.02 s runs out within the 6 frames that follow. The invite dialog comes first and game
        // over is held back.
        game.totalTime = 0.02f;
        Play(0.2f);
        GameMananger dialogs = GameMananger.Instance;
        Assert.True(dialogs.dialogInviteFB.activeSelf && GameContext.isShowDialogInvite);
        Assert.False(dialogs.dialogGameOver.activeSelf);
        // Hiding the invite is what brings up the game over dialog within the next 9 frames.
        dialogs.StartCoroutine(GameUtil.Instance().HideDialog(dialogs.dialogInviteFB));
        Play(0.3f);
        Assert.False(dialogs.dialogInviteFB.activeSelf);
        Assert.True(dialogs.dialogGameOver.activeSelf && GameContext.gameOver);
        // Once the game is over, a kill no longer changes the count.
        game.minusEnemy();
        Assert.Equal("4/4", game.numberEnemyText.text);
    }

    [Fact]
    public void KillingTheLastEnemyWinsTheLevel()
    {
        GameScreenControl game = Load(0);
        Play(1.1f);
        for (int k = 0; k < 3; k++) game.minusEnemy();
        Assert.Equal("1/4", game.numberEnemyText.text);
        Assert.False(GameContext.gameWin);
        game.minusEnemy();
        Assert.True(GameContext.gameWin && GameMananger.Instance.dialogGameWin.activeSelf);
        // The keys are 1-based: winning index 0 sets MaxLevelUnlock to 2 and stores the stars
        // under StarLevel1.
        Assert.Equal(2, PlayerPrefs.GetInt("MaxLevelUnlock"));
        Assert.Equal(3, PlayerPrefs.GetInt("StarLevel1"));
        // A kill past zero leaves the count at 0 rather than going negative.
        game.minusEnemy();
        Assert.Equal("0/4", game.numberEnemyText.text);
        Assert.Equal(0, GameContext.numberEnemy);
    }

    /// <summary>
    /// The cases sit on the borders: exactly 84 s left still earns 3 stars, exactly 42 s earns 2,
    /// and 41.9 s earns only 1.
    /// </summary>
    [Theory]
    [InlineData(84f, 3)]
    [InlineData(42f, 2)]
    [InlineData(41.9f, 1)]
    public void StarsFollowTheTimeLeft(float left, int stars)
    {
        GameScreenControl game = Load(0);
        Play(1.1f);
        PlayerPrefs.SetInt("StarLevel1", 0);
        game.totalTime = left;
        for (int k = 0; k < 4; k++) game.minusEnemy();
        Assert.Equal(stars, PlayerPrefs.GetInt("StarLevel1"));
    }

    [Fact]
    public void WinningAnEarlierLevelKeepsTheUnlock()
    {
        GameScreenControl game = Load(0);
        // Set before the first frame, so winning level 1 must leave the higher unlock alone.
        PlayerPrefs.SetInt("MaxLevelUnlock", 10);
        Play(1.1f);
        for (int k = 0; k < 4; k++) game.minusEnemy();
        Assert.Equal(10, PlayerPrefs.GetInt("MaxLevelUnlock"));
    }

    [Fact]
    public void RebornAddLivesAndAddTime()
    {
        GameScreenControl game = Load(0);
        Play(1.1f);
        GameObject.Find("Player(Clone)").transform.position = new Vector3(2f, -2f, 0f);
        Play(1 / 30f);
        GameContext.playerDie = true;
        game.ReBornPlayer();
        Assert.Equal("2", game.livesText.text);
        // Just after the respawn the camera sits at the origin. One frame later FollowPlayer has
        // brought it to (0.4, -0.4, -10).
        Assert.Equal(new Vector3(0f, 0f, -10f), Camera.main.transform.position);
        Assert.False(GameObject.Find("btnRemoteBomb"));
        Assert.False(GameContext.playerDie);
        Play(1 / 30f);
        Assert.Equal(new Vector3(0.4f, -0.4f, -10f), Camera.main.transform.position);
        game.addLives();
        Assert.Equal("3", game.livesText.text);
        float left = game.totalTime;
        game.addTime(20f);
        Assert.Equal(left + 20f, game.totalTime);
    }

    [Fact]
    public void BlastBreaksAnItemAndPaysCoins()
    {
        Load(BreakLevel);
        Play(0.1f);
        // Level 10 is in season 1, where cell (3, 1) holds code 1, a breakable item.
        GameObject item = GameObject.Find("item 3 1");
        PlayerPrefs.SetInt("TotalCoin", 5);
        // A fixed seed makes the bonus roll repeat: seed 1 drops no bonus, while seed 14 in
        // BonusDropsAtTheItemsRowOrder drops one.
        Random.InitState(1);
        item.SendMessage("OnTriggerEnter", Blast("nhanhbom").GetComponent<Collider>());
        Play(1 / 30f);
        Assert.False(item);
        // The broken cell's code becomes 0. The coins go from 5 to 15, and the floating +10 sits
        // at the cell's x.
        Assert.Equal(0, GameContext.mapLevel[BreakLevel, 3, 1]);
        Assert.Equal(15, PlayerPrefs.GetInt("TotalCoin"));
        TextMesh coin = Object.FindObjectOfType<TextMesh>();
        Assert.Equal("+10", coin.text);
        Assert.Equal(GameObject.Find("map 3 1").transform.position.x, coin.transform.position.x);
        Assert.False(GameContext.isItemBonus);
    }

    [Fact]
    public void OnlyABlastBreaksAnItem()
    {
        Load(MissLevel);
        Play(0.1f);
        GameObject item = GameObject.Find("item 3 1");
        item.SendMessage("OnTriggerEnter", Blast("Untagged").GetComponent<Collider>());
        Play(1 / 30f);
        Assert.True(item);
        Assert.Equal(1, GameContext.mapLevel[MissLevel, 3, 1]);
        Assert.Equal(0, PlayerPrefs.GetInt("TotalCoin"));
    }

    [Fact]
    public void BonusDropsAtTheItemsRowOrder()
    {
        Load(BonusLevel);
        Play(0.1f);
        Random.InitState(14);
        GameObject.Find("item 3 1").SendMessage("OnTriggerEnter", Blast("nhanhbom").GetComponent<Collider>());
        // Find returns a true null for an absent name, so ?? falls through to the fire bonus. No
        // frame has run, so the bonus is made during the trigger call itself.
        GameObject bonus = GameObject.Find("itemBomb 3 1") ?? GameObject.Find("itemFire 3 1");
        Assert.True(bonus && GameContext.isItemBonus);
        // The bonus's sprite child takes sortingOrder 3, the item's row.
        Assert.Equal(3, bonus.transform.Cast<Transform>().Single().GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void FloatingTextRisesAndGoes()
    {
        Load(0);
        Play(0.1f);
        // Instantiate runs Awake on the copy, so the sorting layer is already set before any
        // frame.
        GameObject text = (GameObject)Object.Instantiate(Object.FindObjectOfType<ItemMap>().lblCoiniBonus, new Vector3(1f, 1f, 0f), Quaternion.identity);
        Assert.Equal("Bomno", text.GetComponent<MeshRenderer>().sortingLayerName);
        Play(1f);
        // Over 30 frames the text rises from y = 1 to 1.5. After 18 more frames, 1.6 s in all, it
        // is gone.
        Assert.Equal(1.5f, text.transform.position.y, 3);
        Play(0.6f);
        Assert.False(text);
    }

    [Fact]
    public void ScalesFitTheScreen()
    {
        // The screen size is shared static state, so it is restored in finally and later tests see
        // 1024 by 768.
        Screen.width = 1920;
        Screen.height = 1080;
        try
        {
            Load(0);
            GameObject big = new GameObject("big"), bigItem = new GameObject("big item");
            big.transform.localScale = bigItem.transform.localScale = new Vector3(2f, 2f, 1f);
            big.AddComponent<Scale>();
            bigItem.AddComponent<ScaleItem>();
            Play(0.1f);
            // At 1920 by 1080 the background scale is 680 × 1920 / (960 × 1080), about 1.259, and
            // an item's is 3 × 1920 / (4 × 1080), about 1.333. Objects that start at scale 2 end
            // at twice these values.
            Assert.Equal(680 * 1920 / (960 * 1080f), GameObject.Find("Background").transform.localScale.x, 4);
            Assert.Equal(3 * 1920 / (4 * 1080f), GameObject.Find("item 3 1").transform.localScale.y, 4);
            Assert.Equal(2 * 680 * 1920 / (960 * 1080f), big.transform.localScale.x, 4);
            Assert.Equal(2 * 3 * 1920 / (4 * 1080f), bigItem.transform.localScale.y, 4);
        }
        finally
        {
            Screen.width = 1024;
            Screen.height = 768;
        }
    }

    [Fact]
    public void SoundOffMutesAndPlaysNothing()
    {
        Load(0);
        // Showing the dialog activates its btnOk, so FindObjectOfType, which sees only active
        // objects, returns that button's UIPlaySound.
        GameUtil.Instance().ShowDialog(GameMananger.Instance.dialogGameWin);
        AudioClip clip = new AudioClip();
        PlayerPrefs.SetInt("StateSound", SoundManager.SOUND_OFF);
        SoundManager.SoundConfig();
        SoundManager.PlaySound(clip);
        Assert.Equal(0f, Object.FindObjectOfType<UIPlaySound>().volume);
        // With sound off, PlaySound makes no one-shot object. With sound on, it makes one that
        // holds the clip.
        Assert.False(GameObject.Find("One shot audio"));
        PlayerPrefs.SetInt("StateSound", SoundManager.SOUND_ON);
        SoundManager.SoundConfig();
        SoundManager.PlaySound(clip);
        Assert.Equal(1f, Object.FindObjectOfType<UIPlaySound>().volume);
        Assert.Same(clip, GameObject.Find("One shot audio").GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void DialogShowsThenHidesAfterATenthOfASecond()
    {
        Load(0);
        Play(0.1f);
        GameObject dialog = GameMananger.Instance.dialogGameWin;
        GameUtil.Instance().ShowDialog(dialog);
        // ShowDialog pauses the game and reaches scale 1 at once, since the iTween stub jumps to
        // the end scale.
        Assert.True(dialog.activeSelf && GameContext.isShowDialog && GameContext.isPause);
        Assert.Equal(1f, dialog.transform.localScale.x);
        GameMananger.Instance.StartCoroutine(GameUtil.Instance().HideDialog(dialog));
        // The coroutine clears isShowDialog before its first wait. The dialog stays up and paused
        // for one frame, then is hidden and unpaused once 0.1 s has passed, 4 frames in.
        Assert.False(GameContext.isShowDialog);
        Play(1 / 30f);
        Assert.True(dialog.activeSelf && GameContext.isPause);
        Play(0.1f);
        Assert.False(dialog.activeSelf || GameContext.isPause);
    }

    [Fact]
    public void BoardLookupsFindCellsByName()
    {
        GameScreenControl game = Load(3);
        Play(0.1f);
        int cells = GameContext.maxI * GameContext.maxJ;
        // Cast walks mapLevel level by level, row by row, so level 3's 143 codes start at 3 × 143.
        int[] codes = GameContext.mapLevel.Cast<int>().Skip(3 * cells).Take(cells).ToArray();
        int ground = codes.Count(GameContext.arrItemBG.Contains);
        Assert.Equal(ground, game.listItemBG.Count);
        game.GetListAllItem();
        Assert.Equal(cells, game.listAllItem.Count);
        Assert.Equal("map 1 1", game.GetObject(1, 1).name);
        Assert.Equal("item 3 1", game.GetObjectCanDestroy(3, 1).name);
        Assert.Equal("undestroy 2 2", game.GetObject2(2, 2).name);
        Assert.Same(GameObject.Find("map 5 6"), game.GetObjectBG(5, 6));
        // Row maxI is off the board, so these lookups return null. Cell (2, 2) holds obstacle code
        // 7, so the breakable lookup finds nothing there.
        Assert.Null(game.GetObject(GameContext.maxI, 0));
        Assert.Null(game.GetObjectCanDestroy(2, 2));
        Assert.Null(game.GetObject2(GameContext.maxI, 0));
        game.GetListItemCandestroy();
        int items = GameObject.FindGameObjectsWithTag("itemmap").Length;
        Assert.Equal(codes.Count(GameContext.arrItemCanDestroy.Contains), items);
        Assert.Equal(items, game.listItemCanDestroy.Count);
        Assert.Equal(items + 1, game.numberItem());
        // getI and getJ give back the row and column, 2 and 4, of the obstacle at that cell.
        Assert.Equal(2, GameUtil.Instance().getI(game.GetObject2(2, 4)));
        Assert.Equal(4, GameUtil.Instance().getJ(game.GetObject2(2, 4)));
    }
}
