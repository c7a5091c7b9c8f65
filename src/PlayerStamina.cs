/*
 * Spends stamina on request and regenerates it after a pause. Each StaminaUpdate cancels
 * regeneration, subtracts the cost with a floor of zero and restarts a 0.5 s cooldown. After that,
 * stamina rises by 1 every 0.025 s until it reaches maxStamina.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStamina : MonoBehaviour
{
    Player player;

    float cooldownTime = 0.5f;
    float cooldownAdder = 0.025f;

    public float staminaTaken = 0;

    void Start()
    {
        player = GetComponent<Player>();
    }

    public void StaminaUpdate(float _staminaTaken)
    {
        // Stopping coroutines first means that repeated spending keeps postponing regeneration.
        StopAllCoroutines();

        if (player.currentStamina < _staminaTaken)
        {
            player.currentStamina = 0;
        }
        else
        {
            player.currentStamina = player.currentStamina - _staminaTaken;
        }

        StartCoroutine(CooldownCoroutine(cooldownTime));
    }

    IEnumerator StaminaAdder()
    {
        // Steps of 1 can pass maxStamina, for example 79.5 to 80.5; Player.Update clamps the value
        // back.
        while (player.currentStamina < player.maxStamina)
        {
            player.currentStamina = player.currentStamina + 1;
            yield return new WaitForSeconds(cooldownAdder);
        }
    }

    IEnumerator CooldownCoroutine(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        StartCoroutine(StaminaAdder());
    }
}
