/*
 * Holds the border and center flags that child trigger components set and clear. Each frame it
 * nudges its transform up and straight back.
 */
using UnityEngine;

public class ParkingPlace : MonoBehaviour
{
    ParkingBorder parkingBorder;
    bool isParkingBorderOnTriggered;
    bool isParkingCenterOnTriggered;


    float upTime = 0;

    float levelUpTime = 5;


    public bool IsParkingBorderOnTriggered
    {
        get { return isParkingBorderOnTriggered; }
        set { isParkingBorderOnTriggered = value; }
    }

    public bool IsParkingCenterOnTriggered
    {
        get { return isParkingCenterOnTriggered; }
        set { isParkingCenterOnTriggered = value; }
    }

    // Update is called once per frame
    void Update()
    {
        // The two translations cancel, so the transform ends each frame where it started.
        transform.Translate(0, 0.001f, 0);
        transform.Translate(0, -0.001f, 0);
    }
}
