/*
 * Runs one level of a grid-based game. On Start it resets the shared GameContext state and waits
 * one second before spawning the player, the enemies and the boss at named "map i j" cells. Cells
 * are chosen by reading the codes in GameContext.mapLevel for the current level. InitEnemy sets
 * the time budget and sets isStartGame, and from then on Update counts the clock down while play
 * is active. Each minusEnemy call lowers the enemy counter; when it reaches zero the level is won,
 * the unlock and star results are saved to PlayerPrefs, and the win dialog is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameScreenControl : MonoBehaviour {
	public UILabel livesText;
	public UILabel numberEnemyText;
	public UILabel textTime;
	public GameObject Player;
	private GameObject posPlayer;
	public GameObject Enemy2;
	public GameObject Enemy3;
	public GameObject Enemy4;
	public GameObject Enemy5;
	public GameObject Boss;
	/// <summary>
	/// Remaining seconds on the level clock; InitEnemy replaces this starting value with the
	/// level's real budget.
	/// </summary>
	public float totalTime = 1f;
    private int numberLivesPlayer;
    /// <summary>
    /// Zero-based level index into mapLevel, read once when the component is constructed; the
    /// PlayerPrefs keys use curLevel + 1.
    /// </summary>
    private int curLevel = GameContext.curLevelMap;
	public List<GameObject> listItemBG;
	public List<GameObject> listItemCanDestroy;
	public List<GameObject> listAllItem;
	private static GameScreenControl mInstance;
	/// <summary>
	/// Finds the scene's GameScreenControl on first access and caches it.
	/// </summary>
	public static GameScreenControl Instance
	{
		get{ 
			if(mInstance == null)
			{
				mInstance = GameObject.FindObjectOfType<GameScreenControl>();
			}
			return mInstance;
		}
	}
	GameObject posBoss ;
	/// <summary>
	/// Enemy total at level start, kept as the fixed denominator of the "left/total" counter.
	/// </summary>
	int numberEnemy = 0;
    Camera mainCamera;
    /// <summary>
    /// Starting time budget, kept so SetStarLevel can compare the remaining time against it.
    /// </summary>
    public float _time;
    int maxLevelUnlock;
    TweenAlpha ta;
    TweenScale ts;
    bool needUpdate;
    FollowPlayer fp;
    List<GameObject> posEnemy3;
    List<GameObject> posEnemy4;
    List<GameObject> posEnemy5;
    List<GameObject> posEnemy2;
    float currTime;
    GameObject obj2;
    GameObject objBG;
    GameObject objCandestroy;
    GameObject itemMap;
	// Use this for initialization
	void Start () {
		GameContext.reset ();
		GetListItemMap ();
        numberLivesPlayer = GameContext.NUMBER_LIVES_PLAYER;
        livesText.text = "" + numberLivesPlayer;
        // The player, the enemies and the boss are all spawned after the same one-second delay
        // rather than inside Start.
        Invoke("InitPlayer", 1f);
		Invoke("InitEnemy", 1f);
		Invoke("InitBoss", 1f);
        maxLevelUnlock = PlayerPrefs.GetInt("MaxLevelUnlock");
        ta = textTime.GetComponent<TweenAlpha>();
        ts = textTime.GetComponent<TweenScale>();
    }
    // Update is called once per frame
	void Update () {
		// The clock runs only after InitEnemy has started the game, and it stops while a dialog, a
		// pause or an end state is active.
		if (GameContext.isStartGame && !GameContext.gameOver && !GameContext.gameWin && !GameContext.isShowDialog && !GameContext.isPause) {
			SetMinusTime ();
        }
		
	}
	/// <summary>
	/// Called every active frame. It lowers the clock and shows it as mm:ss. When time has run out,
	/// it shows the invite dialog the first time; after that it shows game over, unless the level
	/// is already won.
	/// </summary>
	public void SetMinusTime()
	{
		if(totalTime >= 0f)
		{
			totalTime -= Time.deltaTime;
			
			// The cast binds before the division. For example, 75.4 becomes 75, giving m = 1 and s
			// = 15, which displays "01:15".
			int m = (int)totalTime/60;
			int s = (int)totalTime%60;
			string minute = (m < 10) ? "0"+m : ""+m;
			string second = (s < 10) ? "0"+s : ""+s;
			textTime.text = minute+":"+second;

            // Under ten whole seconds, the label turns red and its alpha and scale tweens run.
            // Otherwise they are stopped and the alpha start value is set back to 1.
            if ((int)totalTime < 10)
            {
                ta.enabled = true;
                ts.enabled = true;
                textTime.color = Color.red;
            }
            else
            {
                ta.enabled = false;
                ts.enabled = false;
                ta.from = 1f;
                textTime.color = Color.white;
            }
        }
        else if(totalTime <= 0f)
		{
            if (!GameContext.isShowDialogInvite)
            {
                GameMananger.Instance.ShowDialogInviteFB();
            }
            else
            {
                if (!GameContext.gameWin)
                {
                    GameMananger.Instance.ShowDialogGameOver();
                }
            }
			
		}
	}
	/// <summary>
	/// Returns the number of objects tagged "itemmap" plus one.
	/// </summary>
	public int numberItem()
	{
		GameObject[] arrItem = GameObject.FindGameObjectsWithTag("itemmap");
		return arrItem.Length+1;
	}
	/// <summary>
	/// Spawns the player on cell "map 1 1" and points the camera follower at it. ReBornPlayer later
	/// reuses both posPlayer and fp, so this must run first.
	/// </summary>
	void InitPlayer()
	{
        ItemMap.numberItem++;
        posPlayer = GameObject.Find("map 1 1");

		if(posPlayer)
		{
            GameObject Player1 = Instantiate(Player, posPlayer.transform.position, Quaternion.identity) as GameObject;
            fp = GameObject.Find("Main Camera").GetComponent<FollowPlayer>();
            fp.player = Player1.transform;
        }
	}
	/// <summary>
	/// Collects the cells holding enemy codes 101, 102, 103 and 104, and spawns Enemy3, Enemy4,
	/// Enemy5 and Enemy2 on them respectively, at z = 0.
	/// </summary>
	void InitEnemy()
	{
        posEnemy3 = new List<GameObject>();
        posEnemy4 = new List<GameObject>();
        posEnemy5 = new List<GameObject>();
        posEnemy2 = new List<GameObject>();
        for (int i = 0; i < GameContext.maxI; i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                if (GameContext.mapLevel[curLevel, i, j] == 101)
                {
                    posEnemy3.Add(GetObjectBG(i, j));
                }
                else if (GameContext.mapLevel[curLevel, i, j] == 102)
                {
                    posEnemy4.Add(GetObjectBG(i, j));

                }
                else if (GameContext.mapLevel[curLevel, i, j] == 103)
                {
                    posEnemy5.Add(GetObjectBG(i, j));
                }
                else if (GameContext.mapLevel[curLevel, i, j] == 104)
                {
                    posEnemy2.Add(GetObjectBG(i, j));
                }
            }
        }
        if(posEnemy3.Count>0)
        {
            for (int i = 0; i < posEnemy3.Count; i++)
            {
                Instantiate(Enemy3, new Vector3(posEnemy3[i].transform.position.x, posEnemy3[i].transform.position.y, 0), Quaternion.identity);
            }
        }
        if (posEnemy4.Count > 0)
        {
            for (int i = 0; i < posEnemy4.Count; i++)
            {
                Instantiate(Enemy4, new Vector3(posEnemy4[i].transform.position.x, posEnemy4[i].transform.position.y, 0), Quaternion.identity);
            }
        }
        if (posEnemy5.Count > 0)
        {
            for (int i = 0; i < posEnemy5.Count; i++)
            {
                Instantiate(Enemy5, new Vector3(posEnemy5[i].transform.position.x, posEnemy5[i].transform.position.y, 0), Quaternion.identity);
            }
        }
        if (posEnemy2.Count > 0)
        {
            for (int i = 0; i < posEnemy2.Count; i++)
            {
                Instantiate(Enemy2, new Vector3(posEnemy2[i].transform.position.x, posEnemy2[i].transform.position.y, 0), Quaternion.identity);
            }
        }
        // The enemy count and the clock are both set from the spawned total.
        GameContext.numberEnemy = posEnemy3.Count + posEnemy4.Count + posEnemy5.Count + posEnemy2.Count;
        numberEnemy = GameContext.numberEnemy;
        numberEnemyText.text = string.Concat(GameContext.numberEnemy, "/", numberEnemy);
        // The budget is 35 s per enemy, capped at 360 s. For example, 4 enemies give 140 s, and 12
        // enemies give 420 s, which is capped to 360 s.
        totalTime = numberEnemy * 35;
        if (totalTime > 360)
        {
            totalTime = 360f;
        }
        
        GameContext.isStartGame = true;
        _time = totalTime;
	}
	/// <summary>
	/// Places the boss on a cell holding code 200. The break leaves only the inner loop, so a 200
	/// in a later row replaces posBoss.
	/// </summary>
	void InitBoss()
	{
		for (int i = 0; i < GameContext.maxI; i++)
		{
			for(int j = 0; j<GameContext.maxJ; j++)
			{
				if(GameContext.mapLevel[curLevel,i,j] == 200){
					posBoss = GameObject.Find("map "+i+" "+j);
					break;
				}
			}
		}
		if(posBoss)
		{
			Instantiate(Boss,posBoss.transform.position, Quaternion.identity);
		}
	}
    /// <summary>
    /// Spawns a new player on the original start cell and uses up one life. It then moves the
    /// camera back to (0, 0, -10), deactivates the remote bomb and resets the per-player context
    /// state.
    /// </summary>
    public void ReBornPlayer()
    {
		GameObject Player1 = Instantiate(Player, posPlayer.transform.position, Quaternion.identity) as GameObject;

        minusNumber(livesText);
        GameContext.playerDie = false;
        fp.player = Player1.transform;
        mainCamera = Camera.main;
        mainCamera.gameObject.transform.position = new Vector3(0f, 0f, -10f);
		ShopManager.Instance.DeactivateRemoteBomb();
        GameContext.resetPlayer();
    }
    /// <summary>
    /// Changes only GameContext.NUMBER_LIVES_PLAYER; the numberLivesPlayer field is read only once,
    /// in Start.
    /// </summary>
    public void addLives()
    {
        GameContext.NUMBER_LIVES_PLAYER++;
        livesText.text = "" + GameContext.NUMBER_LIVES_PLAYER;
    }
    public void addTime(float number)
    {
        totalTime += number;
    }
	void minusNumber(UILabel label)
	{
		GameContext.NUMBER_LIVES_PLAYER--;
		label.text = "" +GameContext.NUMBER_LIVES_PLAYER;
    }
	/// <summary>
	/// Does nothing once the counter is zero or the level has ended, so the count cannot go below
	/// zero and the win cannot trigger twice.
	/// </summary>
	public void minusEnemy()
	{
		if (GameContext.numberEnemy != 0)
        {
            if(!GameContext.gameWin && !GameContext.gameOver)
            {
                GameContext.numberEnemy--;
                numberEnemyText.text = string.Concat(GameContext.numberEnemy, "/" , numberEnemy);
                if (GameContext.numberEnemy == 0)
                {
                    GameContext.gameWin = true;
                    // The unlock is saved before SetStarLevel, because SetStarLevel ends by
                    // opening the win dialog.
                    SetMaxLevelUnlock();
                    SetStarLevel();
                }
            }
            
        }
    }
    /// <summary>
    /// Awards stars by the fraction of the starting budget still left. For example, with _time =
    /// 140, 90 s left gives 3 stars (at least 84), 50 s gives 2 (at least 42) and 30 s gives 1.
    /// Time added by addTime can push the remainder above _time, which still gives 3 stars.
    /// </summary>
    void SetStarLevel() 
    {
        int level = curLevel + 1;
        if(totalTime >= _time * 0.6 )
        {
            PlayerPrefs.SetInt("StarLevel"+level,3);
        }else if(totalTime < _time * 0.6 && totalTime >= _time * 0.3)
        {
            PlayerPrefs.SetInt("StarLevel" + level, 2);
        }
        else if(totalTime < _time * 0.3)
        {
            PlayerPrefs.SetInt("StarLevel" + level, 1);
        }
        GameMananger.Instance.ShowDialogGameWin();
    }
    /// <summary>
    /// Uses the MaxLevelUnlock value read in Start. For example, clearing level 3 while the stored
    /// value is 3 saves 4; if the stored value is already 5, nothing changes.
    /// </summary>
    void SetMaxLevelUnlock()
    {
        int level = curLevel + 1;
        if (maxLevelUnlock <= level)
        {
            PlayerPrefs.SetInt("MaxLevelUnlock",level + 1);
        }
    }
    /// <summary>
    /// Adds each "map i j" object whose cell code is in arrItemBG. The list is appended to, never
    /// cleared, and Contains stops duplicates.
    /// </summary>
    public void GetListItemMap()
    {
        //add item
        for(int i=0; i<GameContext.maxI;i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                foreach (int result in GameContext.arrItemBG)
                {
                    if (GameContext.mapLevel[curLevel, i, j] == result)
                    {
                        string posName = "map " + i + " " + j;
                        GameObject obj = GameObject.Find(posName);
                        if (!listItemBG.Contains(obj))
                        {
                            listItemBG.Add(obj);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds listAllItem from scratch, using three name prefixes: "map" for arrItemBG codes,
    /// "item" for arrItemCanDestroy codes and "undestroy" for arrItemUndestroy codes. The three
    /// lookup methods below search the list as it was last built here.
    /// </summary>
    public void GetListAllItem()
    {
        listAllItem = new List<GameObject>();
        for (int i = 0; i < GameContext.maxI; i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                foreach (int result in GameContext.arrItemBG)
                {
                    if (GameContext.mapLevel[curLevel, i, j] == result)
                    {
                        string posName = "map " + i + " " + j;
                        GameObject obj = GameObject.Find(posName);
                        if (!listAllItem.Contains(obj))
                        {
                            listAllItem.Add(obj);
                        }
                    }
                }

                foreach (int result in GameContext.arrItemCanDestroy)
                {
                    if (GameContext.mapLevel[curLevel, i, j] == result)
                    {
                        string posName = "item " + i + " " + j;
                        GameObject obj = GameObject.Find(posName);
                        if (!listAllItem.Contains(obj))
                        {
                            listAllItem.Add(obj);
                        }
                    }
                }

                foreach(int result in GameContext.arrItemUndestroy)
                {
                    if(GameContext.mapLevel[curLevel,i,j] == result)
                    {
                        string posName = "undestroy " + i + " " + j;
                        GameObject obj = GameObject.Find(posName);
                        if(!listAllItem.Contains(obj))
                        {
                            listAllItem.Add(obj);
                        }
                    }
                }
            }
        }
    }
   
    public void GetListItemCandestroy()
    {
        listItemCanDestroy = GameObject.FindGameObjectsWithTag("itemmap").ToList();
    }
    /// <summary>
    /// Looks the cell up in the scene by name and caches it in objBG. Returns null when no such
    /// object exists.
    /// </summary>
    public GameObject GetObjectBG(int i ,int j)
    {
        string posName = "map " + i + " " + j;
        objBG = GameObject.Find(posName);
        if (objBG)
        {
            return objBG;
        }
        return null;
    }
    public GameObject GetObject(int i, int j)
    {
        string posName = "map " + i + " " + j;
        // If nothing matches, this returns null; with duplicate names, the last match wins.
        obj2 = null;
        foreach(GameObject obj in listAllItem)
        {
            if(obj.name.Equals(posName))
            {
                obj2 = obj;
            }
        }
        return obj2;
    }
    /// <summary>
    /// Works like GetObject but matches the "item i j" name inside listAllItem, so the last match
    /// wins and no match gives null.
    /// </summary>
    public GameObject GetObjectCanDestroy(int i, int j)
    {
        string posName = "item " + i + " " + j;
        objCandestroy = null;
        foreach(GameObject obj in listAllItem)
        {
            if(obj.name.Equals(posName))
            {
                objCandestroy = obj;
            }
        }
        return objCandestroy;
    }
    /// <summary>
    /// Matches on the coordinates parsed from each name, whatever its prefix, and returns the first
    /// hit or null.
    /// </summary>
    public GameObject GetObject2(int i, int j)
    {
        itemMap = null;
        foreach (GameObject obj in listAllItem)
        {
            int _i = GameUtil.Instance().getI(obj);
            int _j = GameUtil.Instance().getJ(obj);
            if (_i == i && _j == j) {
                itemMap = obj;
                break;
            }
        }
        return itemMap;
    }
}
