/*
 * Stone door that opens once. While the player's collider touches it and E is held, it switches to
 * the open sprite, sets the Light2D intensity once from PingPong of the current time, and starts
 * the rise coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class StoneDoor : MonoBehaviour
{
    SpriteRenderer SR;
    Light2D cubeLight;
    private bool isColliding;
    float doorYAdder = 0.1f;
    [SerializeField] private bool isOpened;
    private Transform door;
    private Vector2 doorVector;
    [SerializeField] private Sprite doorOpened;


    void Start()
    {
        door = GetComponent<Transform>();
        SR = GetComponent<SpriteRenderer>();
        cubeLight = GetComponent<Light2D>();
        // The start position is kept so that the rise is measured from it and x stays fixed.
        doorVector = new Vector2(door.position.x, door.position.y);


    }

    void Update()
    {
        if(isColliding && Input.GetKey(KeyCode.E) && !isOpened)
        {
            DoorMove(); 
        }


    }
    void DoorMove()
    {
            isOpened = true;
            SR.sprite = doorOpened;
            cubeLight.intensity = Mathf.PingPong(Time.time, 2.5f);
            StartCoroutine(YAdder());
    }


    /// <summary>
    /// Waits 1.5 seconds, then raises the door 0.25 units every 0.1 seconds: twenty steps, about 2
    /// seconds, reach 5 units above the start. It then turns the light off.
    /// </summary>
    IEnumerator YAdder()
    {
        yield return new WaitForSeconds(1.5f);
        while (door.position.y < doorVector.y + 5)
        {
            door.position = new Vector2(doorVector.x, door.position.y + 0.25f);
            yield return new WaitForSeconds(doorYAdder);
        }
        cubeLight.intensity = 0;
    }

    /// <summary>
    /// Uses solid collisions rather than triggers, so the player has to touch the door itself.
    /// </summary>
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
}
