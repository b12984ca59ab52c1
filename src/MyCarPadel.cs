/*
 * Draws a throttle lever, a background track with a handle, using IMGUI and turns a touch on it
 * into PlayerControlConfig.playerInput.ThrottleInput. setRect lays out the track from pointx,
 * pointy, height and MathTools.dpi. It also lays out a taller, narrower touch rectangle centered
 * on the track and the handle's travel from startY to maxHeight. While the claimed finger is held,
 * On_TouchDown makes the handle follow it along that travel and maps its position to a 0–1
 * throttle plus a starting offset. After release, LateUpdate slides the handle back to startY over
 * half a second. Awake only reads texture aspect ratios, so setRect or Reset has to run before the
 * lever has a layout.
 */
using UnityEngine;

public class MyCarPadel : MonoBehaviour {	

    public bool resetFingerExit;
	public int guiDepth;
	public float pointx;
	public float pointy;
	public float width;
	public float height;
	Color texColor;
	
	/// <summary>
	/// 当前贴图
	/// </summary>
	public Texture2D padelCurTexture;
	/// <summary>
	/// 背景贴图
	/// </summary>
	public Texture2D bgTexture;
	
	/// <summary>
	/// Handle that moves along the track; padelBGRect is the track image and padelRect the touch
	/// and reserved area.
	/// </summary>
	public Rect padelDragRect;
	private Rect padelBGRect;
	public Rect padelRect;
	
	float textureScale = 1;
	float textureBgScale = 1;

	public  bool isDraged=false;//是否在拖动
	/// <summary>
	/// GUI y of the handle's top edge at rest; maxHeight is the same value at full travel.
	/// </summary>
	private  float startY;
	private  float maxHeight;
	private  float touchThrottleOffset;

	private bool isEnable = true;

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

	public float minHeight { get; set; }
    
    /// <summary>
    /// Pixels the handle slides back per frame, recomputed in LateUpdate from the frame time.
    /// </summary>
    private float moveSpeed;
    public bool showDebugArea = true;
	public bool isActivated = true;
	public bool autoMatic = true;

    /// <summary>
    /// 减速幅度
    /// </summary>
    public float m_BrakeValue = 0.4f;

	/// <summary>
	/// 触摸的fingerIndex
	/// </summary>
	public int padelFingerIndex=-1;
	/// <summary>
	/// 加减速缓动幅度
	/// </summary>
	private float throttleOffset = 0.2f;
	/// <summary>
	/// 加减速到最大的时间
	/// </summary>
	private float alltime = 0.5f;

	float texAlpha = 1;

	void Awake(){
		// Both aspect ratios come from the textures; an unassigned texture throws here.
		textureScale = (float)padelCurTexture.width / (float)padelCurTexture.height;
		textureBgScale = (float)bgTexture.width / (float)bgTexture.height;
		Debug.Log("textureBgScale = " + textureBgScale);
		texAlpha = PlayerControlConfig.minAlpha;
	}

	public void setRect(float x,float y,float w,float h){ 
		pointx = x;
		pointy = y;
		width = w;
		height = h;
		setRect ();
	}
	
	public void setRect () {
		// Drops the old reservation before padelRect is recomputed.
		EasyTouch.RemoveReservedArea(padelRect);
		float dpi = MathTools.dpi;

        // The track is centered on the point, with all dpi factors doubled on big screens.
        if (MathTools.IsBigScreen())
        {
            padelBGRect.height = height * dpi * 2;
            padelBGRect.width = textureBgScale * padelBGRect.height;
            if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.RIGHT)
            {
                padelBGRect.x = Screen.width - pointx * dpi * 2 - padelBGRect.width * 0.5f;
            }
            else
            {
                padelBGRect.x = pointx * dpi * 2 - padelBGRect.width * 0.5f;
            }
            padelBGRect.y = Screen.height - pointy * dpi * 2 - padelBGRect.height * 0.5f;
        }
        else
        {
            padelBGRect.height = height * dpi;
            padelBGRect.width = textureBgScale * padelBGRect.height;
            if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.RIGHT)
            {
                padelBGRect.x = Screen.width - pointx * dpi - padelBGRect.width * 0.5f;
            }
            else
            {
                padelBGRect.x = pointx * dpi - padelBGRect.width * 0.5f;
            }
            padelBGRect.y = Screen.height - pointy * dpi - padelBGRect.height * 0.5f;
        }

        // Touch area is 1.6 × the track height and 0.4 × its own height wide, centered on the
        // track. For example, a 100-pixel track gives a 160×64 area.
        padelRect.height = padelBGRect.height * 1.6f;
        padelRect.width = padelRect.height * 0.4f;

        padelRect.x = padelBGRect.x + (padelBGRect.width - padelRect.width) * 0.5f;
        padelRect.y = padelBGRect.y + (padelBGRect.height - padelRect.height) * 0.5f;
			
		padelDragRect.width = padelRect.width;
		// Handle height follows the handle texture's aspect ratio.
		padelDragRect.height = padelDragRect.width / textureScale;					
		padelDragRect.x = padelBGRect.x + padelBGRect.width * 0.5f - padelDragRect.width * 0.5f;
        padelDragRect.y = padelBGRect.y - padelDragRect.height * 0.5f;
        // The handle's center travels from the track's top edge to its bottom edge. For example, a
        // track at y 200 with height 100 and a 40-pixel handle give startY 180 and maxHeight 280.
        minHeight = padelBGRect.y - padelDragRect.height * 0.5f;
        maxHeight = padelBGRect.y + padelBGRect.height - padelDragRect.height * 0.5f;
        startY = minHeight;
        // Places the handle at rest.
        padelDragRect.y = startY;
	}
	
	void OnEnable(){
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown+= On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	
	void OnDisable(){
		UnsubscribeEvent();
	}
	
	void OnDestroy(){
		UnsubscribeEvent();
	}
	void UnsubscribeEvent(){
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown-= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		if (Application.isPlaying) {
			EasyTouch.RemoveReservedArea (padelRect);
		}
	}

	void On_TouchStart(Gesture gesture){
		// A later finger that starts inside takes over padelFingerIndex.
		if((gesture.IsInRect(padelRect,true)) && isEnable && isActivated){  
			padelFingerIndex=gesture.fingerIndex;
			isDraged = true;
			// touchThrottleOffset adds a fixed offset of 0.2 to the throttle for the whole
			// touch, so a fresh touch gives at least 0.2.
			touchThrottleOffset = throttleOffset;
            //当手指点下油门杆，开始拖拽即视为游戏开始，相关动作开始
            GameUIManager.callback_StartGame();
		}
	}
	
	void On_TouchDown(Gesture gesture){
		if(isEnable && isActivated && gesture.fingerIndex==padelFingerIndex){
            // Alpha covers the whole min-to-max range in 0.2 seconds of holding.
            float timeInterval = (PlayerControlConfig.maxAlpha - PlayerControlConfig.minAlpha) * Time.deltaTime*5;
            
            texAlpha += timeInterval;
            if (texAlpha > PlayerControlConfig.maxAlpha) {
				texAlpha = PlayerControlConfig.maxAlpha;
			}
			
			// Converts the bottom-up touch y to GUI top-down y, so it can be compared with the
			// handle's rectangle.
			float tempY = Screen.height - gesture.position.y;
            //当手指放到油门杆下方时，将杆固定在底部
            if (tempY <= startY + padelDragRect.height * 0.5f)
            {
                padelDragRect.y = startY;
            }//当手指放到无限远方，将杆固定在顶部
            else if (tempY >= maxHeight + padelDragRect.height * 0.5f)
            {
                padelDragRect.y = maxHeight;
            }//当手指处于中间，将杆跟随手指移动
            else
            {
                padelDragRect.y = tempY - padelDragRect.height * 0.5f;
            }
			float continuousScale = 0;

			// Handle position as a fraction of its travel. With startY 180 and maxHeight 280, y
			// 230 gives 0.5 + 0.2 = 0.7, and y 280 gives 1.2, which is clamped to 1.
			continuousScale = (padelDragRect.y - startY) / ( maxHeight - startY);
            
			if ((continuousScale = continuousScale + touchThrottleOffset)>1)
			{
				continuousScale = 1;
			}

			PlayerControlConfig.playerInput.ThrottleInput = continuousScale;
		}
	}
	/// <summary>
	/// Releasing zeroes the throttle, but the handle keeps its position; LateUpdate then slides it
	/// back, the throttle following it.
	/// </summary>
	void On_TouchUp(Gesture gesture){
		if(gesture.fingerIndex == padelFingerIndex)
		{
			// Runs even while disabled or deactivated, so releasing the claimed finger always
			// clears the throttle and the offset.
			padelFingerIndex = -1;
			isDraged = false;
			touchThrottleOffset = 0;
			PlayerControlConfig.playerInput.ThrottleInput=0;
		}
	}
	
	void LateUpdate(){
        if (!isEnable)
            return;

        if (!isDraged)
        {
            if (texAlpha > PlayerControlConfig.minAlpha)
            {
                float timeInterval = (PlayerControlConfig.maxAlpha - PlayerControlConfig.minAlpha) * Time.deltaTime * 5;

                texAlpha -= timeInterval;
                if (texAlpha < PlayerControlConfig.minAlpha)
                {
                    texAlpha = PlayerControlConfig.minAlpha;
                }
            }


            //油门杆在最低位置，该状态下是不需要判断处理的
            if (padelDragRect.y == startY)
            {
                // The exact comparison holds because the slide below snaps to startY; returning
                // here skips the slide.
                PlayerControlConfig.playerInput.ThrottleInput = 0;
                return;
            }

            float dragRectY = 0;
            dragRectY = padelDragRect.y;
            // The whole travel is covered in alltime seconds. For example, 100 pixels with a 0.02
            // s frame move 4 pixels per frame and return in 25 frames.
            moveSpeed = Mathf.Abs(maxHeight - startY) * Time.deltaTime / alltime;
            if (dragRectY > startY)
            {
                // Snaps to startY instead of overshooting, which lets the equality check above end
                // the slide.
                if (dragRectY - moveSpeed <= startY)
                {
                    padelDragRect.y = startY;
                }
                else
                {
                    padelDragRect.y -= moveSpeed;
                }
            }

            float continuousScale = 0;

            continuousScale = (padelDragRect.y - startY) / (maxHeight - startY);
            // While the handle slides back, the throttle follows it, at most 0.8, until the handle
            // reaches startY, where the check above sets it to 0.
            if (continuousScale > 0.8f)
            {
                continuousScale = 0.8f;
            }

            PlayerControlConfig.playerInput.ThrottleInput = continuousScale;
        }
	}
	
	void OnGUI(){

        if (isEnable)
        {
            GUI.depth = guiDepth;
            if (showDebugArea && Application.isEditor)
            {
                GUI.Box(padelRect, "");
            }

            if (isActivated)
            {
                if (Application.isPlaying)
                {
                    // After deactivation or fading, raises alpha back to at least minAlpha.
                    if (texAlpha < PlayerControlConfig.minAlpha)
                    {
                        texAlpha = PlayerControlConfig.minAlpha;
                    }

					EasyTouch.RemoveReservedArea(padelRect);
					EasyTouch.AddReservedArea(padelRect);
				}
                
			}
			else{
				if (Application.isPlaying) {
					texAlpha = PlayerControlConfig.NotActivatedAlpha;
					EasyTouch.RemoveReservedArea(padelRect);
				}
			}

            // The track and the handle share one alpha; GUI.color is restored afterwards so other
            // GUI is not tinted.
            texColor = GUI.color;
            GUI.color = new Color(texColor.r, texColor.g, texColor.b, texAlpha);

            if (bgTexture)
            {
                GUI.DrawTexture(padelBGRect, bgTexture);
            }
            if (padelCurTexture)
            {
                GUI.DrawTexture(padelDragRect, padelCurTexture);
            }

            GUI.color = texColor;
        }
    }

	/// <summary>
	/// Recomputes the layout and puts the handle back at rest; the next LateUpdate without a held
	/// finger then sets the throttle to 0.
	/// </summary>
	public void Reset(){//重置进度条
		setRect ();
	}
}
