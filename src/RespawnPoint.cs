/*
 * Checkpoint trigger: while the Player-tagged collider is inside, pressing E copies the
 * Inspector-set respawnPosition onto the player. The enter and exit callbacks keep isInArea
 * matching whether the player is present.
 */
using UnityEngine;

public class RespawnPoint : MonoBehaviour
{
    [SerializeField] private Player player;
    [SerializeField] private Vector2 respawnPosition;

    private bool isInArea;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && isInArea)
        {
            player.respawnPoint = respawnPosition;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            isInArea = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            isInArea = false;
        }
    }
}
