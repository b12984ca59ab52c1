/*
 * Runs an ordered course of PathPointNew gates taken from this object's children, using the same
 * flow as PathManager. The first gate starts enabled, each pass hides the reporting gate and
 * enables the next, and the last pass sets GameConfig.IsPathOver. Each frame, it also moves
 * uvScaleValue back and forth between two limits, except during Replay or while the static
 * IsEnable is false.
 */
using UnityEngine;

public class PathManagerNew : MonoBehaviour
{
    public Material GreenUV_Material;
    public Material GreenDown_Material;
    public Material RedUV_Material;
    public Material RedDown_Material;

    /// <summary>
    /// Static, so one switch pauses the scale animation of every instance.
    /// </summary>
    static bool isEnable = true;
    public static bool IsEnable
    {
        get { return isEnable; }
        set { isEnable = value; }
    }
    static PathManagerNew _pathManager;
    public static PathManagerNew Instance()
    {
        return _pathManager;
    }
    public PathPointState[] PathPointStates
    {
        // Refreshes the array from the gates before returning it.
        get { ReplacePathPointStates(); return pathPointStates; }
        set { pathPointStates = value; }
    }
    PathPointNew[] pathPoints;
    PathPointState[] pathPointStates;

    private void ReplacePathPointStates()
    {
        for (int i = 0; i < pathPoints.Length; i++)
        {
            pathPointStates[i] = pathPoints[i].PathPointState;
        }
    }
    public void ResetPathPointsState(PathPointState[] _pathPointStates)
    {
        // A state array of a different length is rejected with an error, and no gate changes.
        if (_pathPointStates.Length == pathPoints.Length)
        {
            for (int i = 0; i < _pathPointStates.Length; i++)
            {
                ReplacePathPoint(pathPoints[i], _pathPointStates[i]);
            }
        }
        else
        {
            Debug.LogError("_pathPointStates.Length != pathPoints.Length");
        }
    }
    public void ReplacePathPoint(PathPointNew pathPoint, PathPointState state)
    {
        // Shown states re-enable the component, while Hidden keeps its enabled flag; the gate then
        // applies the state itself.
        switch (state)
        {
            case PathPointState.Hidden:

                break;
            case PathPointState.ShowAndDisabled:
                pathPoint.enabled = true;

                break;
            case PathPointState.ShowAndEnabled:
                pathPoint.enabled = true;

                break;
        }
        pathPoint.ReplacePathPointState(state);
    }
    void Awake()
    {
        GameConfig.IsPathOver = false;
        _pathManager = this;

        int length = transform.childCount;
        pathPoints = new PathPointNew[length];
        pathPointStates = new PathPointState[length];
        for (int i = 0; i < length; i++)
        {
            // Each child must hold a PathPointNew; gates are numbered in hierarchy order.
            pathPoints[i] = transform.GetChild(i).GetComponent<PathPointNew>();
            pathPoints[i].PathManager = this;


            if (i == 0)
            {
                pathPoints[i].ReplacePathPointState(PathPointState.ShowAndEnabled);
            }
            else
            {
                pathPoints[i].ReplacePathPointState(PathPointState.ShowAndDisabled);
            }
            pathPoints[i].pathIndex = i;
            pathPointStates[i] = pathPoints[i].PathPointState;
        }
    }
    public void sendInformation(int pathIndex)
    {
        // Example with four gates: index 3 hides the last gate, skips the enable step and sets
        // IsPathOver.
        pathPoints[pathIndex].ReplacePathPointState(PathPointState.Hidden);

        if (pathPoints.Length - 1 > pathIndex)
        {
            pathPoints[pathIndex + 1].ReplacePathPointState(PathPointState.ShowAndEnabled);
        }
        Debug.Log("pathManagerNew sendInformation = " + pathIndex + "   pathPoints.Length = "+pathPoints.Length);
        if (pathPoints.Length - 1 == pathIndex)
        {
            GameConfig.IsPathOver = true;
        }
    }

    #region 缩放值来回变化
    /// <summary>
    /// Oscillates between 0.7 and 1.02; at a speed of 0.5, one sweep takes 0.32 / 0.5 = 0.64 s.
    /// </summary>
    public float uvScaleValue = 0.7f;
    private float minScaleValue = 0.7f;
    private float maxScaleValue = 1.02f;
    public float speed = 0.5f;

    /// <summary>
    /// Starts by decreasing, but because uvScaleValue starts at the minimum, the first update
    /// clamps it and turns it upward.
    /// </summary>
    private bool add = false;
    // Update is called once per frame
    void Update()
    {
        if (GameConfig.PlayerState != PlayerState.Replay && IsEnable)
        {
            if (add)
            {
                uvScaleValue += Time.deltaTime * speed;
                // Clamping to the limit before flipping direction keeps the value inside the range
                // even after a long frame.
                if (uvScaleValue >= maxScaleValue)
                {
                    uvScaleValue = maxScaleValue;
                    add = !add;
                }
            }
            else
            {
                uvScaleValue -= Time.deltaTime * speed;
                if (uvScaleValue <= minScaleValue)
                {
                    uvScaleValue = minScaleValue;
                    add = !add;
                }
            }
        }
    }
    #endregion
}
