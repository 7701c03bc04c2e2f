/*
 * Watches single-finger touches and turns a swipe from one Rotator-tagged collider to another into
 * a cube move. RaycastCoroutine runs every frame: a new touch on a Rotator sets the start object,
 * and later frames raycast under the finger once it has moved far enough. A pending swipe expires
 * after maxTouchtime, and lifting the finger or adding a second one clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TouchRaycast : MonoBehaviour {

    public static TouchRaycast instance;
    private Ray touchRay
    {
        get
        {
            // Reads the first touch, so it is only valid while Input.touchCount is at least one;
            // the loop checks that before each use.
            return controller.playCam.GetComponent<Camera>().ScreenPointToRay(Input.touches[0].position);
        }
    }

    public GameController controller;
    public float maxTouchtime;
    public float minSwipeDistance;
    public bool isActive;

    private void Start()
    {
        instance = this;
    }

    public void StartRaycast()
    {
        if (!isActive)
        {
            // Started by name so StopRaycast can stop it with the same string; isActive blocks a
            // second copy.
            StartCoroutine("RaycastCoroutine");
            isActive = true;
        }
             
    }

    public void StopRaycast()
    {
        StopCoroutine("RaycastCoroutine");
        isActive = false;
    }

    IEnumerator RaycastCoroutine()
    {

        GameObject start = null;
        float currentTimer = 0;
        Vector2 startPosition = Vector2.zero;

        while (true)
        {
            if (start != null)
            {
                currentTimer += Time.deltaTime;
                currentTimer = Mathf.Max(currentTimer, 0);
            }

            if (currentTimer > maxTouchtime)
            {
                start = null;
                currentTimer = 0;
            }

            bool shouldRun = Input.touchCount == 1;

            if (shouldRun)
            {
                bool isStartingTouching = Input.touches[0].phase == TouchPhase.Began;
                if (isStartingTouching && start == null)
                {
                    RaycastHit hit;

                    if (Physics.Raycast(touchRay, out hit))
                    {
                        if (hit.collider.gameObject.tag == "Rotator")
                        {
                            startPosition = Input.touches[0].position;
                            start = hit.collider.gameObject;
                        }

                        
                    }
                }
                else if (start != null && currentTimer > 0.05f)
                {
                    // The 0.05-second wait and minSwipeDistance, in screen pixels, keep a tap from
                    // counting as a swipe.
                    bool hasDistance = Vector2.Distance(Input.touches[0].position, startPosition) >= minSwipeDistance;

                    RaycastHit hit;

                    if (hasDistance && Physics.Raycast(touchRay, out hit) && hit.collider.gameObject != start)
                    {
                        // On no match the start is kept so the finger can move on to another
                        // collider; a match also unpauses a paused timed game.
                        if (RubiksCubeBehaviour.instance.getCurrentTouchhelper().Rotate(start, hit.collider.gameObject))
                        {
                            if (controller.isGameTimed && controller.isPaused)
                            {
                                controller.isPaused = false;
                            }
                            start = null;
                            startPosition = Vector2.zero;
                        }
                    }
                }
            }
            else
            {
                start = null;
                currentTimer = 0;
            }
            yield return null;
        }
    }
}
