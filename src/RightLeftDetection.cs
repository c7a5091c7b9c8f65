/*
 * Switches this object's sprite toward the player. Each frame it finds Player-tagged colliders
 * within detectionRange. It shows sprites[1] when the player's x is to the right of this object
 * and sprites[0] otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class RightLeftDetection : MonoBehaviour
{
    /// <summary>
    /// Needs at least two entries: index 0 faces left and index 1 faces right.
    /// </summary>
    [SerializeField] List<Sprite> sprites = new List<Sprite>();
    [SerializeField] float detectionRange = 1;
    SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        Collider2D[] GOList = Physics2D.OverlapCircleAll(transform.position, detectionRange);
        foreach (Collider2D c in GOList)
        {
            // OverlapCircleAll tests collider shapes, while Distance tests pivot points. A player
            // whose collider reaches the circle but whose position lies outside it is therefore
            // ignored.
            if (c.gameObject.tag == "Player" && Vector2.Distance(transform.position, c.transform.position) < detectionRange)
            {
                if (c.transform.position.x > transform.position.x)
                {
                    spriteRenderer.sprite = sprites[1];
                }
                else
                {
                    spriteRenderer.sprite = sprites[0];
                }
            }
        }
    }
}
