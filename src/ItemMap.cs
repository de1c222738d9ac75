/*
 * Handles a grid item that breaks when hit. On a trigger contact with an object tagged nhanhbom,
 * it clears its cell in GameContext, removes itself, pays 10 coins with a floating label and
 * sometimes drops a bonus. A static counter tracks how many items with index 2 exist.
 */
using System;
using UnityEngine;

public class ItemMap : MonoBehaviour
{
    public int index;
    public GameObject[] listItemBonus;
    /// <summary>
    /// Shared by all instances: each index 2 item adds one in Start and removes one when broken,
    /// and nothing here resets it.
    /// </summary>
    public static int numberItem = 0;
    public int indexLayer;
    private Vector3 posItemBonus = new Vector3(0, 0.1f, 0);
    private SpriteRenderer sr;
    private int i;
    private int j;
    /// <summary>
    /// Prevents counting or rewarding twice, since Destroy takes effect only at the end of the
    /// frame and more trigger contacts can arrive before then.
    /// </summary>
    private bool isBroken;
    public GameObject lblCoiniBonus;

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        if (index == 2)
        {
            numberItem++;
        }
        indexLayer = sr.sortingOrder;
        i = GameUtil.Instance().getI(gameObject);
        j = GameUtil.Instance().getJ(gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        GameObject boom = other.gameObject;
        if(gameObject.tag == "itemmap" && boom.tag == "nhanhbom")
        {
            if (index == 2 && !isBroken)
            {
                isBroken = true;
                numberItem--;
                GameContext.SetValueMatrix(GameContext.curLevelMap, i, j, 0);
                Destroy(gameObject);
                // The integer Range excludes 9, so a result of 0 gives a 1 in 9 chance of a bonus.
                int temp = UnityEngine.Random.Range(0, 9);
                if (temp == 0)
                {
                    SpawItemBonus();
                }
                GameObject coinNumber = Instantiate(lblCoiniBonus, transform.position, Quaternion.identity) as GameObject;
                coinNumber.GetComponent<TextMesh>().text = "+" + 10;
                ShopManager.Instance.AddCoin(10);
            }
        }
    }

    private void SpawItemBonus()
    {
        GameObject itemBonus = listItemBonus[UnityEngine.Random.Range(0, listItemBonus.Length)];
        GameObject item = Instantiate(itemBonus, this.transform.position + posItemBonus, this.transform.rotation) as GameObject;
        item.name = itemBonus.name + " " + i + " " + j;
        GameContext.isItemBonus = true;
        // Only direct children are visited, and their sprites take the broken item's sorting
        // order.
        foreach (Transform child in item.transform)
        {
            if (child.GetComponent(typeof(SpriteRenderer)))
                child.gameObject.GetComponent<SpriteRenderer>().sortingOrder = indexLayer;
        }
    }

}
