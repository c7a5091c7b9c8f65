/*
 * Moves the player's Rigidbody2D to targetPlayerPosition while the player stands inside this
 * trigger. Trigger enter and exit events keep isPlayerColliding current. Update then teleports
 * either at once or only on an E press, depending on mustConfirm. isLocked blocks both.
 */
using UnityEngine;

public class BetweenSceneTeleporter : MonoBehaviour
{
    [SerializeField] public bool isLocked;

    [SerializeField] private bool mustConfirm;
    bool isPlayerColliding;

    [SerializeField] Vector2 targetPlayerPosition;
    [SerializeField] int targetDirection;

    Rigidbody2D rb;

    /// <summary>
    /// Takes the body of the first object tagged Player once, at start, so a scene without one
    /// fails here.
    /// </summary>
    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        rb = player.GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (!isLocked)
        {
            if (isPlayerColliding && !mustConfirm)
            {
                ChangePosition(targetPlayerPosition);
            }

            else if (isPlayerColliding && mustConfirm && Input.GetKeyDown(KeyCode.E))
            {
                ChangePosition(targetPlayerPosition);
            }
        }
    }

    /// <summary>
    /// Sets the body position directly, so any other code can teleport the player through this
    /// method.
    /// </summary>
    public void ChangePosition(Vector2 _targetPlayerPosition)
    {
        rb.position = _targetPlayerPosition;
    }

    /// <summary>
    /// Only Player-tagged colliders count; other objects entering the trigger leave the flag as it
    /// is.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isPlayerColliding = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isPlayerColliding = false;
        }
    }


}
