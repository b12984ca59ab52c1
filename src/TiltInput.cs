/*
 * While enabled, steers each frame from device tilt: the gyroscope's gravity x if the device has
 * one, otherwise accelerometer x. The value is doubled and capped at 1 here; the SteerInput setter
 * clamps the low end at -1, so gravity x 0.3 gives 0.6 and -0.7 gives -1.
 */
using UnityEngine;

public class TiltInput : MonoBehaviour
{
    bool isEnable = false;
    public bool IsEnable
    {
        get
        {
            return isEnable;
        }
        set
        {
            isEnable = value;
        }
    }
    Gyroscope gyro;
    bool supportsGyro;

    void Start()
    {
        supportsGyro = SystemInfo.supportsGyroscope;

        if (supportsGyro)
        {
            gyro = Input.gyro;
            // The gyroscope is switched on once at startup and stays on.
            gyro.enabled = true;
        }
    }

    void Update()
    {
        if (isEnable) {
            if (supportsGyro) {
                float gValue = gyro.gravity.x;
                gValue *= 2;
                if (gValue > 1) {
                    gValue = 1;
                }
                // A property write, so it is ignored while a steering key is held.
                PlayerControlConfig.playerInput.SteerInput = gValue;
            } else if (SystemInfo.supportsAccelerometer) {
                float acceleration = Input.acceleration.x*2;
                if (acceleration > 1) {
                    acceleration = 1;
                }
                PlayerControlConfig.playerInput.SteerInput = acceleration;
            }
        }

    }
}
