/*
 * Shows the inside tile while the player is within this trigger and the foreground tile otherwise.
 * Trigger events set insideGround, and GroundChangerFunction applies it at Start and again every
 * frame, so exactly one of the two objects is active.
 */
using UnityEngine;

public class GroundChanger : MonoBehaviour
{
    [SerializeField] GameObject foreGroundTile;
    [SerializeField] GameObject insideGroundTile;

    bool insideGround;

    void Start()
    {
        GroundChangerFunction();
    }

    void Update()
    {
        GroundChangerFunction();
    }

    /// <summary>
    /// The else-if tests the negation of the first condition, so one branch runs on every call.
    /// </summary>
    void GroundChangerFunction()
    {
        if (insideGround)
        {
            foreGroundTile.SetActive(false);
            insideGroundTile.SetActive(true);
        }
        else if (!insideGround)
        {
            foreGroundTile.SetActive(true);
            insideGroundTile.SetActive(false);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            insideGround = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            insideGround = true;
        }
    }
}
