/*
 * Moves this object through two waypoints from Target, in order. Update waits until isMoving1 is
 * set, turns the main camera toward the next point for 0.2 s, then starts Move. Move steers a
 * follow transform toward the point each frame and copies its position here. On arrival it
 * advances _Length, and after the second arrival it calls PlayerController.SetMonster. Gyro
 * control is off during a flight and comes back on one second after it, and motion blur is on only
 * while moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.AI;

public class SniperMove : MonoBehaviour
{
    NavMeshAgent Player;
    public float speed = 10;
    private float _Timer;
    public Transform[] Target;
    public int _Length;
    Transform Target_last;
    [SerializeField] private Transform followTarget;
    public static SniperMove Instance;
    public bool isMoving;
    public bool isMoving1;
    private Coroutine MoveStart;
    private float distanceToTarget;
    private bool move = false;

    private void Awake()
    {
        Instance = this;
    }
    private void Update()
    {
        // Two completed moves end all travel. _Length also indexes Target, so Target needs at
        // least two entries.
        if (_Length>=2)
        {
            return;
        }

        if (isMoving1)
            if (move == false)
            {
                Target_last = Target[_Length];
                float distance = Vector3.Distance(transform.position, Target_last.position);

                // A target within 1 unit starts no flight and leaves isMoving1 set.
                if (distance > 1f)
                {
                 

                    Camera.main.GetComponent<JJGyroController>().enabled = false;
                    isMoving = true;

                    iTween.LookUpdate(Camera.main.gameObject, Target_last.position, 5f);

                    _Timer += Time.deltaTime;
                    // The camera gets about 0.2 s of turning before the move starts. Setting move
                    // to true keeps this block from running again during the flight.
                    if (_Timer > 0.2f)
                    {
                        Camera.main.GetComponent<CameraMotionBlur>().enabled = true;
                        move = true;
                        isMoving1 = false;

                        // Starting distance, which Move uses to scale the pitch.
                        distanceToTarget = Vector3.Distance(followTarget.position, Target_last.position);
                        StartCoroutine(Move());
                        _Timer = 0f;
                    }
                }
                else
                {
                }
            }

    }

    IEnumerator Move()
    {
        while (move == true)
        {

            Vector3 targetPos = Target_last.transform.position;
            followTarget.LookAt(targetPos);

            // Turn the flier.
            float angle = Mathf.Min(1, Vector3.Distance(followTarget.position, targetPos) / distanceToTarget) * 45;
            // Pitch is the remaining share of the distance times 45, clamped to 20 degrees. With
            // half the way left, 22.5 becomes -20.
            followTarget.rotation = followTarget.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -20, 20), 0, 0);

            float currentDist = Vector3.Distance(followTarget.position, Target_last.transform.position);
            // Arrival within 0.5 units ends the loop after this frame's step.
            if (currentDist < 0.5f)
            {
                _Length++;
                if (_Length >= 2)
                {
                    PlayerController.m_PlayerController.SetMonster();
                }
                move = false;
                _Timer = 0;
                iTween.ShakePosition(Camera.main.gameObject, Vector3.up, 0.2f);
                Camera.main.GetComponent<CameraMotionBlur>().enabled = false;

            }

            // The step is capped at the remaining distance, so the follower never passes the
            // point.
            followTarget.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
            transform.position = followTarget.position;
            yield return null;
        }

        // The camera settles for a second before gyro control returns.
        yield return new WaitForSeconds(1f);

        isMoving = false;
        Camera.main.GetComponent<JJGyroController>().enabled = true;

    }

}
