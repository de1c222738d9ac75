/*
 * Runs one level from the command line. Main reads an optional 1-based level and play time.
 * LoadScene builds the level's objects, Engine.Step plays 30 frames a second, and the resulting
 * state is read back from the scene and printed. LoadScene links in-scene scripts to prefabs that
 * stay out of the scene, which the game's scripts copy with Instantiate. Each link is set right
 * after AddComponent has already run Awake, and Start runs only on the first Step, once every link
 * is in place. The tests build their scenes with the same LoadScene.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part for one level: builds the scene that the level's Unity scene and
/// prefabs hold, each prefab a blank placeholder, plays frames, and prints what the screen shows.
/// </summary>
public class Program
{
    /// <summary>
    /// Prefab names that Items makes breakable by tagging them itemmap and giving them ItemMap and
    /// ScaleItem; every other name gets only a sprite.
    /// </summary>
    private static readonly string[] breakable = { "wood", "wood2", "trang13", "dai13", "vang13", "pine", "bush15", "glass15", "wood16" };

    public static void Main(string[] args)
    {
        // Both arguments are optional, so no arguments play level 1 for 3 seconds. The level is
        // 1-based and GameContext.curLevelMap is 0-based, so level 16 becomes index 15.
        int level = args.Length > 0 ? int.Parse(args[0]) : 1;
        // Invariant culture makes "2.5" parse the same way in every locale.
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 3f;
        GameContext.curLevelMap = level - 1;
        LoadScene();
        // Frames are 1/30 s each, so the default 3 seconds rounds to 90 frames.
        for (int frame = 0; frame < Math.Round(seconds * 30); frame++)
        {
            Engine.Step(1 / 30f);
        }

        GameScreenControl game = GameScreenControl.Instance;
        // The season is the index divided by 15, plus one: index 15 is season 2.
        Console.WriteLine("Level " + level + " (season " + (GameContext.curLevelMap / 15 + 1) + ")");
        Console.WriteLine("Lives " + game.livesText.text + "   Enemies " + game.numberEnemyText.text + "   Time " + game.textTime.text);
        // Instantiate names each copy after its prefab plus "(Clone)", so this finds the spawned
        // player. A destroyed or absent player prints none.
        GameObject player = GameObject.Find("Player(Clone)");
        Console.WriteLine("Player " + (player ? Format(player.transform.position) : "none") + "   Camera " + Format(Camera.main.transform.position));
        GameMananger dialogs = GameMananger.Instance;
        // The dialogs start inactive and Find skips inactive objects, so they are read through
        // GameMananger's fields and kept only if activeSelf is true.
        string open = string.Join(", ", new[] { dialogs.dialogInviteFB, dialogs.dialogGameOver, dialogs.dialogGameWin }.Where(d => d.activeSelf).Select(d => d.name));
        Console.WriteLine("Dialogs open: " + (open.Length > 0 ? open : "none"));
        for (int i = 0; i < GameContext.maxI; i++)
        {
            string row = "";
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                // Obstacles print #, breakable items print *, and every other cell prints a dot,
                // including one whose item is already destroyed.
                row += GameObject.Find("undestroy " + i + " " + j) ? '#' : GameObject.Find("item " + i + " " + j) ? '*' : '.';
            }
            Console.WriteLine(row);
        }
    }

    private static string Format(Vector3 v)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z);
    }

    /// <summary>
    /// Loads the scene for GameContext.curLevelMap, as opening the level's Unity scene does.
    /// </summary>
    public static void LoadScene()
    {
        GameObject camera = new GameObject("Main Camera");
        // Camera.main finds the camera by this tag. FollowPlayer moves only x and y, so z stays at
        // -10.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        camera.AddComponent<FollowPlayer>();
        new GameObject("Background").AddComponent<Scale>();

        // A prefab is kept out of the scene, so AddComponent runs no Awake on it and no frame
        // updates it. Awake runs on each copy when Instantiate makes it.
        GameObject coinText = Engine.Prefab("lblCoinBonus");
        coinText.AddComponent<TextMesh>();
        coinText.AddComponent<MeshRenderer>();
        coinText.AddComponent<SortingTextMesh>();
        coinText.AddComponent<MoveText2>();
        GameObject[] bonus = { Bonus("itemBomb"), Bonus("itemFire") };

        DrawMap map = new GameObject("Map").AddComponent<DrawMap>();
        map.bg1 = Sprite("bg");
        map.listItemSeasion1 = Items(bonus, coinText, "wood", "wood2", "trang13", "dai13", "vang13", "den13", "xanh13", "orange13", "pink13", "tanXanh13", "hong13", "tim13", "map", "fire");
        map.listItemSeasion2 = Items(bonus, coinText, "map", "pine", "iron14", "hole14", "fangCop14", "glass14", "water14", "crate14", "ice14", "foot14");
        map.listItemSeasion3 = Items(bonus, coinText, "map", "bush15", "glass15", "iron15", "quicksand15", "stone15", "hole15", "castle");
        map.listItemSeasion4 = Items(bonus, coinText, "map", "wood16", "up16", "tuyet16", "iron16", "stone16", "xanh16", "den16");

        UILabel lives = new GameObject("lblLives").AddComponent<UILabel>();
        UILabel enemies = new GameObject("lblEnemy").AddComponent<UILabel>();
        UILabel time = new GameObject("lblTime").AddComponent<UILabel>();
        // Both tweens start disabled; CountdownTurnsRedBelowTenSeconds shows them switched on once
        // less than ten seconds remain.
        time.gameObject.AddComponent<TweenAlpha>().enabled = false;
        time.gameObject.AddComponent<TweenScale>().enabled = false;

        // For an in-scene object, AddComponent calls Awake at once, before the fields below are
        // set.
        GameScreenControl game = new GameObject("GameScreenControl").AddComponent<GameScreenControl>();
        game.livesText = lives;
        game.numberEnemyText = enemies;
        game.textTime = time;
        game.Player = Engine.Prefab("Player");
        game.Enemy2 = Engine.Prefab("Enemy2");
        game.Enemy3 = Engine.Prefab("Enemy3");
        game.Enemy4 = Engine.Prefab("Enemy4");
        game.Enemy5 = Engine.Prefab("Enemy5");
        game.Boss = Engine.Prefab("Boss");

        GameMananger dialogs = new GameObject("GameMananger").AddComponent<GameMananger>();
        dialogs.dialogInviteFB = Dialog("DialogInviteFB");
        dialogs.dialogGameOver = Dialog("DialogGameOver");
        dialogs.dialogGameWin = Dialog("DialogGameWin");
        new GameObject("ShopManager").AddComponent<ShopManager>().btnRemoteBomb = new GameObject("btnRemoteBomb");
    }

    private static GameObject Sprite(string name)
    {
        GameObject prefab = Engine.Prefab(name);
        prefab.AddComponent<SpriteRenderer>();
        return prefab;
    }

    private static GameObject Bonus(string name)
    {
        GameObject prefab = Engine.Prefab(name);
        // The SpriteRenderer sits on a child named sprite, not on the bonus prefab itself.
        // BonusDropsAtTheItemsRowOrder reads that child's sortingOrder.
        Sprite("sprite").transform.parent = prefab.transform;
        return prefab;
    }

    private static GameObject[] Items(GameObject[] bonus, GameObject coinText, params string[] names)
    {
        return names.Select(name =>
        {
            GameObject prefab = Sprite(name);
            if (breakable.Contains(name))
            {
                prefab.tag = "itemmap";
                ItemMap item = prefab.AddComponent<ItemMap>();
                item.index = 2;
                item.listItemBonus = bonus;
                item.lblCoiniBonus = coinText;
                prefab.AddComponent<ScaleItem>();
            }
            return prefab;
        }).ToArray();
    }

    private static GameObject Dialog(string name)
    {
        GameObject dialog = new GameObject(name);
        // The dialog is half size while hidden. ShowDialog brings it to scale 1 through the iTween
        // stub, which jumps straight to the end scale.
        dialog.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        GameObject button = new GameObject("btnOk");
        // SoundManager.SoundConfig sets this volume to 0 or 1, as SoundOffMutesAndPlaysNothing
        // checks.
        button.AddComponent<UIPlaySound>();
        button.transform.parent = dialog.transform;
        // The dialog is deactivated after the button is parented, so Find and FindObjectOfType see
        // neither until it is shown.
        dialog.SetActive(false);
        return dialog;
    }
}
