/*
 * Draws a two-position forward/back gear control with IMGUI and sets
 * PlayerControlConfig.playerInput.TargetGear from touches. setRect places the image and a 20%
 * larger touch rectangle, which OnGUI keeps reserved with EasyTouch while the control is
 * activated. A touch that starts in the half of the rectangle opposite the current gear switches
 * at once. Otherwise, a vertical drag longer than a tenth of dpi switches up to forward or down to
 * back. Each touch changes the gear at most once. OnGUI picks the drawn texture from TargetGear on
 * every pass, so changes made elsewhere show as well.
 */
using UnityEngine;

public class MyCarGear : MonoBehaviour {
	
	/// <summary>
	/// Last gear chosen by this control; On_TouchStart reads it to decide which half of the
	/// rectangle switches.
	/// </summary>
	enum STATE
	{
		FORWARD = 0,
		BACK = 1,
	}

	public bool isDraged = false;//是否在拖动
	public float pointx;
	public float pointy;
	public float gearWidth;
	public float gearHeight;

	public Texture2D forwardGearTextureNormal;
	public Texture2D backGearTextureNormal;
	private Texture2D gearCurrentTexture;
	public int guiDepth;
	public Rect texRect;
	public Rect gearRect;
	private Color texColor;
	
	private STATE curState;
	private Vector2 touchStartPosition;
	private Vector2 curVector;
	/// <summary>
	/// Set at the start of each claimed touch and cleared after a switch, so one touch cannot flip
	/// the gear back and forth.
	/// </summary>
	bool canChange; 
	
	int frame = 0;
    public bool showDebugArea = true;
	public bool isActivated = true;
	public  int gearFingerIndex=-1;

	private bool isEnable = true;

	float texScale = 1;
	float texAlpha = 1;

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
	
	void Awake(){
		// The forward texture's aspect ratio is used for both gear textures.
		texScale = (float)forwardGearTextureNormal.width / (float)forwardGearTextureNormal.height;
		setRect();
		gearCurrentTexture = forwardGearTextureNormal;
	}

	public void setRect(float x,float y,float w,float h){ 
		pointx = x;
		pointy = y;
		gearWidth = w;
		gearHeight = h;
		setRect ();
	}
	
	public void setRect(){ 
		EasyTouch.RemoveReservedArea(gearRect);
		float dpi = MathTools.dpi;
		texRect.height = gearHeight*dpi;
		texRect.width = texRect.height * texScale;
		// Horizontal placement is mirrored by direction: measured from the right edge for RIGHT,
		// from the left edge otherwise.
		if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.RIGHT) {
			texRect.x = Screen.width - pointx * dpi - texRect.width/2;
		} else {
			texRect.x = pointx * dpi - texRect.width/2;
		}
		texRect.y = Screen.height - pointy * dpi - texRect.height/2;


        // Big-screen test: the screen is more than 4 × dpi pixels tall. For example, dpi 200 and
        // height 1000 give 5, so every dpi factor is doubled.
        if (Screen.height / dpi > 4)
        {
            texRect.height = gearHeight * dpi * 2;
            texRect.width = texRect.height * texScale;
            if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.RIGHT)
            {
                texRect.x = Screen.width - pointx * dpi * 2 - texRect.width / 2;
            }
            else
            {
                texRect.x = pointx * dpi * 2 - texRect.width / 2;
            }
            texRect.y = Screen.height - pointy * dpi * 2 - texRect.height / 2;
        }



        gearRect.width = texRect.width*1.2f;
		gearRect.height = texRect.height*1.2f;
		gearRect.x = texRect.x + (texRect.width-gearRect.width) * 0.5f;
		gearRect.y = texRect.y + (texRect.height-gearRect.height) * 0.5f;
	}


	void Start()
	{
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
			EasyTouch.RemoveReservedArea (gearRect);
		}
	}

	void On_TouchStart(Gesture gesture){
		if((gesture.IsInRect(gearRect,true))&& IsEnable && isActivated){  
			gearFingerIndex=gesture.fingerIndex;
			isDraged = true;
			touchStartPosition = gesture.position;
			canChange = true;
			if (curState==STATE.FORWARD) {
				// gesture.position counts y from the bottom, while gearRect uses GUI y from the
				// top, so the center is converted first. For example, with Screen.height 1000, y
				// 800 and height 120, the center is at GUI 860, which is 140 from the bottom; a
				// touch at y 100 is below it and switches to back.
				if (touchStartPosition.y < Screen.height - (gearRect.y + gearRect.height/2)) {
					DragDown();
					canChange = false;
				}
			} else {
				if (touchStartPosition.y > Screen.height - (gearRect.y + gearRect.height/2)) {
					DragUp();
					canChange = false;
				}
			}
		}
	}

	void On_TouchDown(Gesture gesture){
		if(IsEnable && isActivated && gesture.fingerIndex==gearFingerIndex){
			// After a switch, the rest of the touch is ignored.
			if (!canChange) {
				return;
			}
			curVector = gesture.position;
			float deltaY = curVector.y - touchStartPosition.y;
			// The drag threshold is a tenth of dpi. For example, dpi 300 requires more than 30
			// pixels of vertical movement.
			if (Mathf.Abs(deltaY) > 0.1 * MathTools.dpi) {
				if (deltaY > 0) {
					DragUp();
					canChange = false;
				} else if (deltaY < 0) {
					DragDown();
					canChange = false;
				}
			}
		}
	}

	void DragUp(){
		curState = STATE.FORWARD;
		PlayerControlConfig.playerInput.TargetGear = AutoMaticState.Forword;
	}
	
	void DragDown(){
		curState = STATE.BACK;
		PlayerControlConfig.playerInput.TargetGear = AutoMaticState.Back;
	}
	
	void On_TouchUp(Gesture gesture){
		// Only the claiming finger is handled on release; the texture is set from the state this
		// control chose.
		if (gesture.fingerIndex == gearFingerIndex) {
			if (curState == STATE.FORWARD) {
				gearCurrentTexture = forwardGearTextureNormal;
			} else {
				gearCurrentTexture = backGearTextureNormal;
				
			}
			gearFingerIndex = -1;
			isDraged = false;
		}
	}

	void OnGUI(){

        if (IsEnable)
        {
			if ( PlayerControlConfig.playerInput.TargetGear== AutoMaticState.Forword) {
				gearCurrentTexture = forwardGearTextureNormal;
			} else if (PlayerControlConfig.playerInput.TargetGear == AutoMaticState.Back) {
				gearCurrentTexture = backGearTextureNormal;
				
			}

            GUI.depth = guiDepth;

            if (showDebugArea && Application.isEditor)
            {
                // In the editor with the debug area on, the layout is recomputed on every pass, so
                // inspector edits show at once.
                setRect();
                GUI.Box(gearRect, "");
            }

            if (isActivated)
            {
                if (Application.isPlaying)
                {
					// Reactivation restores full opacity, since this control never fades its
					// alpha.
					if (texAlpha == PlayerControlConfig.NotActivatedAlpha) {
						texAlpha = 1;
					}
					EasyTouch.RemoveReservedArea(gearRect);
					EasyTouch.AddReservedArea(gearRect);
				}
			}
			else{
				if (Application.isPlaying) {
					texAlpha = PlayerControlConfig.NotActivatedAlpha;
					EasyTouch.RemoveReservedArea(gearRect);
				}
			}

            if (gearCurrentTexture)
            {
                texColor = GUI.color;
                GUI.color = new Color(texColor.r, texColor.g, texColor.b, texAlpha);
                GUI.DrawTexture(texRect, gearCurrentTexture);
                GUI.color = texColor;
            }
        }
    }

	/// <summary>
	/// Forces forward both locally and in TargetGear.
	/// </summary>
	public void Reset(){
		curState = STATE.FORWARD;
		gearCurrentTexture = forwardGearTextureNormal;
		DragUp ();
	}
}
