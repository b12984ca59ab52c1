/*
 * Scrolls the border's main texture vertically each frame, except during replay or while IsEnable
 * is false.
 */
using UnityEngine;


public class ParkingBorder : MonoBehaviour
{
    public static float offsetShiftY = 0.1f;
    public float offsetY = 1.0f;

    private bool isEnable = true;

    public bool IsEnable
    {
        get { return isEnable; }
        set { isEnable = value; }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (GameConfig.PlayerState != PlayerState.Replay && IsEnable)
        {
            // The offset drops by offsetShiftY per second and wraps into the 0 to 1 range. At 0.1
            // per second a full scroll cycle takes 10 s.
            float offset = offsetY - offsetShiftY * Time.deltaTime;

            if (offset < 0)
                offset += 1;

            SetTextureOffset(offset);
        }
    }

    public void SetTextureOffset(float offset)
    {
        this.offsetY = offset;
        // Using material rather than sharedMaterial gives this renderer its own copy, so the
        // scroll does not move other borders.
        transform.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, offsetY));
    }
}
