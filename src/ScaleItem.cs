using UnityEngine;

/// <summary>
/// Scales the item for the screen aspect against 4:3, matching the ratio used in DrawMap.
/// </summary>
public class ScaleItem : MonoBehaviour
{
    private void Start()
    {
        // A 4:3 screen gives 1.0, so the size stays unchanged.
        float ratio = ((float)(3 * Screen.width)) / ((float)(4 * Screen.height));
        float scale = ratio;
        transform.localScale = new Vector3(scale * transform.localScale.x, scale * transform.localScale.y, 0.1f);
    }

    private void Update()
    {

    }
}
