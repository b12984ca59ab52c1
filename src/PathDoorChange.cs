/*
 * Keeps one shared static texture-scroll value that PathPoint reads every frame, plus the static
 * colours used for enabled and disabled gates.
 */
using UnityEngine;

public class PathDoorChange : MonoBehaviour {

    public static float offsetX=0;//当前的偏移量
    public Material over01; //材质纹理

    static bool isEnable = true;
    public static bool IsEnable 
    {
        get { return isEnable; }
        set { isEnable = value; }
    }
    public float offsetShiftY=0.1f;//每秒偏移量

    public static Color enableColor = new Color(0, 1.0f, 0.16f, 1);
    public static Color disableColor = new Color(0.89f, 0.286f, 0, 1);
    
	// Update is called once per frame
	void Update () {
        if (GameConfig.PlayerState != PlayerState.Replay && IsEnable)
        {
            // Paused during Replay. Advances offsetShiftY per second and wraps back by one past 1;
            // at 0.1 a full cycle takes 10 seconds.
            offsetX += offsetShiftY * Time.deltaTime;//每秒偏移量

            if (offsetX > 1)//uv区域正好截取一个纹理
            {
                offsetX--;
            }
        }
	}

    public void SetTextureOffset(float offset)
    {
    }
}
