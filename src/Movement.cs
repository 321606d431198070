/*
 * Drives the player's bike: each unpaused frame it moves the bike forward by bikeSpeed, publishes
 * distances through static fields, keeps the camera following and, under tilt control, steers and
 * leans the bike from the accelerometer. Menu2D starts a ride by setting Menu2D.gameStart,
 * gameStarted and distanceScore; the one-shot gameStarted flag starts an iTween camera intro and
 * enables three traffic and three coin managers. During a ride, each 1500 mark of finalDistance
 * from 1500 to 9000 raises the speed by about 0.2 and shortens TrafficManager's shared spawn
 * waits. RoadManager and TrafficManager recycle their objects against distanceTravelled.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Movement : MonoBehaviour
{
    public enum controlType { tilt, touch, none };
    public controlType controls;
    public buildType build;
    private float tiltAngle;

    private Touch leftTouch;
    private Touch rightTouch;
    private bool restoreLeftAngle;
    private bool restoreRightAngle;

    public float rotationSpeed;
    public float rotationAngle;
    public float turnSpeed;
    public float turnSpeedLimit;
    public float bikeSpeed;
    public Transform mainCamera;
    public Transform trafficManager;
    public Transform coinManager;
    /// <summary>
    /// Bike z minus 22.5, updated every unpaused frame whether or not a ride has started.
    /// </summary>
    public static float distanceTravelled = 0;
    public GameObject distanceTravelledText;
    public GameObject speedText;
    public GameObject speedIncreasingText;

    private bool leftPressed;
    private bool rightPressed;
    private float rotateVelocity;
    private float tiltAcceleration;
    public static bool gameStarted;
    Vector3 updatedCameraPos;
    Vector3 updatedCameraRot;
    Vector3 updatedCharacterPos;
    Vector3 updatedCharacterRot;

    /// <summary>
    /// distanceScore is the distanceTravelled value that Menu2D captures at the start click;
    /// finalDistance is the bike's z minus that value.
    /// </summary>
    public static float distanceScore;
    public static float finalDistance;
    public bool increaseSpeed;
    /// <summary>
    /// The speed the current speed-up started from; the step stops once the gain reaches 0.2.
    /// </summary>
    private float originalSpeed;
    private bool once;
    bool onceAnimation = true;
    public bool startNitrous;
    /// <summary>
    /// Width of the trigger window above each 1500 mark: 0 normally, 2 in boost.
    /// </summary>
    private int mod;

    void Start()
    {
        distanceTravelledText.GetComponent<GUIText>().fontSize = (int)(Screen.height * 0.06f);
        speedText.GetComponent<GUIText>().fontSize = (int)(Screen.height * 0.045f);
    }
    /// <summary>
    /// How far the camera has slid back from 5.5 ahead of the bike; it grows by 0.2 per frame
    /// during the start slide.
    /// </summary>
    float cameraSlideBack = 0.5f;
    /// <summary>
    /// iTween onupdate target that sets only the camera's x to the tweened value and keeps y and z.
    /// </summary>
    void UpdateCameraPos(float value)
    {
        updatedCameraPos.x = value;
        updatedCameraPos.y = mainCamera.transform.position.y;
        updatedCameraPos.z = mainCamera.transform.position.z;
        mainCamera.transform.position = updatedCameraPos;
    }
    /// <summary>
    /// iTween oncomplete target of the camera x tween; it raises startNitrous when the intro shift
    /// ends.
    /// </summary>
    private void completed()
    {
        startNitrous = true;
    }
    /// <summary>
    /// iTween onupdate target for the camera yaw; only the y Euler angle changes.
    /// </summary>
    void UpdateCameraRot(float val)
    {
        updatedCameraRot = mainCamera.eulerAngles;
        updatedCameraRot.y = val;
        mainCamera.eulerAngles = updatedCameraRot;
    }


    IEnumerator DisplayIncreasingSpeed()
    {
        speedIncreasingText.SetActive(true);
        yield return new WaitForSeconds(2);
        speedIncreasingText.SetActive(false);
    }

    void Update()
    {
        if (Menu2D.gameStart)
        {
            if (!BikeManager.inBoost){ mod = 0; }
            else { mod = 2; }
            // The cast truncates, so outside boost the test holds for finalDistance in [1500,
            // 1501), [3000, 3001) and so on, and in boost mod 2 widens each window to three units.
            // It fires on every frame inside a window, and the range check skips the 0 mark and
            // stops at 9000.
            if ((int)finalDistance % 1500 <= mod && (finalDistance >= 900 && finalDistance <= 9000))
            {
                StartCoroutine(DisplayIncreasingSpeed());
                Debug.Log("" + TrafficManager.minWaitTime + " " + TrafficManager.maxWaitTime);
                // The waits stop shrinking once the minimum reaches 1; starting from 5 and 8, that
                // allows four decrements, ending at 1 and 4.
                if (TrafficManager.minWaitTime > 1)
                {
                    TrafficManager.minWaitTime--;
                    TrafficManager.maxWaitTime--;
                }
                // In boost the speed-up is applied to BikeManager.originalSpeed instead of
                // bikeSpeed.
                if (!BikeManager.inBoost)
                {
                    originalSpeed = bikeSpeed;
                }
                else { originalSpeed = GetComponent<BikeManager>().originalSpeed; }
                increaseSpeed = true;
            }

            if (!BikeManager.inBoost)
            {
                // Adds 0.02 per frame until the gain reaches 0.2, which takes about ten frames:
                // from 0.5, bikeSpeed ends near 0.7.
                if (increaseSpeed && bikeSpeed - originalSpeed < 0.2f)
                {
                    bikeSpeed += 0.02f;
                }
                else { increaseSpeed = false; }
            }
            else
            {
                if (increaseSpeed && GetComponent<BikeManager>().originalSpeed - originalSpeed < 0.2f)
                {
                    GetComponent<BikeManager>().originalSpeed += 0.02f;
                }
                else { increaseSpeed = false; }
            }
        }
        // Example: bike z 100 at the start click gives distanceScore 77.5, and at z 1100
        // finalDistance is 1022.5. The label shows thousands rounded to one decimal place, so 2340
        // reads 2.3 mi.
        finalDistance = transform.position.z-distanceScore;
        distanceTravelledText.GetComponent<GUIText>().text = (Math.Round(finalDistance / 1000, 1, MidpointRounding.AwayFromZero)).ToString() + " mi";
        // The speed label stays frozen while time is stopped; otherwise bikeSpeed 0.5 shows as 25
        // MpH.
        if (Time.timeScale != 0)
        {
            speedText.GetComponent<GUIText>().text = (Mathf.FloorToInt(bikeSpeed * 50)).ToString()+" MpH";
        }
        //Checking The Level and the State of The Game
        if (Time.timeScale == 1)
        {
            // The build setting picks which accelerometer axis steers; either one becomes
            // tiltAcceleration.
            if (build == buildType.build)
            {
                //assigning Acceleration
                tiltAcceleration = Input.acceleration.x;
            }
            else
            {
                //assigning Acceleration
                tiltAcceleration = Input.acceleration.y;
            }
            // The flag is cleared on the first unpaused frame that sees it. With a ride started
            // and no end screen, the intro runs once; otherwise control is switched off.
            if (gameStarted)
            {
                gameStarted = false;
                if (Menu2D.gameStart && !IngameGUI.showEndGUI)
                {
                    //Starting Animation
                    if (onceAnimation)
                    {
                        onceAnimation = false;
                        //shitftng Camera
                        iTween.ValueTo(gameObject, iTween.Hash("from", -6, "to", 0, "onupdate", "UpdateCameraPos", "oncomplete", "completed", "time", 1));
                        // Turns the camera from 135 degrees about y to face down the road.
                        iTween.ValueTo(gameObject, iTween.Hash("from", 135, "to", 0, "onupdate", "UpdateCameraRot", "time", 1));
                        //enabling traffic and coins
                        trafficManager.GetComponentsInChildren<TrafficManager>()[0].enabled = true;
                        // Three TrafficManager and three CoinManager children must exist, or the
                        // indexing throws IndexOutOfRangeException.
                        trafficManager.GetComponentsInChildren<TrafficManager>()[1].enabled = true;
                        trafficManager.GetComponentsInChildren<TrafficManager>()[2].enabled = true;
                        coinManager.GetComponentsInChildren<CoinManager>()[0].enabled = true;
                        coinManager.GetComponentsInChildren<CoinManager>()[1].enabled = true;
                        coinManager.GetComponentsInChildren<CoinManager>()[2].enabled = true;
                    }
                }
                else
                {
                    controls = controlType.none;
                }
            }
            // Translate works in local space, but the bike rotates only about z, so local forward
            // stays along world z.
            transform.Translate(0, 0, bikeSpeed);
            distanceTravelled = transform.position.z - 22.5f;
            if (!IngameGUI.showEndGUI)
            {
                updatedCameraPos.x = mainCamera.position.x;
                updatedCameraPos.y = mainCamera.position.y;
                // Before a ride the camera sits 5.5 ahead of the bike. After the start it slides
                // back by cameraSlideBack until it is 6.5 behind, then stays pinned there, and
                // only then is tilt control switched on. Going from an offset of 5.5 − 0.5 = 5 to
                // −6.5 takes about 58 frames at 0.2 each.
                if (!Menu2D.gameStart)
                {
                    updatedCameraPos.z = transform.position.z + 5.5f;
                }
                else if (updatedCameraPos.z > transform.position.z - 6.5f)
                {
                    updatedCameraPos.z = (transform.position.z + 5.5f) - cameraSlideBack;
                    cameraSlideBack += 0.2f;
                }
                else
                {
                    updatedCameraPos.z = transform.position.z - 6.5f;
                    mainCamera.GetComponent<SmoothLookAt>().damping = 5;
                    controls = controlType.tilt;
                }

                mainCamera.position = updatedCameraPos;
            }

            if (controls == controlType.tilt)
            {
                // Boost steers more gently: at acceleration 0.3, turnSpeed is 0.2 with a lean
                // target of −15 degrees normally, but 0.12 and −6 in boost.
                if (!BikeManager.inBoost)
                {
                    //assigning turnspeed and tiltAngle(angle used for tilting the player)
                    turnSpeed = tiltAcceleration / 1.5f;
                    tiltAngle = Mathf.SmoothDamp(tiltAngle, -tiltAcceleration * 50, ref rotateVelocity, 0.1f);
                }
                else
                {
                    //assigning turnspeed and tiltAngle(angle used for tilting the player)
                    turnSpeed = tiltAcceleration / 2.5f;
                    tiltAngle = Mathf.SmoothDamp(tiltAngle, -tiltAcceleration * 20, ref rotateVelocity, 0.1f);
                }
                // turnSpeedLimit caps the sideways step per frame, and rotationAngle caps the lean
                // in degrees.
                if (turnSpeed < -turnSpeedLimit)
                {
                    turnSpeed = -turnSpeedLimit;
                }
                if (turnSpeed > turnSpeedLimit)
                {
                    turnSpeed = turnSpeedLimit;
                }

                if (tiltAngle < -rotationAngle)
                {
                    tiltAngle = -rotationAngle;
                }
                if (tiltAngle > rotationAngle)
                {
                    tiltAngle = rotationAngle;
                }
                updatedCharacterPos.x = transform.position.x + turnSpeed;
                updatedCharacterPos.y = transform.position.y;
                updatedCharacterPos.z = transform.position.z;

                transform.position = updatedCharacterPos;

                if (!IngameGUI.showEndGUI)
                {
                    // The camera moves 1/1.2 of the bike's sideways step.
                    updatedCameraPos.x = mainCamera.position.x + turnSpeed / 1.2f;
                    updatedCameraPos.y = mainCamera.position.y;
                    updatedCameraPos.z = mainCamera.position.z;
                    mainCamera.position = updatedCameraPos;
                }
            }
            // The lean is applied on every unpaused frame, outside the tilt check, so under other
            // controls the last tiltAngle is kept.
            updatedCharacterRot.x = 0;
            updatedCharacterRot.y = 0;
            updatedCharacterRot.z = tiltAngle;

            transform.eulerAngles = updatedCharacterRot;
        }
    }
}
