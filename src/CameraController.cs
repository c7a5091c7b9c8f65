/*
 * Keeps a Cinemachine virtual camera following the Player-tagged body and shifts its vertical
 * framing while W or S is held. Each frame Update first re-finds the player and reassigns Follow.
 * CameraMove then changes the framing transposer's ScreenY after a delay. Releasing the keys or
 * climbing cancels pending changes and restores the default screenY.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField] Player player;
    [SerializeField] float screenY = 0.65f;

    CinemachineVirtualCamera virtualCamera;
    CinemachineFramingTransposer framingTransposer;

    [SerializeField] float delay;

    Rigidbody2D rb;

    void Start()
    {
        virtualCamera = GetComponent<CinemachineVirtualCamera>();
        framingTransposer = virtualCamera.GetCinemachineComponent<CinemachineFramingTransposer>();
    }

    void Update()
    {
        CameraAttach();
        CameraMove();
    }

    void CameraMove()
    {
        if (!player.isClimbing)
        {
            if (Input.GetKey(KeyCode.S))
            {
                // Holding S sets ScreenY to 0.45 once delay seconds pass. W, checked only when S
                // is not held, sets 0.85.
                StartCoroutine(DelayCoroutine(0.45f));
            }
            else if (Input.GetKey(KeyCode.W))
            {
                StartCoroutine(DelayCoroutine(0.85f));
            }
            else
            {
                // Cancelling pending coroutines first stops a late one from overwriting the
                // default written next.
                StopAllCoroutines();
                framingTransposer.m_ScreenY = screenY;
            }
        }
        else
        {
            StopAllCoroutines();
            framingTransposer.m_ScreenY = screenY;
        }

    }

    /// <summary>
    /// Re-reads the tagged player every frame, so Follow always tracks whichever object currently
    /// carries the Player tag.
    /// </summary>
    void CameraAttach()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        rb = player.GetComponent<Rigidbody2D>();
        virtualCamera.Follow = rb.transform;
    }

    IEnumerator DelayCoroutine(float yValue)
    {
        yield return new WaitForSeconds(delay);
        framingTransposer.m_ScreenY = yValue;
    }
}
