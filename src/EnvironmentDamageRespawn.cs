/*
 * Makes this object's position the player's damage respawn point when the player enters its
 * trigger.
 */
using UnityEngine;

public class EnvironmentDamageRespawn : MonoBehaviour
{
    [SerializeField] Player player;
    [SerializeField] Vector2 respawnerPosition;
    Transform respawner;

    void Start()
    {
        respawner = GetComponent<Transform>();
        // Any inspector value is replaced here by this object's own position.
        respawnerPosition = new Vector2(respawner.position.x, respawner.position.y);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            player.damageRespawnPoint = respawnerPosition;
        }
    }
}
