/*
 * One-time interaction that needs the player in the trigger, an E press and the name FellingAxe in
 * the item selector's main slot. It then disables the left-right detection, clears the parent
 * sprite, plays the Activate animation, turns off sablesCollider and unlocks the outside
 * teleporter. An animation event later calls AnimationEventEnding to swap in the second sprite.
 */
using UnityEngine;

public class SableBlackthornDeath : MonoBehaviour
{
    [SerializeField] private ItemSelector itemSelector;
    private RightLeftDetection rightLeftDetection;
    private Animator Anim;
    private SpriteRenderer SR;
    [SerializeField] private SpriteRenderer parentSR;
    [SerializeField] private Sprite secondSprite;
    [SerializeField] private BoxCollider2D sablesCollider;
    private bool isPlayerColliding;
    private bool hasInteracted;
    private GameObject teleporter;
    private SceneManagerScript sceneManagerScript;
    void Start()
    {
        rightLeftDetection = GetComponentInParent<RightLeftDetection>();
        SR = GetComponent<SpriteRenderer>();
        Anim = GetComponent<Animator>();
        // An object tagged outsideTeleport that carries a SceneManagerScript must exist when this
        // starts.
        teleporter = GameObject.FindWithTag("outsideTeleport");
        sceneManagerScript = teleporter.GetComponent<SceneManagerScript>();

    }


    void Update()
    {
        if (isPlayerColliding && Input.GetKeyDown(KeyCode.E) && !hasInteracted && itemSelector.mainSlotName == "FellingAxe")
        {
            rightLeftDetection.enabled = false;
            parentSR.sprite = null;
            Anim.SetTrigger("Activate");
            hasInteracted = true;
            sablesCollider.enabled = false;
            sceneManagerScript.isLocked = false;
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
        // After the interaction, entering or leaving no longer changes isPlayerColliding, so it
        // keeps its last value.
        if (collision.CompareTag("Player") && !hasInteracted)
        {
            isPlayerColliding = false;
        }
    }

    void AnimationEventEnding()
    {
        SR.sprite = secondSprite;
    }
}
