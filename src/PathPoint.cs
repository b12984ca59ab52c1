/*
 * One gate of the course run by PathManager. It colours or hides the renderers listed in
 * _materials according to its state, scrolls the texture of four of them with the shared
 * PathDoorChange.offsetX, and reports a pass to its manager when the player car enters its trigger
 * while it is the enabled gate.
 */
using UnityEngine;

public class PathPoint : MonoBehaviour
{

    /// <summary>
    /// Position in the course, assigned by PathManager.Awake from child order.
    /// </summary>
    public int pathIndex;

    public Transform[] _materials;

    PathPointState pathPointState;
    public int PathIndex {
        get { return pathIndex; }
        set { pathIndex = value; }
    }
    PathManager pathManager;
    public PathManager PathManager
    {
        get { return pathManager; }
        set { pathManager = value; }
    }
    public PathPointState PathPointState {
        get { return pathPointState; }
        // The setter goes through ReplacePathPointState so the visuals change together with the
        // state.
        set { ReplacePathPointState(value); }
    }

    void Start()
    {
        // The collider is made a trigger so the car passes through it and OnTriggerEnter fires.
        GetComponent<Collider>().isTrigger = true;
    }
    void Update()
    {
        // Entries 2 to 5 of _materials are scrolled, so the array needs at least six entries, each
        // with a Renderer.
        SetTextureOffset(_materials[2].GetComponent<Renderer>().materials[0], PathDoorChange.offsetX);
        SetTextureOffset(_materials[3].GetComponent<Renderer>().materials[0], PathDoorChange.offsetX);
        SetTextureOffset(_materials[4].GetComponent<Renderer>().materials[0], PathDoorChange.offsetX);
        SetTextureOffset(_materials[5].GetComponent<Renderer>().materials[0], PathDoorChange.offsetX);
    }

    /// <summary>
    /// 针对不同状态的坐标点,变换它需要的颜色和其他属性
    /// </summary>
    public void ReplacePathPointState(PathPointState state)
    {
        pathPointState = state;
        switch (state)
        {
            case PathPointState.Hidden://隐藏
                for (int i = 0; i < _materials.Length; i++)
                {
                    _materials[i].GetComponent<Renderer>().enabled = false;
                }
                break;
            case PathPointState.ShowAndDisabled://path 顺序橙色
                for (int i = 0; i < _materials.Length; i++)
                {
                    _materials[i].GetComponent<Renderer>().materials[0].SetColor("_Color", PathDoorChange.disableColor);
                    _materials[i].GetComponent<Renderer>().materials[0].SetColor("_Emission", PathDoorChange.disableColor);
                    _materials[i].GetComponent<Renderer>().enabled = true;
                }
                break;
            case PathPointState.ShowAndEnabled:// path绿色
                for (int i = 0; i < _materials.Length; i++)
                {
                    _materials[i].GetComponent<Renderer>().materials[0].SetColor("_Color", PathDoorChange.enableColor);
                    _materials[i].GetComponent<Renderer>().materials[0].SetColor("_Emission", PathDoorChange.enableColor);
                    _materials[i].GetComponent<Renderer>().enabled = true;
                }
                break;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // Only the currently enabled gate reacts, so driving through later gates out of order does
        // nothing; pathManager must already have been set by PathManager.Awake.
        if (pathPointState == PathPointState.ShowAndEnabled && other.gameObject.layer == LayerMask.NameToLayer("PlayerCar"))
        {
            pathManager.sendInformation(pathIndex);
            SoundControl.instance.PlaySound(SoundEnum.TeachOut);
        }
    }


    public void SetTextureOffset(Material material,float offset)
    {
        // Shifts only the horizontal UV offset of _MainTex.
        material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
