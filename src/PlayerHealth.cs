/*
 * Applies damage and healing to the Player's currentHealth, keeping it between 0 and maxHealth,
 * and sets isDead when health reaches zero; Player.Update then performs the respawn.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    Player player;

    public float healthTaken = 0;
    public float healthAdded = 0;

    void Start()
    {
        player = GetComponent<Player>();
    }

    /// <summary>
    /// Damage is applied before healing. Example: health 20 with 25 taken gives 0, not -5, so
    /// isDead is set. Health 90 with 25 added and a max of 100 gives extraNumber 15 and ends at
    /// 100.
    /// </summary>
    public void HealthUpdate(float _healthTaken, float _healthAdded)
    {
        if (player.currentHealth < _healthTaken)
        {
            player.currentHealth = 0;
        }
        else
        {
            player.currentHealth = player.currentHealth - _healthTaken;
        }

        if (player.currentHealth + _healthAdded <= player.maxHealth)
        {
            player.currentHealth = player.currentHealth + _healthAdded;
        }
        else if (player.currentHealth + _healthAdded > player.maxHealth)
        {
            float extraNumber = player.currentHealth + _healthAdded - player.maxHealth;
            player.currentHealth = player.currentHealth + _healthAdded - extraNumber;
        }

        if (player.currentHealth <= 0)
        {
            player.isDead = true;
        }
    }
}
