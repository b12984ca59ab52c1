/*
 * Keeps parking coverage counters in static fields shared with ParkingPixel. Awake zeroes them,
 * and Update turns them into a percentage that is sent to the UI once the path is over.
 */
using UnityEngine;

public class PlayerCarTriggers : MonoBehaviour
{
    static float progress;

    static float progressNum;

    static float currentProgress;

    public static float ProgressNum
    {
        get { return progressNum; }
        set { progressNum = value; }
    }

    public static float CurrentProgress
    {
        get { return currentProgress; }
        set { currentProgress = value; }
    }
    // Use this for initialization
    void Awake()
    {
        // Zeroing here, before the pixels' Start calls increment the counters, keeps counts from
        // an earlier scene from carrying over.
        currentProgress = 0;
        progressNum = 0;
    }
    void Start()
    {

        Debug.Log("currentProgress = " + currentProgress + "    progressNum = " + progressNum);
    }

    // Update is called once per frame
    void Update()
    {
        // The result is truncated to a whole percent: 15 of 60 pixels gives 25.
        progress = (int)(currentProgress / ProgressNum * 100);


        if (GameConfig.IsPathOver)
        {
            // Any result below 1, including a negative one, is reported as 0.
            if (progress >= 1)
            {
                GameUIManager.setParkingPer((int)progress);
            }
            else
            {
                GameUIManager.setParkingPer(0);
            }
        }
    }
}
