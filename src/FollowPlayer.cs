using UnityEngine;

/// <summary>
/// Keeps the camera on the player's x and y; the camera's own z stays.
/// </summary>
public class FollowPlayer : MonoBehaviour {
    public Transform player;
    void Update () {
        if (player)
        {
            transform.position = new Vector3(player.position.x, player.position.y, transform.position.z);
        }
    }
}
