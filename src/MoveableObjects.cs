/*
 * Lets the player push this block by holding E while touching it, paid for with stamina. Each
 * frame Update chooses between a Dynamic body driven at maxVelociy in the player's facing
 * direction and a Kinematic one. While the block has any velocity, a single stamina-draining
 * coroutine runs. Collision events with the Player-tagged object keep isColliding current, and a
 * lack of contact overrides the rest by making the block Kinematic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveableObjects : MonoBehaviour
{
    [SerializeField] Player player;

    Rigidbody2D RB;
    bool isColliding = false;
    [SerializeField] float maxVelociy;
    Coroutine staminaCoroutine;

    void Start()
    {
        RB = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (RB.velocity.magnitude > 0)
        {
            // One drain runs while the block moves, taking stamina every 0.025 s.
            if (staminaCoroutine == null)
            {
                staminaCoroutine = StartCoroutine(ManageStamina());
            }
        }
        else
        {
            // Once the block stops, the drain ends and the handle is cleared, so the next movement
            // starts a fresh drain.
            StopAllCoroutines();
            staminaCoroutine = null;
        }

        // The last check below wins, so the block is Dynamic only when E is held, stamina is above
        // 0 and the player is touching it.
        if (!Input.GetKey(KeyCode.E) || player.currentStamina <= 0)
        {
            RB.bodyType = RigidbodyType2D.Kinematic;
        }
        else if (Input.GetKey(KeyCode.E))
        {
            RB.bodyType = RigidbodyType2D.Dynamic;

            if (player.facingDir == 1)
            {
                RB.velocity = new Vector2(maxVelociy, RB.velocity.y);
            }
            else if (player.facingDir == -1)
            {
                RB.velocity = new Vector2(-maxVelociy, RB.velocity.y);
            }
        }

        if (!isColliding)
        {
            RB.bodyType = RigidbodyType2D.Kinematic;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            isColliding = true;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            isColliding = false;
        }
    }

    IEnumerator ManageStamina()
    {
        while (true)
        {
            // Each call also restarts the stamina regeneration cooldown, so regeneration never
            // begins while the block moves. The drain is 0.00025 every 0.025 s, which is 0.01
            // stamina per second.
            player.playerStamina.StaminaUpdate(0.00025f);
 
            if (player.currentStamina < 0)
            {
                player.currentStamina = 0;
            }

            yield return new WaitForSeconds(0.025f);
        }
    }
}
