using System.Collections;
using UnityEngine;

/// <summary>
/// Hazard ground: each touch costs voidHealthTaker health and sends the player to the last
/// checkpoint, or to respawnPoint once health reaches zero.
/// </summary>
public class KillingGround : MonoBehaviour
{
    [SerializeField] Vector2 respawnPoint;
    [SerializeField] Player player;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            player.playerHealth.HealthUpdate(player.voidHealthTaker, 0);

            if (player.currentHealth > 0)
            {
                player.rb.position = player.damageRespawnPoint;
                // Movement is locked briefly so leftover input does not carry the player straight
                // back in.
                StartCoroutine(Cooldown(0.35f));
            }
            else
            {
                player.rb.position = respawnPoint;
                StartCoroutine(Cooldown(0.5f));
            }
        }
    }

    IEnumerator Cooldown(float _time)
    {
        player.canMove = false;
        yield return new WaitForSeconds(_time);
        player.canMove = true;
    }
}
