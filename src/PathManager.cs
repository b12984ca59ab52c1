/*
 * Runs an ordered course of gates taken from this object's children. Awake wraps each child's
 * PathPoint, numbers it by child order, and shows the first gate as enabled and the rest as
 * disabled. When a gate reports a pass through sendInformation, that gate is hidden and the next
 * one enabled; passing the last gate sets GameConfig.IsPathOver. PathPointStates and
 * ResetPathPointsState read and restore the whole set of gate states.
 */
using UnityEngine;

public class PathManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Instance returns null before that, and a later Awake on another instance
    /// replaces it.
    /// </summary>
    static PathManager _pathManager;
    public static PathManager Instance()
    {
        return _pathManager;
    }
    public PathPointState[] PathPointStates
    {
        // The getter refreshes the array from the gates first, so it returns their current states.
        get { ReplacePathPointStates(); return pathPointStates; }
        set { pathPointStates = value;}
    }
    PathPoint[] pathPoints;
    PathPointState[] pathPointStates;

    // Use this for initialization

    void Awake()
    {
        GameConfig.IsPathOver = false;
        _pathManager = this;
        
        int length = transform.childCount;
        pathPoints = new PathPoint[length];
        pathPointStates = new PathPointState[length];
        for (int i = 0; i < length; i++)
        {
            // Every child must carry a PathPoint, or the next line throws.
            pathPoints[i] = transform.GetChild(i).GetComponent<PathPoint>();
            pathPoints[i].PathManager = this;
            

            if (i == 0)
            {
                pathPoints[i].ReplacePathPointState(PathPointState.ShowAndEnabled);
            }
            else
            {
                pathPoints[i].ReplacePathPointState( PathPointState.ShowAndDisabled);
            }
            pathPoints[i].pathIndex = i;
            pathPointStates[i] = pathPoints[i].PathPointState;
        }
    }
    public void sendInformation(int pathIndex)
    {
        // Example with three gates: index 0 hides gate 0 and enables gate 1; index 2 hides the
        // last gate, enables nothing and sets IsPathOver.
        pathPoints[pathIndex].ReplacePathPointState( PathPointState.Hidden);

        if (pathPoints.Length - 1 > pathIndex)
        {
            pathPoints[pathIndex + 1].ReplacePathPointState(PathPointState.ShowAndEnabled);
        }
        Debug.Log("sendInformation : " + pathIndex);
        if (pathPoints.Length - 1 == pathIndex)
        {
            GameConfig.IsPathOver = true;
        }
    }
    /// <summary>
    /// 路径计算模式下，每次重新研究计算，都需要重新设置这个路径
    /// </summary>
    private void ResetPathPoints()
    {
        for (int i = 0; i < pathPoints.Length; i++)
        {
            if (i == 0)
            {
                pathPoints[i].ReplacePathPointState(PathPointState.ShowAndEnabled);
            }
            else
            {
                pathPoints[i].ReplacePathPointState(PathPointState.ShowAndDisabled);
            }
            pathPointStates[i] = pathPoints[i].PathPointState;
        }
        
    }
    private void ReplacePathPointStates()
    {
        for (int i = 0; i < pathPoints.Length; i++)
        {
            pathPointStates[i] = pathPoints[i].PathPointState;
        }
    }
    public void ResetPathPointsState(PathPointState[] _pathPointStates)
    {
        // A length mismatch logs an error and changes no gate.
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
    public void ReplacePathPoint(PathPoint pathPoint, PathPointState state)
    {
        // Shown states re-enable the PathPoint component, while Hidden leaves its enabled flag as
        // it is; the visuals come from ReplacePathPointState afterwards.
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

    void Start()
    {
    }



    // Update is called once per frame
    void Update()
    {

    }
}
