/*
 * Lets the player collect a crystal by pressing E inside its trigger. Update sets the Animator's
 * isCollected flag. CrystalCollected then marks the crystal collected, stops the Animator and
 * shows the blacked sprite, and after that E presses are ignored.
 */
using UnityEngine;

public class Crystal : MonoBehaviour
{

    Animator anim;
    SpriteRenderer SR;
    bool isPlayerColliding = false;
    bool isCrystalCollected = false;

    [SerializeField] Sprite crystalBlacked;

    void Start()
    {
        anim = GetComponent<Animator>();
        SR = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if(isPlayerColliding && Input.GetKeyDown(KeyCode.E) && !isCrystalCollected)
        {
           anim.SetBool("isCollected", true); 
        }
    }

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

    /// <summary>
    /// Disabling the Animator keeps it from replacing the blacked sprite assigned next.
    /// </summary>
    void CrystalCollected()
    {
        isCrystalCollected = true;
        anim.enabled = false;
        SR.sprite = crystalBlacked;
    }
}
