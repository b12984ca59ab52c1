/*
 * Draws an on-screen steering wheel with IMGUI and turns finger drags around its centre into
 * PlayerControlConfig.playerInput.SteerInput. setRect sizes the wheel from the texture and
 * MathTools.dpi. OnGUI draws the wheel rotated by wheelAngle and also computes wheelPivotPoint,
 * which the touch handlers measure against, so drags are not measured correctly before the first
 * OnGUI call. On_TouchStart claims a finger, On_TouchDown adds the signed angle swept since the
 * previous touch position, and On_TouchUp releases the finger. While no finger holds the wheel,
 * LateUpdate fades it and spins wheelAngle back to zero.
 */
using UnityEngine;

public class MyCarWheel : MonoBehaviour
{
	private bool isEnable = true;

	/// <summary>
	/// Disabling turns the model back and zeroes the angle and steer input at once, because
	/// LateUpdate stops running and would otherwise leave the last steer value applied.
	/// </summary>
	public bool IsEnable { get { return isEnable; } set { isEnable = value; if (!value) { if (SteerWheel) SteerWheel.Rotate(0, 0, -wheelAngle); wheelAngle = 0; PlayerControlConfig.playerInput.SteerInput = 0; } } }
	public bool showDebugArea = true;
	public bool isActivated = true;
	public bool autoMaticRotary = true;

	/// <summary>
	/// -1 means no finger holds the wheel; On_TouchDown and On_TouchUp act only on the finger
	/// stored here.
	/// </summary>
	public int wheelIndex = -1;				//Our wheel finger index
	/// <summary>
	/// When true, a held finger steers only while it stays within DragRect.width/2 of the centre;
	/// when false it keeps steering wherever it moves.
	/// </summary>
	public bool resetFingerExit = false;
	public int guiDepth = 0;

	/// <summary>
	/// The centre offsets are measured from the side edge chosen by playerControlDirection and from
	/// the bottom edge. They and wheelRadius are multiplied by MathTools.dpi to get pixels.
	/// </summary>
	public float pointx = 1;
	public float pointy = 1;
	public float wheelRadius = 1f;
	
	private Rect wheelRect;
	private Rect DragRect;

	private float texScale = 1;
	public Texture2D currentTexture;

	private Vector2 wheelPivotPoint;
	/// <summary>
	/// Accumulated rotation in degrees, clamped to ±wheelRotate; the default of 540 allows one and
	/// a half turns each way.
	/// </summary>
	private float wheelAngle;
	public float wheelRotate = 540f;
	private float alpha = 0.6f;

	public bool isDraged = false;          // Our wheel car selection flag
	private float eachFrameRegenerationRate = 10f;
	private Vector2 prevPosition;
	private Color color;

	private float angle;
	private bool isCounterClockwise;
	private Vector2 pointOA;
    private Vector2 pointOB;
    private float sqrtOA;
    private float sqrtOB;
    private float cosAngle;
    private float lengthProduct; 

	public Transform SteerWheel;	

	void Awake()
	{
		// Width-to-height ratio of the texture, so the drawn rect keeps its proportions;
		// currentTexture has to be assigned before this runs.
		texScale = (float)currentTexture.width / (float)currentTexture.height;
		setRect();
	}


	public void setRect(float x,float y,float r)
	{
		pointx = x;
		pointy = y;
		wheelRadius = r;
		// Also drops the opacity back to the resting minimum.
		alpha = PlayerControlConfig.minAlpha;

		setRect();
	}

	/// <summary>
	/// 设置方位盘的初始化属性
	/// </summary>
	public void setRect()
	{
		// The old DragRect is taken out of EasyTouch's reserved areas before it changes; OnGUI
		// registers the new one.
		EasyTouch.RemoveReservedArea(DragRect);
		float pDpi = MathTools.dpi;
		// Example: wheelRadius 1, dpi 160 and a square texture give a 320 by 320 rect; with LEFT
		// and pointx 1, x is 160 - 160 = 0, so the centre sits 160 px from the left edge.
		wheelRect.height = wheelRadius * pDpi * 2;//根据dpi换算出实际的显示
		wheelRect.width = texScale * wheelRect.height;

		if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT)
		{
			wheelRect.x = pointx * pDpi - wheelRect.width/2;
		}
		else
		{
			wheelRect.x = Screen.width - pointx * pDpi - wheelRect.width/2;
		}

		// GUI rects use a top-left origin, so subtracting from Screen.height makes pointy a
		// distance up from the bottom edge.
		wheelRect.y =Screen.height - pointy * pDpi - wheelRect.height/2;

		// On big screens both the size and the offsets are doubled.
		if (MathTools.IsBigScreen())
		{
			wheelRect.height = wheelRadius * pDpi * 4;
			wheelRect.width = texScale * wheelRect.height;
			if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT)
			{
				wheelRect.x = pointx * pDpi * 2 - wheelRect.width / 2;
			}
			else
			{
				wheelRect.x = Screen.width - pointx * pDpi * 2 - wheelRect.width / 2;
			}
			
			wheelRect.y = Screen.height - pointy * pDpi * 2 - wheelRect.height / 2;
		}

		// The touch area is 1.5 times the drawn rect and centred on it; for the 320 px wheel
		// above, it is 480 px wide and starts 80 px further left.
		DragRect.width = wheelRect.width*1.5f;
		DragRect.height = wheelRect.height*1.5f;
		DragRect.x = wheelRect.x + (wheelRect.width-DragRect.width)/2;
		DragRect.y = wheelRect.y + (wheelRect.height-DragRect.height)/2;
	}
		
	void OnEnable()
	{
		// Handlers are added on each enable and removed in OnDisable and OnDestroy, so a disabled
		// wheel receives no touches.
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
		EasyTouch.On_TouchStart -=  On_TouchStart;
		EasyTouch.On_TouchDown -=  On_TouchDown;
		EasyTouch.On_TouchUp -=  On_TouchUp;

		// Matches OnGUI, which registers the area only in play mode.
		if (Application.isPlaying)
		{
			EasyTouch.RemoveReservedArea(DragRect);
		}
	} 

    void On_TouchStart(Gesture gesture)
	{
	  
	      // First a rectangle test against DragRect, then a circle test: the touch must lie within
	      // floor(DragRect.width/2) of the wheel centre, whose GUI y is flipped with Screen.height
	      // to match the gesture position.
	      if (gesture.IsInRect(DragRect, true))
	      {
			if(IsEnable && isActivated)
			{
				Vector2 center =new Vector2( wheelPivotPoint.x,Screen.height - wheelPivotPoint.y);

				float r = Mathf.Floor(DragRect.width/2);
				if((gesture.position - center).sqrMagnitude < r * r)//判断在画布内
				{
					wheelIndex = gesture.fingerIndex ;
					isDraged = true;
					// prevPosition is the reference point for the first angle step in
					// On_TouchDown.
					prevPosition = gesture.position;
				}
			}

	      }
    }

	void On_TouchDown(Gesture gesture)
	{
		if(IsEnable && isActivated)
		{
			Vector2 center =new Vector2( wheelPivotPoint.x,Screen.height - wheelPivotPoint.y);

			float r = Mathf.Floor(DragRect.width/2);

			if(gesture.fingerIndex == wheelIndex)
			{
				if((((gesture.position - center).sqrMagnitude < r * r) && resetFingerExit ) || !resetFingerExit)//判断在画布内
				{
					// Opacity rises by five times the alpha range per second, so it goes from
					// minAlpha to maxAlpha in 0.2 s of holding.
					float adt = (PlayerControlConfig.maxAlpha - PlayerControlConfig.minAlpha) * Time.deltaTime * 5;
					alpha += adt;//将元素设置为不透明
					if(alpha > PlayerControlConfig.maxAlpha)
					{
						alpha = PlayerControlConfig.maxAlpha;
					}
					// Unsigned sweep in degrees about the pivot from the last position to this
					// one; the cross-product test below picks its sign.
					angle = getAngleByPt(prevPosition,gesture.position);
					isCounterClockwise = judgeCounterClockWise(wheelPivotPoint,prevPosition,gesture.position);
					if(SteerWheel)
					{
						// Transform.Rotate is relative, so the previous total is undone first and
						// the new clamped total is applied afterwards.
						SteerWheel.Rotate(0,0,-wheelAngle);//旋转前先回到原来位置  
					}
					//逆时针
					if(isCounterClockwise)
					{
						// A counter-clockwise result lowers wheelAngle and a clockwise one raises
						// it, each clamped at ±wheelRotate; for example, at 530 a 20-degree
						// clockwise step stops at 540.
						if((wheelAngle - angle) >= -wheelRotate)
                        {
                            wheelAngle -= angle;
                        }
                        else
                        {
                            wheelAngle = -wheelRotate;
                        }
                      
					}
					else
					{ 
                        if((wheelAngle + angle)<= wheelRotate)
                        {
                            wheelAngle += angle;
                        }
                        else
                        {
                            wheelAngle = wheelRotate;
                        }
						
					} 
				
					if(SteerWheel)
					{
						SteerWheel.Rotate(0,0,wheelAngle);//旋转角度
					}
					float dua=0;
					// Normalises to -1..1: 270 of 540 degrees gives 0.5.
					dua = wheelAngle/wheelRotate;
                    PlayerControlConfig.playerInput.SteerInput = dua;
					// Moving prevPosition on every handled frame makes each step measure only the
					// movement since the last one.
					prevPosition = gesture.position;
				}
			}

		}
	}

	void On_TouchUp(Gesture gesture)
	{

		if(gesture.fingerIndex == wheelIndex)
		{
			// Only the finger that owns the wheel releases it; other fingers lifting leave the
			// drag alone.
			wheelIndex = -1;//某些情况下需要重置
			isDraged = false;
		}
	}

	void LateUpdate()
	{
		if (!IsEnable)
		{
			return;
		}
		
		// Once released, the wheel fades and returns to centre, and SteerInput is rewritten every
		// frame so it follows the return.
		if(!isDraged)//已经不在画布中
		{
			if(alpha > PlayerControlConfig.minAlpha)
			{
				float adt = (PlayerControlConfig.maxAlpha - PlayerControlConfig.minAlpha) * Time.deltaTime*5;
				alpha -= adt;//将元素设置为完全透明
				if(alpha < PlayerControlConfig.minAlpha)
				{
					alpha = PlayerControlConfig.minAlpha;
				}
			}

			if(SteerWheel)
			{
				SteerWheel.Rotate(0,0,-wheelAngle);//旋转前先回到0度
			}
			// At 1080 degrees per second and 60 fps that is 18 degrees a frame, so a full
			// 540-degree lock centres in half a second.
			eachFrameRegenerationRate = 1080*Time.deltaTime; //每帧方向盘旋转的角度 three circle 
			if(wheelAngle < 0)
			{
				// Snaps to zero instead of overshooting when less than one frame's step remains.
				if(wheelAngle + eachFrameRegenerationRate > 0) wheelAngle = 0;
				else wheelAngle += eachFrameRegenerationRate;
				
			}
			else if(wheelAngle > 0)
			{
				if(wheelAngle - eachFrameRegenerationRate < 0) wheelAngle = 0;
				else wheelAngle -= eachFrameRegenerationRate;
			}
			if(SteerWheel)
			{
				SteerWheel.Rotate(0,0,wheelAngle);//旋转最终角度
			}

			float dua=0;
			dua = wheelAngle/wheelRotate;
            PlayerControlConfig.playerInput.SteerInput = dua;
		}

	}


	void OnGUI()
	{
		if (IsEnable)
		{
			GUI.depth=guiDepth;

			if(currentTexture!=null)
			{
				//标识操作区域
				if(showDebugArea && Application.isEditor) 
				{
					GUI.Box(DragRect, string.Empty);
				}

				if(currentTexture!=null)
				{
					if(isActivated)
					{
						if(Application.isPlaying)
						{
							if(alpha < PlayerControlConfig.minAlpha)
							{
								alpha = PlayerControlConfig.minAlpha;
							}
							// Removing before adding keeps the reservation in step with the
							// current DragRect every frame.
							EasyTouch.RemoveReservedArea(DragRect);
							EasyTouch.AddReservedArea(DragRect);
						}

					}
					else
					{
						if(Application.isPlaying)
						{
							// An inactive wheel is drawn with NotActivatedAlpha and gives up its
							// reserved area.
							alpha = PlayerControlConfig.NotActivatedAlpha;
							EasyTouch.RemoveReservedArea(DragRect);
						}
					}


					// The pivot is the centre of DragRect, which is also the centre of wheelRect
					// because DragRect is centred on it. It is in GUI coordinates, and the touch
					// code reads it from here.
					wheelPivotPoint =  new Vector2( DragRect.x + Mathf.Floor(DragRect.width/2),DragRect.y + Mathf.Floor(DragRect.height/2));//画布的重新计算

					// RotateAroundPivot changes GUI.matrix; the matching negative rotation after
					// drawing keeps later GUI calls unrotated, and GUI.color is restored the same
					// way.
					GUIUtility.RotateAroundPivot(wheelAngle,wheelPivotPoint);//计算总偏移量

					color = GUI.color;
					GUI.color = new Color(color.r, color.g, color.b, alpha);
					GUI.DrawTexture(wheelRect,currentTexture);//GUI绘制组件
					GUI.color = color;

					GUIUtility.RotateAroundPivot(-wheelAngle,wheelPivotPoint);//测试 重置元素初始化
				}
			}
		}
		else
		{
			// A disabled wheel is not drawn and frees its screen area.
			EasyTouch.RemoveReservedArea(DragRect);
		}

	}

	/// <summary>
	/// Builds vectors from the pivot to each point and returns the angle between them from the dot
	/// product, from 0 to 180 degrees. If either point sits on the pivot, 0 is returned. The cosine
	/// is clamped because rounding can push it past ±1, where Acos gives NaN. Example: OA (10,0)
	/// and OB (0,10) give cos 0, which is 90 degrees.
	/// </summary>
	float getAngleByPt(Vector2 ptCache,Vector2 ptNow)
	{
        pointOA.x = ptCache.x - wheelPivotPoint.x;
        pointOA.y = ptCache.y - (Screen.height - wheelPivotPoint.y);
        pointOB.x = ptNow.x - wheelPivotPoint.x;
        pointOB.y = ptNow.y - (Screen.height - wheelPivotPoint.y);

        sqrtOA = 0;
        sqrtOB = 0;
        if (pointOA.x != 0 || pointOA.y != 0)
            sqrtOA = Mathf.Sqrt(Mathf.Pow(pointOA.x, 2) + Mathf.Pow(pointOA.y, 2));
        if (pointOB.x != 0 || pointOB.y != 0)
            sqrtOB = Mathf.Sqrt(Mathf.Pow(pointOB.x, 2) + Mathf.Pow(pointOB.y, 2));

        lengthProduct = sqrtOA * sqrtOB;
        if (lengthProduct == 0)
            return 0;

        cosAngle = (pointOA.x * pointOB.x + pointOA.y * pointOB.y) / lengthProduct;

        if (cosAngle > 1)
            cosAngle = 1;
        if (cosAngle < -1)
            cosAngle = -1;

        angle = Mathf.Acos(cosAngle);
        angle = angle * 180/Mathf.PI;
        return angle;
	}

	/// <summary>
	/// Sign of the 2D cross product of p2→p3 with p2→p1, after flipping the pivot p1 into gesture
	/// coordinates. A zero result, such as no movement, counts as counter-clockwise.
	/// </summary>
	bool judgeCounterClockWise(Vector2 p1,Vector2 p2,Vector2 p3)
	{
		p1.y = Screen.height - p1.y;

		float cross = (p3.x - p2.x)*(p1.y - p2.y) - (p3.y - p2.y)*(p1.x - p2.x);
		if(cross < 0)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// 重置元素为初始状态
	/// </summary>
	public void Reset()
	{
		// Undoes the model rotation before zeroing the angle, then rebuilds the rects; SteerInput
		// is left as it is.
		if(SteerWheel)
		{
			SteerWheel.Rotate(0,0,-wheelAngle);//旋转前先回到0度
		}
		wheelAngle = 0;
		setRect();//重置方位盘属性
	}
}
