/*
 * Draws a throttle pedal with IMGUI that shrinks toward its bottom edge while a finger holds it,
 * and turns that shrink into PlayerControlConfig.playerInput.ThrottleInput. setRect lays the pedal
 * out from dpi and resets its scale. On_TouchStart claims a finger and calls
 * GameUIManager.callback_StartGame, On_TouchDown squashes the pedal and raises the throttle, and
 * On_TouchUp releases the finger. While the pedal is released, LateUpdate grows it back and keeps
 * rewriting the throttle from its scale.
 */
using UnityEngine;
/// <summary>
/// 操作方向盘
/// </summary>
public class MyPadelDrag : MonoBehaviour
{

    private bool isEnable = true;
    public bool IsEnable { get { return isEnable; } set { isEnable = value; } }
    public void setEnable(bool b)
    {
        IsEnable = b;
    }

	public bool showDebugArea = true;//显示操作区域
	public bool isActivated  = true;//按钮是否被点击

	public int padelFingerIndex = -1;//加速减速按钮的执行坐标
	public bool resetFingerExit = false;//是否退出画布重新计算坐标
	public int guiDepth = 0;//GUI绘制顺序


	public float pointx;//UI坐标x
	public float pointy;//UI坐标y
	public float width;//物件宽度
	public float height;//物件高度

	private float textureScale = 1;//纹理素材比例
	public Texture2D padelTexture;//需要操作的物件
	
	public Rect texRect;//画布范围
	public Rect padelDragRect;//操作区域

	private float texAlpha = 1f;//元素初始化不透明度
	private float alltime = 0.5f;//总过度时间 

	public bool isDraged = false;//防止不停放大判断
	private Color texColor;//需要暂时保存的颜色
	private float MaxY;//最大值组件的y值
	private float fullHeight;//组件高度
	private float currentScale;//组件当前缩放大小
	private float moveSpeed;//滑动速度

	void Awake()
	{
		textureScale = (float)padelTexture.width/(float)padelTexture.height;//纹理原始比例
		texAlpha = PlayerControlConfig.minAlpha;
		setRect();
	}
	/// <summary>
	/// 重新设置属性
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <param name="w"></param>
	/// <param name="h"></param>
	public void setRect(float x,float y,float w,float h)
	{
		pointx = x;
		pointy = y;
		width = w;
		height = h;
		setRect();
	}
	
	public void setRect()
	{
		float pDpi = MathTools.dpi;
		texRect.height = height * pDpi;//根据dpi换算出实际的显示
		texRect.width = texRect.height * textureScale;//根据纹理计算出真正的宽度
		
		if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT)
		{
			// The mapping is the reverse of the wheel's: with LEFT, pointx is measured from the
			// right edge, so the pedal sits opposite the wheel.
			texRect.x = Screen.width - pointx * pDpi - texRect.width / 2;
		}
		else
		{
			texRect.x = pointx * pDpi - texRect.width / 2;
		}
		texRect.y = Screen.height  - pointy * pDpi - texRect.height/2;
		
		
		if (MathTools.IsBigScreen())
		{
			texRect.height = height * pDpi * 2;
			texRect.width = textureScale * texRect.height;
			if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT)
			{
				texRect.x = Screen.width - pointx * pDpi * 2 - texRect.width * 0.5f;
			}
			else
			{
				texRect.x = pointx * pDpi * 2 - texRect.width / 2;
			}
			
			texRect.y = Screen.height - pointy * pDpi * 2 - texRect.height * 0.5f;
		}

		// The reserved touch area is 1.2 times the pedal and centred on it, but On_TouchStart
		// tests texRect itself.
		padelDragRect.width = texRect.width * 1.2f;
		padelDragRect.height = texRect.height * 1.2f;
		padelDragRect.x = texRect.x + (texRect.width - padelDragRect.width) * 0.5f;
		padelDragRect.y = texRect.y + (texRect.height - padelDragRect.height) * 0.5f;

		// MaxY is the bottom edge; keeping it fixed lets the pedal squash downward by moving
		// texRect.y.
		MaxY = texRect.y + texRect.height;//比例缩放最大值

		fullHeight = texRect.height; //缓存当前状态的高度

		// Scale restarts at 1 and texRect at full height, so a call during a press snaps the pedal
		// back.
		currentScale = 1;//当前缩放大小	
	}		

	void OnEnable()
	{
		EasyTouch.On_TouchStart +=  On_TouchStart;
		EasyTouch.On_TouchDown +=  On_TouchDown;
		EasyTouch.On_TouchUp +=  On_TouchUp;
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
        if (Application.isPlaying)
        {
            EasyTouch.RemoveReservedArea(padelDragRect);
        }

    }

	void On_TouchStart(Gesture gesture)
	{
		// The hit test uses the current texRect, which is shorter while the pedal is partly
		// pressed.
		if (gesture.IsInRect(texRect, true))
		{
			if(IsEnable && isActivated)
			{
				padelFingerIndex = gesture.fingerIndex ;
				
				isDraged = true;
				// Called on every new press that lands on the pedal.
				GameUIManager.callback_StartGame();
			}
		}
	}


	void On_TouchDown(Gesture gesture)
	{

		if(IsEnable && isActivated)
		{ 
			if(gesture.fingerIndex == padelFingerIndex)
			{
				// Fades in by five alpha ranges per second, the same rate the wheel uses.
				float adt = (PlayerControlConfig.maxAlpha - PlayerControlConfig.minAlpha) * Time.deltaTime*5;
				texAlpha += adt;//将元素设置为不透明
				if(texAlpha > PlayerControlConfig.maxAlpha)
				{
					texAlpha = PlayerControlConfig.maxAlpha;
				}

				// Scale shrinks by (1 - minScale) * 5 per second and stops at minScale.
				float sdt = (1 - PlayerControlConfig.minScale) * Time.deltaTime * 5;//缩放比例
				currentScale -= sdt;//将宽度等比例减小
				if(currentScale <= PlayerControlConfig.minScale)
				{
					currentScale = PlayerControlConfig.minScale;
				}

				float throttle = 0;

				// Throttle maps the scale linearly, with maxScale giving 0 and minScale giving 1.
				// Example: minScale 0.8, maxScale 1 and scale 0.9 give 1 - 0.1/0.2 = 0.5.
				throttle = 1 - (currentScale - PlayerControlConfig.minScale)/(PlayerControlConfig.maxScale-PlayerControlConfig.minScale);
                PlayerControlConfig.playerInput.ThrottleInput = throttle;
                PlayerControlConfig.playerInput.BrakeInput = 0;//踏板和加速减速颠倒

				// Height follows the scale while the bottom stays at MaxY.
				texRect.height = fullHeight * currentScale;
				texRect.y = MaxY - texRect.height;
			}
		}
	}

	void On_TouchUp(Gesture gesture)
	{
		if(gesture.fingerIndex == padelFingerIndex)
		{
			padelFingerIndex = -1;//某些情况下需要重置
			isDraged = false;
            // Inputs drop to 0 here, but on later frames LateUpdate recomputes ThrottleInput from
            // the scale as it recovers.
            PlayerControlConfig.playerInput.ThrottleInput = 0;
            PlayerControlConfig.playerInput.BrakeInput = 0;
		}
	}

	void LateUpdate()
	{
		if (!IsEnable)
		{
			return;
		}

		if(!isDraged)//已经不在画布中
		{
			if(texAlpha > PlayerControlConfig.minAlpha)
			{
				float adt = (PlayerControlConfig.maxAlpha - PlayerControlConfig.minAlpha) * Time.deltaTime*5;
				texAlpha -= adt;//将元素设置为完全透明
				if(texAlpha < PlayerControlConfig.minAlpha)
				{
					texAlpha = PlayerControlConfig.minAlpha;
				}
			}
			
			// Recovers at the same rate it shrank, up to maxScale.
			float sdt = (1 - PlayerControlConfig.minScale) * Time.deltaTime * 5;
			currentScale += sdt;
			if(currentScale >= PlayerControlConfig.maxScale)
			{
				currentScale = PlayerControlConfig.maxScale;
			}
			
			float throttle = 0;
			throttle = 1 - (currentScale - PlayerControlConfig.minScale)/(PlayerControlConfig.maxScale-PlayerControlConfig.minScale);
            PlayerControlConfig.playerInput.ThrottleInput = throttle;
			texRect.height = fullHeight * currentScale;
			texRect.y = MaxY - texRect.height;
		}

	}

	void OnGUI()
	{
		if (IsEnable)
		{
			GUI.depth = guiDepth;

			//标识操作区域
			if(showDebugArea && Application.isEditor) {
				GUI.Box(padelDragRect,string.Empty);
			}

			if(isActivated)
			{
				if(Application.isPlaying)
				{
					if(texAlpha < PlayerControlConfig.minAlpha)
					{
						texAlpha = PlayerControlConfig.minAlpha;
					}
					// Removing before adding keeps the reservation matched to the current
					// padelDragRect every frame.
					EasyTouch.RemoveReservedArea(padelDragRect);
					EasyTouch.AddReservedArea(padelDragRect);
				}	
			}
			else
			{
				if(Application.isPlaying)
				{
					// An inactive pedal is dimmed to NotActivatedAlpha and gives up its reserved
					// area.
					texAlpha = PlayerControlConfig.NotActivatedAlpha;
					EasyTouch.RemoveReservedArea(padelDragRect);
				}
			}

			if(padelTexture)
			{
				// GUI.color is saved and restored so the alpha change applies to this texture
				// alone.
				texColor = GUI.color;
				GUI.color = new Color(texColor.r, texColor.g, texColor.b, texAlpha);
				GUI.DrawTexture(texRect,padelTexture);//重绘油门/刹车材质
				GUI.color = texColor;
			}
		}

	}

	/// <summary>
	/// 重置元素为初始状态
	/// </summary>
	public void Reset()
	{
		// Restores full size and a scale of 1; the input values are not touched.
		setRect();//重置方位盘属性
	}
}
