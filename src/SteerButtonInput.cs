/*
 * Draws two on-screen steering buttons with IMGUI and turns touches on them into steering values
 * in the shared PlayerInput. SetRect, run from Awake and again whenever the layout or control side
 * changes, builds each button's texture rect, a 20% larger touch rect, and a fixed center point.
 * EasyTouch events then drive a press: touch start claims a finger for a button, each touch-down
 * call shrinks that button and maps the shrink to steering strength, and touch up restores the
 * size and zeros steering. OnGUI keeps the touch rects registered as EasyTouch reserved areas
 * while activated, and draws both textures.
 */
using UnityEngine;
/// <summary>
/// Button handled drag : emulate a steering wheel on touch devices
/// </summary>
public class SteerButtonInput : MonoBehaviour
{
    #region Draggable part
    //GUI
    public int 			guiDepth;
	public float x,y,width,height;
	public bool isLeftDraged;
    public bool isRightDraged;

    public Texture2D LeftButton;
    public Texture2D RightButton;

	// local part
	private Rect TextureLeftRect;
    private Rect DragLeftRect;
    private Rect TextureRightRect;
    private Rect DragRightRect;

    private Color leftColor;
    private Color rightColor;

    private float leftTempHeight;
    private float leftTempWidth;
    private float rightTempHeight;
    private float rightTempWidth;

    private Vector2 LeftCenterPoint;
    private Vector2 RightCenterPoint;

    bool isEnable = true;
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
    public bool showDebugArea = true;
	/// <summary>
	/// Deactivates the steer buttons.
	/// </summary>
	[HideInInspector]
	public bool isActivated = true;
	
	/// <summary>
	/// Finger index that currently owns each button; -1 means no finger owns it.
	/// </summary>
	int buttonLeftIndex = -1;
    int buttonRightIndex = -1;
    public int ButtonLeftIndex
    {
        get
        {
            return buttonLeftIndex;
        }
        set
        {
            buttonLeftIndex = value;
        }
    }
    public int ButtonRightIndex
    {
        get
        {
            return buttonRightIndex;
        }
        set
        {
            buttonRightIndex = value;
        }
    }

    /// <summary>
    /// Horizontal distance, in the same units as x, from x to each button's center: the left button
    /// sits at x - offset and the right at x + offset.
    /// </summary>
    float centerOffset = 0.4f;
    /// <summary>
    /// Width-to-height ratios of the two textures, set in Awake, so buttons keep their aspect ratio
    /// at any height.
    /// </summary>
    float texLeftScale = 1;
    float texRightScale = 1;
    #endregion

    public void SetRect(float x,float y,float w,float h,float offset){
        this.x = x;
        this.y = y;
        this.width = w;
        this.height = h;
        this.centerOffset = offset;
        SetRect ();
    }

    public void SetRect()
    {
        // Drops the reserved areas under the old rects before they are recomputed; OnGUI registers
        // the new ones.
        EasyTouch.RemoveReservedArea(DragLeftRect);
        EasyTouch.RemoveReservedArea(DragRightRect);
        float dpi = MathTools.dpi;
        // Big screens double every dpi-based length, so the same settings give twice the pixels.
        if (MathTools.IsBigScreen ()) {
            TextureLeftRect.height = height * dpi*2;
            TextureLeftRect.width = TextureLeftRect.height * texLeftScale;
            if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT) {
                // Example, left side, normal screen, dpi 100, x 1.5, offset 0.4, height 1, square
                // texture: height and width 100, left x = 1.1 * 100 - 50 = 60, so its center is at
                // 110.
                TextureLeftRect.x = (x - centerOffset) * 2 * dpi - TextureLeftRect.width * 0.5f;
            } else {
                // On the right side positions are mirrored from the right edge: the left button's
                // center lands at Screen.width - (x + offset) units, still left of the right
                // button.
                TextureLeftRect.x = Screen.width - x * 2 * dpi - centerOffset*2*dpi - TextureLeftRect.width * 0.5f;;
            }

            // y is measured from the bottom edge up to the button center, because GUI coordinates
            // grow downward.
            TextureLeftRect.y = Screen.height - y*dpi*2 - TextureLeftRect.height/2;

            TextureRightRect.width = TextureLeftRect.width;
            TextureRightRect.height = TextureLeftRect.height;
            if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT) {
                // Continuing the example: right x = 1.9 * 100 - 50 = 140, center 190, so the
                // centers are 2 * offset units apart.
                TextureRightRect.x = (x + centerOffset) * 2 * dpi - TextureRightRect.width * 0.5f;
            } else {
                TextureRightRect.x = Screen.width -x * 2 * dpi + centerOffset*2*dpi- TextureRightRect.width * 0.5f;
            }
            TextureRightRect.y = Screen.height - y*dpi*2 - TextureRightRect.height/2;
        } else {
            
            TextureLeftRect.height = height * dpi;
            TextureLeftRect.width = TextureLeftRect.height * texLeftScale;
            if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT) {
                TextureLeftRect.x = (x - centerOffset) * dpi - TextureLeftRect.width * 0.5f;
            } else {
                TextureLeftRect.x = Screen.width - x * dpi - centerOffset*dpi - TextureLeftRect.width * 0.5f;;
            }
            TextureLeftRect.y = Screen.height - y*dpi - TextureLeftRect.height/2;

            TextureRightRect.width = TextureLeftRect.width;
            TextureRightRect.height = TextureLeftRect.height;
            if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT) {
                TextureRightRect.x = (x + centerOffset) * dpi - TextureRightRect.width * 0.5f;
            } else {
                TextureRightRect.x = Screen.width -x * dpi + centerOffset*dpi- TextureRightRect.width * 0.5f;
            }
            TextureRightRect.y = Screen.height - y*dpi - TextureRightRect.height/2;
        }

        // The touch rect is 1.2 times the texture with the same center: a 100-pixel button gets a
        // 120-pixel touch rect shifted 10 pixels left and up.
        DragLeftRect.width = TextureLeftRect.width * 1.2f;
        DragLeftRect.height = TextureLeftRect.height * 1.2f;
        DragLeftRect.x = TextureLeftRect.x + (TextureLeftRect.width - DragLeftRect.width) * 0.5f;
        DragLeftRect.y = TextureLeftRect.y + (TextureLeftRect.height - DragLeftRect.height) * 0.5f;

        DragRightRect.width = TextureRightRect.width * 1.2f;
        DragRightRect.height = TextureRightRect.height * 1.2f;
        DragRightRect.x = TextureRightRect.x + (TextureRightRect.width - DragRightRect.width) * 0.5f;
        DragRightRect.y = TextureRightRect.y + (TextureRightRect.height - DragRightRect.height) * 0.5f;

        // Centers are fixed anchors; touch handlers resize the texture rects around them so a
        // pressed button shrinks in place.
        LeftCenterPoint.x = TextureLeftRect.x + TextureLeftRect.width * 0.5f;
        LeftCenterPoint.y = TextureLeftRect.y + TextureLeftRect.height * 0.5f;

        // Both base sizes come from the right rect, which equals the left one, since it copies
        // the left rect's size above.
        leftTempWidth = TextureRightRect.width;
        leftTempHeight = TextureRightRect.height;

        RightCenterPoint.x = TextureRightRect.x + TextureRightRect.width * 0.5f;
        RightCenterPoint.y = TextureRightRect.y + TextureRightRect.height * 0.5f;

        rightTempWidth = TextureRightRect.width;
        rightTempHeight = TextureRightRect.height;

        // A fresh layout starts both buttons unpressed at full size.
        leftScale = 1;
        rightScale = 1;
    }

	void Awake()
    {
        // Both textures must be assigned before Awake, since their pixel sizes are read here.
        texLeftScale = (float)LeftButton.width / LeftButton.height;
        texRightScale = (float)RightButton.width / RightButton.height;
        SetRect ();
    }

    #region Events Manager
    void OnEnable()
    {
        // OnDisable and OnDestroy both unsubscribe; removing a handler that is no longer
        // subscribed has no effect, so running both is harmless.
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;

        // Reserved areas are only touched at play time, matching where OnGUI adds them.
        if (Application.isPlaying)
        {
            EasyTouch.RemoveReservedArea(DragLeftRect);
            EasyTouch.RemoveReservedArea(DragRightRect);
        }
    }
    #endregion

    #region Touch management
    // At the touch beginning
    void On_TouchStart(Gesture gesture)
    {
        // If the finger is on the screen, we affect the axes
        if (gesture.IsInRect(DragLeftRect, true) && isEnable && isActivated )
        {
            // Ownership is by finger index; if a touch starts where both enlarged rects overlap,
            // the same finger claims both buttons.
            ButtonLeftIndex = gesture.fingerIndex;
            isLeftDraged = true;
        }
        if (gesture.IsInRect(DragRightRect, true) && isEnable && isActivated )
        {
            ButtonRightIndex = gesture.fingerIndex;
            isRightDraged = true;
        }
    }

    float leftScale = 1;
    float rightScale = 1;

    // When there is a finger movement
    void On_TouchDown(Gesture gesture)
    {
        // Each call shrinks the held button by a time-scaled step, so steering strength grows with
        // how long the finger stays down.
        if (isEnable && isActivated ) {
            if (gesture.fingerIndex == ButtonLeftIndex) {
                // With the default scales the step is 0.2 * deltaTime * 5 = deltaTime, so scale
                // falls from 1 to 0.8 in 0.2 seconds of holding.
                float step = (PlayerControlConfig.maxScale - PlayerControlConfig.minScale) * Time.deltaTime * 5;;
                if ((leftScale -=step) < PlayerControlConfig.minScale) {
                    leftScale = PlayerControlConfig.minScale;
                }

                // Maps scale to strength 0..1: scale 1 gives 0, 0.9 gives 0.5, 0.8 gives 1. The
                // left button negates it to steer left.
                float value = 1 - (leftScale - PlayerControlConfig.minScale) / (PlayerControlConfig.maxScale -PlayerControlConfig.minScale);
                // Written through the property, so it is ignored while a steering key is held.
                PlayerControlConfig.playerInput.SteerInput = -value;
                TextureLeftRect.height = leftTempHeight * leftScale;
                TextureLeftRect.width = leftTempWidth * leftScale;
                  
                TextureLeftRect.x = LeftCenterPoint.x - TextureLeftRect.width * 0.5f;
                TextureLeftRect.y = LeftCenterPoint.y - TextureLeftRect.height * 0.5f;
            }if (gesture.fingerIndex == ButtonRightIndex) {
                float step = (PlayerControlConfig.maxScale - PlayerControlConfig.minScale) * Time.deltaTime * 5;;
                if ((rightScale -=step) < PlayerControlConfig.minScale) {
                    rightScale = PlayerControlConfig.minScale;
                }
                float value = 1 - (rightScale - PlayerControlConfig.minScale) / (PlayerControlConfig.maxScale -PlayerControlConfig.minScale);
                PlayerControlConfig.playerInput.SteerInput = value;
                TextureRightRect.height = rightTempHeight * rightScale;
                TextureRightRect.width = rightTempWidth * rightScale;

                TextureRightRect.x = RightCenterPoint.x - TextureRightRect.width * 0.5f;
                TextureRightRect.y = RightCenterPoint.y - TextureRightRect.height * 0.5f;
            }
        }
    }

    // At the touch end
    void On_TouchUp(Gesture gesture)
    {
        // On release the button returns to full size around its stored center and steering goes
        // back to 0.
        if(gesture.fingerIndex == ButtonLeftIndex) {
            ButtonLeftIndex = -1;
            PlayerControlConfig.playerInput.SteerInput = 0;
            isLeftDraged = false;
            
            leftScale = PlayerControlConfig.maxScale;
            TextureLeftRect.height = leftTempHeight * leftScale;
            TextureLeftRect.width = leftTempWidth * leftScale;

            TextureLeftRect.x = LeftCenterPoint.x - TextureLeftRect.width * 0.5f;
            TextureLeftRect.y = LeftCenterPoint.y - TextureLeftRect.height * 0.5f;
        }
        if(gesture.fingerIndex == ButtonRightIndex) {
            ButtonRightIndex = -1;
            PlayerControlConfig.playerInput.SteerInput = 0;
            isRightDraged = false;

            rightScale = PlayerControlConfig.maxScale;
            TextureRightRect.height = rightTempHeight * rightScale;
            TextureRightRect.width = rightTempWidth * rightScale;

            TextureRightRect.x = RightCenterPoint.x - TextureRightRect.width * 0.5f;
            TextureRightRect.y = RightCenterPoint.y - TextureRightRect.height * 0.5f;
        }
    }
    #endregion

    // GUI Management

    float leftAlpha = 1f;
    float rightAlpha = 1f;

	void OnGUI()
    {
        if (isEnable) {
            // Lower GUI.depth values draw on top of higher ones.
            GUI.depth = guiDepth;
            // debug area
            if (showDebugArea && Application.isEditor) {
                GUI.Box (DragLeftRect, string.Empty);
                GUI.Box (DragRightRect, string.Empty);
            }
            if (isActivated) {
                // in test - add the exclusion area for the touch screen management
                if (Application.isPlaying) {
                    // Activated buttons draw fully opaque; deactivated ones use NotActivatedAlpha
                    // (0 by default, so invisible) and lose their reserved areas, letting touches
                    // pass to other controls.
                    if (leftAlpha != 1) {
                        leftAlpha = 1;
                    }
                    if (rightAlpha != 1) {
                        rightAlpha = 1;
                    }
                    // Remove-then-add each OnGUI call also keeps the registered areas in step with
                    // rects changed by SetRect.
                    EasyTouch.RemoveReservedArea (DragLeftRect); // we avoid the redondancy
                    EasyTouch.RemoveReservedArea (DragRightRect); // we avoid the redondancy
                    EasyTouch.AddReservedArea (DragLeftRect);
                    EasyTouch.AddReservedArea (DragRightRect);
                }
            } else {
                if (Application.isPlaying) {
                    leftAlpha = PlayerControlConfig.NotActivatedAlpha;
                    rightAlpha = PlayerControlConfig.NotActivatedAlpha;
                    EasyTouch.RemoveReservedArea (DragLeftRect); // we avoid the redondancy
                    EasyTouch.RemoveReservedArea (DragRightRect); // we avoid the redondancy
                }
            }

            if (LeftButton) {
                // The previous GUI.color is saved and restored so this button's alpha does not
                // carry over to later GUI drawing.
                leftColor = GUI.color;
                GUI.color = new Color(leftColor.r,leftColor.g,
                    leftColor.b,leftAlpha);
                GUI.DrawTexture (TextureLeftRect, LeftButton);
                GUI.color = leftColor;
            }
                
            if (RightButton) {
                rightColor = GUI.color;
                GUI.color = new Color(rightColor.r,rightColor.g,
                    rightColor.b,rightAlpha);
                GUI.DrawTexture (TextureRightRect, RightButton);
                GUI.color = rightColor;
            }
        }
    }

}
