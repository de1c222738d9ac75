/*
 * Once at start, scales x and y by 3w/(4h), the same factor DrawMap uses, and sets z scale to 0.1.
 */
using UnityEngine;

public class ScaleItem : MonoBehaviour
{
    private void Start()
    {
        float ratio = (float)(3 * Screen.width) / (4 * Screen.height);
        transform.localScale = new Vector3(ratio * transform.localScale.x, ratio * transform.localScale.y, 0.1f);
    }

    private void Update()
    {

    }
}
