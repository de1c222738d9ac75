/*
 * Builds the visible grid of a level once at scene start. It copies the current level's cell
 * values from GameContext, then places a background square, a season-specific ground tile and,
 * depending on the cell value, at most one item prefab for each cell. The level number picks the
 * season: levels 0–14 use listItemSeasion1, 15–29 listItemSeasion2, 30–44 listItemSeasion3 and
 * 45–59 listItemSeasion4, and each season handles its own set of cell values. Each item is named
 * with its row and column, and SetOrderInLayer reads the row back out of that name to set draw
 * order. Start must scale posIMap before InitMap runs, because every tile position adds it.
 */
using System;
using UnityEngine;

/// <summary>
/// The map is drawn only from Start and Update does nothing, so changes made to GameContext after
/// Start are not redrawn.
/// </summary>
public class DrawMap : MonoBehaviour
{
    /// <summary>
    /// Looks up the first loaded DrawMap the first time it is read and caches it; if none exists it
    /// returns null and searches again on the next read.
    /// </summary>
    public static DrawMap Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<DrawMap>();
            }
            return mInstance;
        }
    }
    /// <summary>
    /// Prefab for the background square placed under every cell, whatever the season.
    /// </summary>
    public GameObject bg1;
    /// <summary>
    /// Parent for all background squares; Start overwrites any Inspector value with the scene
    /// object named Background, so a scene without it makes InitMap fail at the first parenting.
    /// </summary>
    public GameObject background;
    /// <summary>
    /// Copy of the current level's grid, maxI by maxJ, filled in Start; InitMap reads
    /// GameContext.mapLevel directly rather than this copy.
    /// </summary>
    public int[,] matrixCurLevel;
    /// <summary>
    /// Season 1 prefabs by position: element 12 is the ground tile and elements 0–11 and 13 are
    /// items for cell values 1–12 and 36, so the array needs at least 14 entries.
    /// </summary>
    public GameObject[] listItemSeasion1;
    /// <summary>
    /// Season 2 prefabs: element 0 is the ground tile and elements 1–9 are items, so at least 10
    /// entries are needed.
    /// </summary>
    public GameObject[] listItemSeasion2;
    /// <summary>
    /// Season 3 prefabs: element 0 is the ground tile and elements 1–7 are items, so at least 8
    /// entries are needed.
    /// </summary>
    public GameObject[] listItemSeasion3;
    /// <summary>
    /// Season 4 prefabs: element 0 is the ground tile and elements 1–7 are items, so at least 8
    /// entries are needed.
    /// </summary>
    public GameObject[] listItemSeasion4;
    /// <summary>
    /// Level index taken from GameContext in Start; it selects both the season branch and the slice
    /// of mapLevel that is read.
    /// </summary>
    private int curLevelMap;
    /// <summary>
    /// Screen aspect factor 3w/(4h): 1 on a 4:3 screen and larger on wider ones.
    /// </summary>
    public float ratio;
    /// <summary>
    /// Horizontal offset of each ground tile from its background square; Start multiplies it by
    /// ratio once, so the Inspector value is the offset for a 4:3 screen.
    /// </summary>
    public float posIMap;
    /// <summary>
    /// Vertical offset of each ground tile from its background square; unlike posIMap it is not
    /// scaled by ratio.
    /// </summary>
    public float posJMap;
    /// <summary>
    /// Vertical lift of items above their tile; InitMap overwrites it for each cell with 0.1 in
    /// season 1 and 0.05 in the other seasons, so the Inspector value has no effect on placement.
    /// </summary>
    public float posJItem;
    private static DrawMap mInstance;

    private void Start()
    {
        curLevelMap = GameContext.curLevelMap;
        // The copy has the same bounds as the mapLevel slice, so the loop below reads each cell
        // once.
        matrixCurLevel = new int[GameContext.maxI, GameContext.maxJ];
        for (int i = 0; i < GameContext.maxI; i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                matrixCurLevel[i, j] = GameContext.mapLevel[curLevelMap, i, j];
            }
        }
        background = GameObject.Find("Background");
        // The integer product is cast to float before dividing, so the division is not truncated;
        // e.g. 1920 by 1080 gives 5760 / 4320 = 1.333.
        ratio = (float)(3 * Screen.width) / (4 * Screen.height);
        // Must run before InitMap because every tile position adds posIMap; e.g. 0.1 becomes 0.133
        // on that screen.
        posIMap *= ratio;
        InitMap();

    }

    /// <summary>
    /// Empty; nothing on the map is redrawn per frame.
    /// </summary>
    private void Update()
    {

    }

    /// <summary>
    /// Walks rows i and columns j and, for each cell, instantiates the background square, then the
    /// season's ground tile, then at most one item chosen by the cell value. Cells whose value is
    /// not listed for the current season, such as 0, get only the background and the tile. For a
    /// level above 59 no branch matches, so only background squares are created, left unnamed and
    /// unparented.
    /// </summary>
    private void InitMap()
    {
        for (int i = 0; i < GameContext.maxI; i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                // Cells are 0.4 world units apart: column j sets x and row i moves y downward,
                // e.g. i=2, j=3 gives (1.2, -0.8). j*400 is integer math before dividing by the
                // float 1000f.
                GameObject bgObj = Instantiate(bg1, new Vector3(j * 400 / 1000f, -(i * 400 / 1000f)), transform.rotation) as GameObject;
                // Season 1 covers levels 14 and below and uses a larger item lift than the other
                // seasons.
                if (curLevelMap <= 14)
                {
                    posJItem = 0.1f;
                    // The tile sits at the background position shifted by (posIMap, posJMap), and
                    // the items below are placed relative to this tile rather than the background.
                    GameObject mapObj = Instantiate(listItemSeasion1[12], new Vector3(bgObj.transform.position.x + posIMap, bgObj.transform.position.y + posJMap), Quaternion.identity) as GameObject;
                    // Tiles are named by row and column but are not passed to SetOrderInLayer, so
                    // their sortingOrder stays as set in the prefab.
                    mapObj.name = "map " + i + " " + j;
                    bgObj.name = "bg " + i + j;
                    // Background squares become children of the Background object, while tiles and
                    // items become children of this object.
                    bgObj.transform.parent = background.transform;
                    mapObj.transform.parent = gameObject.transform;
                    // Cell values 1–12 and 36 select entries of listItemSeasion1; the name prefix
                    // (item, undestroy or map) varies per value, while the row and column part
                    // keeps the same format.
                    if (GameContext.mapLevel[curLevelMap, i, j] == 1)
                    {
                        // Values 1 and 2 sit directly on the tile with no lift.
                        GameObject woodObj = Instantiate(listItemSeasion1[0], mapObj.transform.position, Quaternion.identity) as GameObject;
                        woodObj.transform.parent = gameObject.transform;
                        woodObj.name = "item " + i + " " + j;
                        // Called after naming because SetOrderInLayer reads the row out of the
                        // name; e.g. item 3 5 gets sortingOrder 3.
                        SetOrderInLayer(woodObj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 2)
                    {
                        GameObject wood2Obj = Instantiate(listItemSeasion1[1], mapObj.transform.position, Quaternion.identity) as GameObject;
                        wood2Obj.transform.parent = gameObject.transform;
                        wood2Obj.name = "item " + i + " " + j;
                        SetOrderInLayer(wood2Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 3)
                    {
                        // Values 3–5 and 7–9 are lifted by one posJItem, 0.1 in this season.
                        GameObject trang13Obj = Instantiate(listItemSeasion1[2], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        trang13Obj.name = "item " + i + " " + j;
                        trang13Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(trang13Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 4)
                    {
                        GameObject dai13Obj = Instantiate(listItemSeasion1[3], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        dai13Obj.name = "item " + i + " " + j;
                        dai13Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(dai13Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 5)
                    {
                        GameObject vang13Obj = Instantiate(listItemSeasion1[4], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        vang13Obj.name = "item " + i + " " + j;
                        vang13Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(vang13Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 6)
                    {
                        // Value 6 is lifted twice as far, 0.2.
                        GameObject den13Obj = Instantiate(listItemSeasion1[5], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 2), Quaternion.identity) as GameObject;
                        // From here the prefix is undestroy, but the row and column part stays the
                        // same, so SetOrderInLayer still parses it.
                        den13Obj.name = "undestroy " + i + " " + j;
                        den13Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(den13Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 7)
                    {
                        GameObject xanh13Obj = Instantiate(listItemSeasion1[6], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        xanh13Obj.name = "undestroy " + i + " " + j;
                        xanh13Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(xanh13Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 8)
                    {
                        GameObject orange13Obj = Instantiate(listItemSeasion1[7], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        orange13Obj.name = "undestroy " + i + " " + j;
                        orange13Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(orange13Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 9)
                    {
                        GameObject pink13Obj = Instantiate(listItemSeasion1[8], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        pink13Obj.name = "undestroy " + i + " " + j;
                        pink13Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(pink13Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 10)
                    {
                        // Values 10–12 use the map prefix, the same name format as the tiles, and
                        // sit at the tile position.
                        GameObject tanXanh13Obj = Instantiate(listItemSeasion1[9], mapObj.transform.position, Quaternion.identity) as GameObject;
                        tanXanh13Obj.name = "map " + i + " " + j;
                        tanXanh13Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(tanXanh13Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 11)
                    {
                        GameObject hong13Obj = Instantiate(listItemSeasion1[10], mapObj.transform.position, Quaternion.identity) as GameObject;
                        hong13Obj.name = "map " + i + " " + j;
                        hong13Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(hong13Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 12)
                    {
                        GameObject tim13Obj = Instantiate(listItemSeasion1[11], mapObj.transform.position, Quaternion.identity) as GameObject;
                        tim13Obj.name = "map " + i + " " + j;
                        tim13Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(tim13Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 36)
                    {
                        // Value 36 is the only season 1 value outside 1–12, and it uses element
                        // 13, the entry after the tile at 12.
                        GameObject fireObj = Instantiate(listItemSeasion1[13], mapObj.transform.position, Quaternion.identity) as GameObject;
                        fireObj.name = "undestroy " + i + " " + j;
                        fireObj.transform.parent = gameObject.transform;
                        SetOrderInLayer(fireObj);
                    }

                }
                else if (curLevelMap >= 15 && curLevelMap <= 29)
                {
                    // Seasons 2–4 all use the smaller lift of 0.05.
                    posJItem = 0.05f;
                    // From season 2 on, the ground tile is element 0 of the season array.
                    GameObject mapObj = Instantiate(listItemSeasion2[0], new Vector3(bgObj.transform.position.x + posIMap, bgObj.transform.position.y + posJMap), Quaternion.identity) as GameObject;
                    mapObj.name = "map " + i + " " + j;
                    bgObj.name = "bg " + i + j;
                    bgObj.transform.parent = background.transform;
                    mapObj.transform.parent = gameObject.transform;

                    // Season 2 handles cell values 13–21, and the lift multiplier differs per
                    // value; e.g. value 16 rises 0.05 * 2.9 = 0.145.
                    if (GameContext.mapLevel[curLevelMap, i, j] == 13)
                    {
                        GameObject pineObj = Instantiate(listItemSeasion2[1], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        pineObj.name = "item " + i + " " + j;
                        pineObj.transform.parent = gameObject.transform;
                        SetOrderInLayer(pineObj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 16)
                    {
                        GameObject iron14Obj = Instantiate(listItemSeasion2[2], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 2.9f), Quaternion.identity) as GameObject;
                        iron14Obj.name = "undestroy " + i + " " + j;
                        iron14Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(iron14Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 17)
                    {
                        GameObject hole14Obj = Instantiate(listItemSeasion2[3], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 2.9f), Quaternion.identity) as GameObject;
                        hole14Obj.name = "undestroy " + i + " " + j;
                        hole14Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(hole14Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 14)
                    {
                        // Value 14 shares element 3 with value 17 but rises by 2.7 times posJItem,
                        // 0.135.
                        GameObject stone14Obj = Instantiate(listItemSeasion2[3], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 2.7f), Quaternion.identity) as GameObject;
                        stone14Obj.name = "undestroy " + i + " " + j;
                        stone14Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(stone14Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 15)
                    {
                        GameObject fangCop14Obj = Instantiate(listItemSeasion2[4], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 2.7f), Quaternion.identity) as GameObject;
                        fangCop14Obj.name = "undestroy " + i + " " + j;
                        fangCop14Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(fangCop14Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 15)
                    {
                        GameObject glass14Obj = Instantiate(listItemSeasion2[5], mapObj.transform.position, Quaternion.identity) as GameObject;
                        glass14Obj.name = "undestroy " + i + " " + j;
                        glass14Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(glass14Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 21)
                    {
                        // Value 21 sits at the tile position with no lift.
                        GameObject water14Obj = Instantiate(listItemSeasion2[6], mapObj.transform.position, Quaternion.identity) as GameObject;
                        water14Obj.name = "undestroy " + i + " " + j;
                        water14Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(water14Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 18)
                    {
                        // Value 18 rises by a single posJItem, 0.05.
                        GameObject crate14Obj = Instantiate(listItemSeasion2[7], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1f), Quaternion.identity) as GameObject;
                        crate14Obj.name = "undestroy " + i + " " + j;
                        crate14Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(crate14Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 19)
                    {
                        // Values 19 and 20 rise by 2.5 times posJItem, 0.125.
                        GameObject ice14Obj = Instantiate(listItemSeasion2[8], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 2.5f), Quaternion.identity) as GameObject;
                        ice14Obj.name = "undestroy " + i + " " + j;
                        ice14Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(ice14Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 20)
                    {
                        GameObject foot14Obj = Instantiate(listItemSeasion2[9], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 2.5f), Quaternion.identity) as GameObject;
                        foot14Obj.name = "undestroy " + i + " " + j;
                        foot14Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(foot14Obj);
                    }


                }
                else if (curLevelMap >= 30 && curLevelMap <= 44)
                {
                    // Season 3 covers levels 30–44 and cell values 22–28.
                    posJItem = 0.05f;
                    GameObject mapObj = Instantiate(listItemSeasion3[0], new Vector3(bgObj.transform.position.x + posIMap, bgObj.transform.position.y + posJMap), Quaternion.identity) as GameObject;
                    mapObj.name = "map " + i + " " + j;
                    bgObj.name = "bg " + i + j;
                    bgObj.transform.parent = background.transform;
                    mapObj.transform.parent = gameObject.transform;

                    // Only values 22 and 23 get the item prefix in this season; the others are
                    // named undestroy.
                    if (GameContext.mapLevel[curLevelMap, i, j] == 22)
                    {
                        GameObject bush15Obj = Instantiate(listItemSeasion3[1], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        bush15Obj.name = "item " + i + " " + j;
                        bush15Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(bush15Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 23)
                    {
                        GameObject glass15Obj = Instantiate(listItemSeasion3[2], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        glass15Obj.name = "item " + i + " " + j;
                        glass15Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(glass15Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 24)
                    {
                        GameObject iron15Obj = Instantiate(listItemSeasion3[3], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        iron15Obj.name = "undestroy " + i + " " + j;
                        iron15Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(iron15Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 26)
                    {
                        // Values 25–27 sit at the tile position, while 22–24 and 28 rise by 0.05.
                        GameObject quicksand15Obj = Instantiate(listItemSeasion3[4], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y), Quaternion.identity) as GameObject;
                        quicksand15Obj.name = "undestroy " + i + " " + j;
                        quicksand15Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(quicksand15Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 27)
                    {
                        GameObject stone15Obj = Instantiate(listItemSeasion3[5], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y), Quaternion.identity) as GameObject;
                        stone15Obj.name = "undestroy " + i + " " + j;
                        stone15Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(stone15Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 28)
                    {
                        GameObject hole15Obj = Instantiate(listItemSeasion3[6], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        hole15Obj.name = "undestroy " + i + " " + j;
                        hole15Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(hole15Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 25)
                    {
                        GameObject castleObj = Instantiate(listItemSeasion3[7], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y), Quaternion.identity) as GameObject;
                        castleObj.name = "undestroy " + i + " " + j;
                        castleObj.transform.parent = gameObject.transform;
                        SetOrderInLayer(castleObj);
                    }

                }
                else if (curLevelMap >= 45 && curLevelMap <= 59)
                {
                    // Season 4 covers levels 45–59 and cell values 29–35.
                    posJItem = 0.05f;
                    GameObject mapObj = Instantiate(listItemSeasion4[0], new Vector3(bgObj.transform.position.x + posIMap, bgObj.transform.position.y + posJMap), Quaternion.identity) as GameObject;
                    mapObj.name = "map " + i + " " + j;
                    bgObj.name = "bg " + i + j;
                    bgObj.transform.parent = background.transform;
                    mapObj.transform.parent = gameObject.transform;

                    // Value 29 is the only item prefix here; 30–33 are named undestroy and 34–35
                    // use map.
                    if (GameContext.mapLevel[curLevelMap, i, j] == 29)
                    {
                        GameObject wood16Obj = Instantiate(listItemSeasion4[1], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        wood16Obj.name = "item " + i + " " + j;
                        wood16Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(wood16Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 30)
                    {
                        GameObject up16Obj = Instantiate(listItemSeasion4[2], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        up16Obj.name = "undestroy " + i + " " + j;
                        up16Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(up16Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 31)
                    {
                        GameObject tuyet16Obj = Instantiate(listItemSeasion4[3], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        tuyet16Obj.name = "undestroy " + i + " " + j;
                        tuyet16Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(tuyet16Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 32)
                    {
                        // Values 32–35 sit on the tile, while 29–31 rise by 0.05.
                        GameObject iron16Obj = Instantiate(listItemSeasion4[4], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y), Quaternion.identity) as GameObject;
                        iron16Obj.name = "undestroy " + i + " " + j;
                        iron16Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(iron16Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 33)
                    {
                        GameObject stone16Obj = Instantiate(listItemSeasion4[5], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y), Quaternion.identity) as GameObject;
                        stone16Obj.name = "undestroy " + i + " " + j;
                        stone16Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(stone16Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 34)
                    {
                        GameObject xanh16Obj = Instantiate(listItemSeasion4[6], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y), Quaternion.identity) as GameObject;
                        xanh16Obj.name = "map " + i + " " + j;
                        xanh16Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(xanh16Obj);
                    }
                    else if (GameContext.mapLevel[curLevelMap, i, j] == 35)
                    {
                        GameObject den16Obj = Instantiate(listItemSeasion4[7], new Vector3(mapObj.transform.position.x, mapObj.transform.position.y), Quaternion.identity) as GameObject;
                        den16Obj.name = "map " + i + " " + j;
                        den16Obj.transform.parent = gameObject.transform;
                        SetOrderInLayer(den16Obj);
                    }

                }

            }
        }
    }

    /// <summary>
    /// Sets draw order from the row encoded in the object's name, so objects further down the grid
    /// (larger i) draw over those above them. The name needs a second space-separated token that
    /// parses as an integer, e.g. undestroy 4 7 gives 4; otherwise the index or int.Parse throws.
    /// The object also needs a Renderer, or the assignment fails.
    /// </summary>
    private void SetOrderInLayer(GameObject obj)
    {
        string[] s = obj.name.Split(' ');
        int i = int.Parse(s[1]);
        obj.GetComponent<Renderer>().sortingOrder = i;
    }

}
