/*
 * Draws an on-screen brake button with IMGUI and turns a held touch into a brake value from 0 to 1
 * in PlayerControlConfig.playerInput.BrakeInput. setRect places the image and a 20% larger touch
 * rectangle from positions multiplied by MathTools.dpi, and OnGUI keeps that rectangle reserved
 * with EasyTouch while the button is activated. EasyTouch events let one finger claim the button;
 * while it is held, the image fades in and shrinks toward its bottom edge. After release,
 * LateUpdate fades and grows it back. The image's current scale is the source of the brake value,
 * so input ramps over time instead of jumping.
 */
using UnityEngine;

public class MyCarBrake : MonoBehaviour {
    /// <summary>
    /// Set when a finger claims the button; while true, LateUpdate leaves alpha and scale to
    /// On_TouchDown.
    /// </summary>
    public bool isDraged = false;//是否在拖动
    /// <summary>
    /// pointx is measured from the right screen edge when the direction is RIGHT and from the left
    /// edge otherwise; pointy is measured up from the bottom edge. Both are multiplied by dpi
    /// (doubled on big screens), and pointx is ignored in TILT mode.
    /// </summary>
    public float pointx;
    public float pointy;
    public float brakeWidth;
    public float brakeHeight;

	public Texture2D brakeCurrentTexture;
	public Rect texRect;
	Rect brakeRect;
	public int guiDepth;
	private Color texColor;
	/// <summary>
	/// Bottom edge of texRect, fixed by setRect, so that resizing the image keeps this edge in
	/// place.
	/// </summary>
	float MaxY;
	float fullHeight;
	/// <summary>
	/// Fraction of fullHeight that is drawn; setRect sets it to 1, the touch handlers keep it
	/// between minScale and maxScale, and BrakeInput is derived from it.
	/// </summary>
	float currentScale;
	private bool isEnable = true;

	public bool IsEnable{
		get{
			return isEnable;
		}
		set{
			isEnable = value;
		}
	}

	/// <summary>
	/// 触摸的fingerIndex
	/// </summary>
	public  int brakeFingerIndex = -1;
    public bool showDebugArea = true;
	/// <summary>
	/// When false, touches are ignored, the image is drawn at NotActivatedAlpha and the reserved
	/// area is removed.
	/// </summary>
	public bool isActivated = true;

	public float textureScale = 1;
	float texAlpha = 1;
		
	void Awake(){
		// The aspect ratio must be computed before setRect, which derives the width from it; an
		// unassigned brakeCurrentTexture throws here.
		textureScale = (float)brakeCurrentTexture.width / (float)brakeCurrentTexture.height;
		texAlpha = PlayerControlConfig.minAlpha;
		setRect();
	}

	public void setRect(float x,float y,float w,float h){ 
		pointx = x;
		pointy = y;
		brakeWidth = w;
		brakeHeight = h;
		setRect ();
	}
	
	public void setRect(){
		// Drops the old reservation before brakeRect is recomputed, so the previous area does not
		// stay reserved.
		EasyTouch.RemoveReservedArea(brakeRect);
		float dpi = MathTools.dpi;
		texRect.height = brakeHeight*dpi;
		texRect.width = textureScale * texRect.height;
		// In TILT mode the button sits 0.5 × dpi from the edge opposite to the non-tilt layout:
		// from the left edge for RIGHT, from the right edge otherwise.
		if (PlayerControlConfig.playerControlMode != PlayerControlMode.TILT) {
			if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.RIGHT) {
				texRect.x = Screen.width - pointx * dpi - texRect.width/2;
			} else {
				texRect.x = pointx * dpi - texRect.width/2;
			}
		} else {
			if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.RIGHT) {
				texRect.x = 0.5f * dpi - texRect.width * 0.5f;
			} else {
				texRect.x = Screen.width - 0.5f * dpi - texRect.width * 0.5f ;
			}
		}
		// GUI y runs top-down, so subtracting from Screen.height measures pointy up from the
		// bottom; the image is centered on the point.
		texRect.y = Screen.height - pointy * dpi - texRect.height/2;


        // On big screens the layout is recomputed with every dpi factor doubled and overwrites the
        // values above. For example, brakeHeight 0.5 and dpi 200 give a height of 100 normally and
        // 200 here.
        if (MathTools.IsBigScreen())
        {
            texRect.height = brakeHeight * dpi * 2;
            texRect.width = textureScale * texRect.height;
            if (PlayerControlConfig.playerControlMode != PlayerControlMode.TILT)
            {
                if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.RIGHT)
                {
                    texRect.x = Screen.width - pointx * dpi * 2 - texRect.width / 2;
                }
                else
                {
                    texRect.x = pointx * dpi * 2 - texRect.width / 2;
                }
            }
            else
            {
                if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.RIGHT)
                {
                    texRect.x = 0.5f * dpi * 2 - texRect.width * 0.5f;
                }
                else
                {
                    texRect.x = Screen.width - 0.5f * dpi * 2 - texRect.width * 0.5f;
                }
            }
            texRect.y = Screen.height - pointy * dpi * 2- texRect.height / 2;
        }

        // Touch area is 1.2 × the image and centered on it. For example, a 100×100 image at
        // (50,50) gives a 120×120 area at (40,40).
        brakeRect.width = texRect.width * 1.2f;
        brakeRect.height = texRect.height * 1.2f;
        brakeRect.x = texRect.x + (texRect.width-brakeRect.width) * 0.5f;
        brakeRect.y = texRect.y + (texRect.height-brakeRect.height) * 0.5f;
    	
		// Resets the press animation to full size, anchored at the new bottom edge.
		MaxY = texRect.y + texRect.height;
		fullHeight = texRect.height;
		currentScale = 1;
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
			EasyTouch.RemoveReservedArea (brakeRect);
		}
	}

	void On_TouchStart(Gesture gesture)
	{
		// A later finger that starts inside takes over brakeFingerIndex.
		if(gesture.IsInRect(brakeRect,true) && IsEnable && isActivated){  
			brakeFingerIndex = gesture.fingerIndex;
			isDraged = true;
		}
	}
	
	void On_TouchDown(Gesture gesture){
		if(IsEnable && isActivated && gesture.fingerIndex == brakeFingerIndex){
			// Alpha covers the whole min-to-max range in 0.2 seconds of holding.
			float timeInterval = (PlayerControlConfig.maxAlpha - PlayerControlConfig.minAlpha) * Time.deltaTime*5;
			
			texAlpha += timeInterval;
			if (texAlpha > PlayerControlConfig.maxAlpha) {
				texAlpha = PlayerControlConfig.maxAlpha;
			}
			
			// Scale drops by (1 - minScale) over 0.2 seconds of holding, stopping at minScale.
			float timeInterval2 = (1 - PlayerControlConfig.minScale) * Time.deltaTime * 5;
			currentScale -= timeInterval2;
			if (currentScale <= PlayerControlConfig.minScale) {
				currentScale = PlayerControlConfig.minScale;
			} 
			// Maps scale to input: maxScale gives 0 and minScale gives 1. With minScale 0.5,
			// maxScale 1 and currentScale 0.75, the input is 1 - 0.25/0.5 = 0.5.
			float continuousScale = 1-((currentScale -  PlayerControlConfig.minScale)/(PlayerControlConfig.maxScale - PlayerControlConfig.minScale));
			PlayerControlConfig.playerInput.BrakeInput = continuousScale;
			
			// Shrinks upward from the fixed bottom edge MaxY.
			texRect.height = fullHeight * currentScale;
			texRect.y = MaxY - texRect.height;
		}
	}
	void On_TouchUp(Gesture gesture){
		// Runs even while disabled or deactivated, so lifting the claimed finger always zeroes
		// BrakeInput.
		if(gesture.fingerIndex == brakeFingerIndex)
		{
			brakeFingerIndex = -1;
			PlayerControlConfig.playerInput.BrakeInput=0;
			isDraged = false;
		}
	}
	
	
	void LateUpdate(){
        if (!IsEnable)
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

            // Growth mirrors the shrink rate in On_TouchDown, and BrakeInput is rewritten every
            // frame while the button is not held, reaching 0 at maxScale.
            float timeInterval2 = (1 - PlayerControlConfig.minScale) * Time.deltaTime * 5;
            currentScale += timeInterval2;
            if (currentScale >= PlayerControlConfig.maxScale)
            {
                currentScale = PlayerControlConfig.maxScale;
            }
            float continuousScale = 1 - ((currentScale - PlayerControlConfig.minScale) / (PlayerControlConfig.maxScale - PlayerControlConfig.minScale));
            PlayerControlConfig.playerInput.BrakeInput = continuousScale;

            texRect.height = fullHeight * currentScale;
            texRect.y = MaxY - texRect.height;
        }
	}
	
	void OnGUI(){
        if (IsEnable)
        {

            GUI.depth = guiDepth;

            if (showDebugArea && Application.isEditor)
            {
                GUI.Box(brakeRect, "");
            }

            if (isActivated)
            {
                if (Application.isPlaying)
                {
                    // After reactivation, restores the resting alpha in place of the deactivated
                    // one.
                    if (texAlpha == PlayerControlConfig.NotActivatedAlpha)
                    {
                        texAlpha = PlayerControlConfig.minAlpha;
                    }
					// Re-registers brakeRect on every GUI pass while activated, so a rect changed
					// by setRect becomes the reserved one.
					EasyTouch.RemoveReservedArea(brakeRect);
					EasyTouch.AddReservedArea(brakeRect);
				}
			}
			else{
				if (Application.isPlaying) {
					texAlpha = PlayerControlConfig.NotActivatedAlpha;
					EasyTouch.RemoveReservedArea(brakeRect);
				}
			}

            if (brakeCurrentTexture)
            {
                // GUI.color is saved and restored so that only this texture gets the fade alpha.
                texColor = GUI.color;
                GUI.color = new Color(texColor.r, texColor.g, texColor.b, texAlpha);
                GUI.DrawTexture(texRect, brakeCurrentTexture);
                GUI.color = texColor;
            }
        }
    }

	/// <summary>
	/// Recomputes the layout, which also restores full scale.
	/// </summary>
	public void Reset(){
		setRect ();
	}
}
