/*
 * One-time pickup. When the player is in the trigger and presses E, the storage switches to its
 * second sprite and enables sablesCollider. It writes the item sprite and the name FellingAxe into
 * slot 0 of the ItemSelector, then refreshes it so the change shows at once.
 */
using UnityEngine;

public class WoodStorageInteraction : MonoBehaviour
{
    [SerializeField] private ItemSelector itemSelector;
    [SerializeField] private BoxCollider2D sablesCollider;
    private SpriteRenderer SR;
    [SerializeField] private Sprite secondSprite;
    [SerializeField] private Sprite itemSprite;
    private bool isPlayerColliding;
    private bool hasInteracted;

    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
    }


    void Update()
    {
        if (isPlayerColliding && Input.GetKeyDown(KeyCode.E) && !hasInteracted)
        {
            SR.sprite = secondSprite;
            hasInteracted= true;   
            sablesCollider.enabled = true;
            itemSelector.itemSpriteList[0] = itemSprite;
            // SableBlackthornDeath matches this exact name against the main slot, so both strings
            // must stay identical.
            itemSelector.itemListName[0] = "FellingAxe";
            itemSelector.RefreshMenu();

        }

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !hasInteracted)
        {
            isPlayerColliding = true;
        }

    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        // After pickup, isPlayerColliding is frozen, and hasInteracted alone blocks any repeat.
        if (collision.CompareTag("Player") && !hasInteracted)
        {
            isPlayerColliding = false;
        }
    }
}
