/*
 * Floats the object up at 0.5 units per second and destroys it after 1.5 seconds, about 0.75 units
 * of travel.
 */
using UnityEngine;

public class MoveText2 : MonoBehaviour
{
    private void Start()
    {
        Destroy(gameObject, 1.5f);
    }

    private void Update()
    {
        transform.Translate(Vector3.up * 0.5f * Time.deltaTime);
    }
}
