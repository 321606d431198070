/*
 * Moves a bike forward by bikeSpeed each frame with the camera held 6.5 behind it, and leans it by
 * touch or by the accelerometer. In touch mode the first touch's screen half sets leftPressed or
 * rightPressed, which raise or lower tiltAngle by rotationSpeed per frame within rotationAngle.
 * Lifting the finger sets a restore flag that steps the angle back to zero. Tilt mode sets the
 * lean and the sideways shift straight from the accelerometer's y axis. It publishes its own
 * static distanceTravelled, separate from Movement's.
 */
using UnityEngine;
using System;
public class Movement2 : MonoBehaviour
{
    public enum controlType { tilt, touch };
    public controlType controls;
    private float tiltAngle;

    private Touch leftTouch;
    private Touch rightTouch;
    private bool restoreLeftAngle;
    private bool restoreRightAngle;

    public float rotationSpeed;
    public float rotationAngle;
    public float turnSpeed;
    public float bikeSpeed;
    public Transform mainCamera;
    public static float distanceTravelled;

    private bool leftPressed;
    private bool rightPressed;

    void Start()
    {

    }

    void Update()
    {
        transform.Translate(0, 0, bikeSpeed);
        distanceTravelled = transform.position.z - 22.5f;
        // The camera's z is rewritten every frame to 6.5 behind the bike, and its x and y are left
        // as they are.
        mainCamera.position = new Vector3(mainCamera.position.x, mainCamera.position.y, transform.position.z - 6.5f);

        if (controls == controlType.touch)
        {
            if (restoreLeftAngle)
            {
                // Each step heads for zero from either side and the last lands on it exactly, so
                // the exact comparisons below end the restore.
                if (transform.localEulerAngles.z != 0)
                {
                    tiltAngle = Mathf.MoveTowards(tiltAngle, 0, rotationSpeed);
                }
            }
            if (restoreRightAngle)
            {
                if (transform.localEulerAngles.z != 0)
                {
                    tiltAngle = Mathf.MoveTowards(tiltAngle, 0, rotationSpeed);
                }
            }
            if (transform.localEulerAngles.z == 0)
            {
                restoreLeftAngle = false;
                restoreRightAngle = false;
            }
            // localEulerAngles.z reads from 0 to 360, so a 10-degree right lean reads 350. Left
            // keeps growing while z is at most rotationAngle; right keeps growing while z is above
            // 360 − rotationAngle or exactly 0.
            if (leftPressed && transform.localEulerAngles.z <= rotationAngle)
            {
                tiltAngle += rotationSpeed;
            }
            else if (rightPressed)
            {
                if (transform.localEulerAngles.z > (360 - rotationAngle) || transform.localEulerAngles.z == 0)
                {
                    tiltAngle -= rotationSpeed;
                }
            }

            // Only the first touch is read; the left or right half of the screen picks the
            // direction, and its end lets go of both sides.
            if (Input.touchCount > 0 && Input.GetTouch(0).position.x < Screen.width / 2)
            {
                leftPressed = true;
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    leftPressed = false;
                    rightPressed = false;
                    restoreLeftAngle = true;
                }
            }
            else if (Input.touchCount > 0 && Input.GetTouch(0).position.x >= Screen.width / 2)
            {
                rightPressed = true;
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    rightPressed = false;
                    leftPressed = false;
                    restoreRightAngle = true;
                }
            }
        }
        else
        {
            // Example: acceleration y 0.123456 gives −12.35 degrees before the clamp to
            // ±rotationAngle.
            tiltAngle = (float)Math.Round(-Input.acceleration.y * 100, 2, MidpointRounding.ToEven);
            Debug.Log(tiltAngle);
            if (tiltAngle < -rotationAngle)
            {
                tiltAngle = -rotationAngle;
            }
            if (tiltAngle > rotationAngle)
            {
                tiltAngle = rotationAngle;
            }
            // The sideways shift is the raw y acceleration each frame, and the camera follows at
            // 1/1.5 of it.
            transform.position = new Vector3(transform.position.x + Input.acceleration.y, transform.position.y, transform.position.z);
            mainCamera.position = new Vector3(mainCamera.position.x + Input.acceleration.y / 1.5f, mainCamera.position.y, mainCamera.position.z);
        }

        transform.eulerAngles = new Vector3(0, 0, tiltAngle);
    }
}
