/*
 * Scene-change trigger. While unlocked and touched by the Player-tagged object, it loads
 * targetSceneId and moves the player's Rigidbody2D to targetPlayerPosition. This happens at once,
 * or on an E press when mustConfirm is set. isLocked is public so that other scripts, such as the
 * interaction that unlocks the teleporter, can open it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagerScript : MonoBehaviour
{
    [SerializeField] public bool isLocked;
    [SerializeField] private bool mustConfirm;
    private bool isPlayerColliding;
    [SerializeField] private int targetSceneId;
    [SerializeField] private Vector2 targetPlayerPosition;
    [SerializeField] private int targetDirection;
    private Rigidbody2D rb;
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
                ChangeScene(targetSceneId, targetPlayerPosition);
                return;
            }

            if (isPlayerColliding && mustConfirm && Input.GetKeyDown(KeyCode.E))
            {
                ChangeScene(targetSceneId, targetPlayerPosition);

            }
        }
    }
    public void ChangeScene(int _targetSceneId, Vector2 _targetPlayerPosition)
    {
        SceneManager.LoadScene(_targetSceneId);
        // A non-additive LoadScene completes in a later frame, so this position is written before
        // the new scene appears. It only matters if the player body survives the load.
        rb.position = _targetPlayerPosition;


    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            isPlayerColliding = true;
        }

    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            isPlayerColliding = false;
        }
    }


    
}
