/*
 * Once at start, scales the x and y size and the local x position by 680w/(960h), which is 1 at
 * 960 by 680; z scale becomes 0.1 and local z becomes 0.
 */
using UnityEngine;

public class Scale : MonoBehaviour
{
    private void Start()
    {
        float ratio = (float)(680 * Screen.width) / (960 * Screen.height);
        float posX = transform.localPosition.x * ratio;
        transform.localScale = new Vector3(ratio * transform.localScale.x, ratio * transform.localScale.y, 0.1f);
        transform.localPosition = new Vector3(posX, transform.localPosition.y, 0);
    }

    private void Update()
    {

    }
}
