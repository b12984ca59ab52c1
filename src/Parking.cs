/*
 * Colours two stop markers by swapping their materials between the _R and _Y sets. Start applies
 * the state from GameConfig.IsPathOver, and Update polls that flag and reapplies the materials
 * only when it changes.
 */
using UnityEngine;


public class Parking : MonoBehaviour
{
    public Material stop1_R;
    public Material stop1_Y;
    public Material stop2_R;
    public Material stop2_Y;
    public Transform stop1;
    public Transform stop2;
   
    private bool  isOverPath;

    // Use this for initialization
    void Start()
    {
        isOverPath = GameConfig.IsPathOver;
        SetIsPass(isOverPath);
    }

    // Update is called once per frame
    void Update()
    {
        // Caching the last value keeps the material assignment from running every frame.
        if (isOverPath != GameConfig.IsPathOver)
        {
            isOverPath = GameConfig.IsPathOver;
            SetIsPass(isOverPath);
        }
    }

    public void SetIsPass(bool b)
    {
        if (b)
        {
            // Assigning sharedMaterial points the renderer at the given asset without creating a
            // per-renderer material copy.
            stop1.GetComponent<Renderer>().sharedMaterial = stop1_Y;
            stop2.GetComponent<Renderer>().sharedMaterial = stop2_Y;
        }
        else
        {
            stop1.GetComponent<Renderer>().sharedMaterial = stop1_R;
            stop2.GetComponent<Renderer>().sharedMaterial = stop2_R;
        }
    }
}
