/*
 * Drives a touch-controlled camera around the player's car. EasyTouch swipes feed rotation offsets
 * and pinches feed a wanted distance. Update eases the in-car look back to center, and LateUpdate
 * places the camera after the target has moved. In CARIN the camera is parented to the point from
 * SetCarInPoint and turns only within ±30 degrees; every other view orbits CurrentTarget at a
 * distance that raycasts shorten when geometry is in the way. Fingers owned by the on-screen
 * driving controls are ignored, so those controls must be assigned through SetControllers or the
 * inspector before any gesture arrives.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {

	public Transform CurrentTarget;
	
	private ViewState viewState = ViewState.FREE;

	private Transform CarInCameraPos;
	
	public float Distance{
		get{
			return distance;
		}
		
		set{
			distance = value;
		}
	}
	
	/// <summary>
	/// Finger driving the current swipe, or -1 when there is none. ptCache holds that finger's last
	/// position, so each swipe event applies only the movement since the previous one.
	/// </summary>
	private int fIndex = -1;
	private Vector2 ptCache;
	
 	/// <summary>
 	/// Wanted orbit distance. Pinches change it, and it is clamped to distMinLimit..distMaxLimit
 	/// before use; dist is the eased distance actually applied.
 	/// </summary>
 	public float distance = 15.0f;
 	public float yMinLimit = 0f;
 	public float yMaxLimit = 85f;
 	public float distMinLimit = 10f;
 	public float distMaxLimit = 40f;
	
	
	
	/// <summary>
	/// True while a swipe is in progress in CARIN; meanwhile Update stops easing carInX and carInY
	/// back to zero.
	/// </summary>
	private bool carInSwipping;
	
	
	/// <summary>
	/// Orbit offsets in degrees. rotationX is yaw added to the target's heading; rotationY is
	/// absolute pitch, limited to yMinLimit..yMaxLimit.
	/// </summary>
	public float rotationX = 0.0f;
 	public float rotationY = 0.0f;
	public float rotationZ = 0.0f;
	
	/// <summary>
	/// In-car look offsets in degrees: carInX turns yaw and carInY turns pitch, each clamped to
	/// ±30.
	/// </summary>
	public float carInX= 0.0f;
 	public float carInY = 0.0f;
	public float carInZ = 0.0f;

	
 	/// <summary>
 	/// Multiplied by Time.deltaTime to give the Lerp fraction, so a damping of 3 at 60 fps closes
 	/// 5% of the gap per frame.
 	/// </summary>
 	public float distDamping = 4f;
 	public float rotationDamping = 3f;

 	private float wantedRotationAngleX = 0;
 	private float wantedRotationAngleY = 0;
	private float wantedRotationAngleZ = 0;
	
 	private float currentRotationAngleX = 0;
 	private float currentRotationAngleY = 0;
	private float currentRotationAngleZ = 0;


	public bool useRay = true;

    /// <summary>
    /// Distance eased by RayCastSomeThing. It follows the wanted distance smoothly but drops at
    /// once when a hit is closer.
    /// </summary>
    private float distanceTemp;
 	/// <summary>
 	/// Overwritten in Start with the Default and Retract layers.
 	/// </summary>
 	public LayerMask isChackColliders;

    private float dist;
	
	
	public SteerButtonInput steerButton;
	public MyCarWheel myCarWheel;
	public MyCarBrake myCarBrake;
	public MyCarGear myCarGear;
	public MyCarPadel myCarPadel;
	
	
	public ViewState ViewState{                //视角设置
		get{
			return viewState;
		}
		set{
            // In CARIN, geometry as close as 0.1 units to the camera is drawn, instead of 0.3.
            if (value == ViewState.CARIN)
            {
                transform.GetComponent<Camera>().nearClipPlane = 0.1f;
            }
            else
            {
                transform.GetComponent<Camera>().nearClipPlane = 0.3f;
            }
			
			viewState = value;
		}
	}
	
	public void SetCarInPoint(Transform carinPoint){
		CarInCameraPos = carinPoint;
	}
	
	
	public void SetControllers(Transform controllers)
	{
		steerButton = controllers.Find("MyCarSteerButton").GetComponent<SteerButtonInput>();
		myCarWheel = controllers.Find("MyCarWheel").GetComponent<MyCarWheel>();
		myCarBrake = controllers.Find("MyCarBrake").GetComponent<MyCarBrake>();
		myCarGear = controllers.Find("MyCarGear").GetComponent<MyCarGear>();
		myCarPadel = controllers.Find("MyCarPadel").GetComponent<MyCarPadel>();
	}
	
	/// <summary>
	/// The argument is OR-ed in as a bit mask, not a layer number, so pass 1 &lt;&lt; layer;
	/// SubMaskLayer clears the same bits.
	/// </summary>
	public void AddMaskLayer(int index){
		transform.GetComponent<Camera>().cullingMask = transform.GetComponent<Camera>().cullingMask | index;
	}
	public void SubMaskLayer(int index){
		transform.GetComponent<Camera>().cullingMask = transform.GetComponent<Camera>().cullingMask & ~index;
	}


	/// <summary>
	/// Both eased distances start at the wanted distance, so the first frames do not zoom.
	/// Assigning through the property also sets the near clip plane.
	/// </summary>
	void Start () {
		
		dist = distance;
		distanceTemp = distance;
		
		isChackColliders = 1 << LayerMask.NameToLayer("Default")|1<<LayerMask.NameToLayer("Retract");	
		ViewState = ViewState.FREE;
	}
	

	void OnEnable(){
		
		
		EasyTouch.On_SwipeStart += On_SwipeStart;
		EasyTouch.On_Swipe += On_Swipe;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
		EasyTouch.On_TouchUp += On_TouchUp;
		
		EasyTouch.On_PinchIn += On_PinchIn;
		EasyTouch.On_PinchOut += On_PinchOut;
		
	}
	
	/// <summary>
	/// Both OnDisable and OnDestroy unsubscribe. Removing a handler that is not subscribed leaves a
	/// C# event unchanged, so the second call does nothing.
	/// </summary>
	void OnDisable(){
		UnsubscribeEvent();
	}
	
	void OnDestroy()
    {
        UnsubscribeEvent();
	}
	
	void UnsubscribeEvent(){
		
		EasyTouch.On_SwipeStart -= On_SwipeStart;
		EasyTouch.On_Swipe -= On_Swipe;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
		EasyTouch.On_TouchUp -= On_TouchUp;
		
		EasyTouch.On_PinchIn -= On_PinchIn;
		EasyTouch.On_PinchOut -= On_PinchOut;
		
	}
	
	void On_SwipeStart( Gesture gesture){
		
		
		if(gesture == null)
            return;


        // A touch that belongs to the wheel, gear, brake, pedal or a steer button never starts a
        // camera swipe.
        if (gesture.fingerIndex == myCarWheel.wheelIndex || gesture.fingerIndex == myCarGear.gearFingerIndex || gesture.fingerIndex == myCarBrake.brakeFingerIndex || gesture.fingerIndex == myCarPadel.padelFingerIndex || gesture.fingerIndex == steerButton.ButtonLeftIndex || gesture.fingerIndex == steerButton.ButtonRightIndex)
        return ;
		

		if(viewState == ViewState.CARIN){
			carInSwipping = true;
		}else{
			carInSwipping = false;
		}
		
		fIndex =  gesture.fingerIndex;
		ptCache = gesture.position;
		
	}

    void On_Swipe(Gesture gesture)
    {


        if (gesture == null)
            return;

        if (gesture.fingerIndex != fIndex)
            return;
        

        // With two fingers down, a swipe counts only if one finger is on a control; two free
        // fingers are left to the pinch handlers.
        if (gesture.touchCount == 2)
        {
            if (!(myCarWheel.isDraged || myCarGear.isDraged || myCarBrake.isDraged || myCarPadel.isDraged ||
                    steerButton.isLeftDraged || steerButton.isRightDraged))
                return;
        }

        if (fIndex == gesture.fingerIndex)
        {
            // Uses 0.3 degrees per pixel, so a 100-pixel drag to the right adds 30 degrees of yaw.
            float deltax = (gesture.position.x - ptCache.x) * 0.3f;
            float deltay = (gesture.position.y - ptCache.y) * 0.3f;
            if (viewState == ViewState.FREE)
            {
                rotationX += deltax;
                rotationY -= deltay;
                carInSwipping = false;

            }
            else if (viewState == ViewState.CARIN)
            {
                carInX += deltax;
                carInY -= deltay;
                carInSwipping = true;

            }
            else
            {
                // Swiping in any fixed view hands control back to FREE.
                ViewState = ViewState.FREE;
            }



            ptCache = gesture.position;
        }
    }
	
	void On_SwipeEnd(Gesture gesture ){
		
		if(gesture == null)
			return;
		
		fIndex = -1;
		carInSwipping = false;
	}
	/// <summary>
	/// Also clears the swipe finger when it lifts without a swipe end, e.g. after a short tap.
	/// </summary>
	void On_TouchUp(Gesture gesture){

        if (gesture.fingerIndex == fIndex)
            fIndex = -1;
	}
	
	/// <summary>
	/// Pinching in moves the camera away: distance grows by deltaPinch times Time.deltaTime and
	/// stops at distMaxLimit, while the lower bound is applied later when LateUpdate clamps. Only
	/// FREE responds; CARIN ignores pinches and other views switch to FREE.
	/// </summary>
	void On_PinchIn(Gesture gesture){

        if (gesture == null)
            return;

        if (viewState == ViewState.FREE)
        {
            if (gesture.touchCount == 2)
            {
                if ((myCarWheel.isDraged || myCarGear.isDraged || myCarBrake.isDraged || myCarPadel.isDraged ||
                        steerButton.isLeftDraged || steerButton.isRightDraged))
                    return;



                float deltaD = Time.deltaTime * gesture.deltaPinch;
                if ((distance = distance + deltaD) >= distMaxLimit)
                {
                    distance = distMaxLimit;
                }
            }
        }
        else if (viewState != ViewState.CARIN)
        {
            ViewState = ViewState.FREE;
        }
	}
	/// <summary>
	/// Pinching out moves the camera closer and stops at distMinLimit; otherwise the rules match
	/// On_PinchIn.
	/// </summary>
	void On_PinchOut(Gesture gesture){
        

        if (gesture == null)
            return;

        if (viewState == ViewState.FREE)
        {
            if (gesture.touchCount == 2)
            {
                if ((myCarWheel.isDraged || myCarGear.isDraged || myCarBrake.isDraged || myCarPadel.isDraged ||
                        steerButton.isLeftDraged || steerButton.isRightDraged))
                    return;




                float deltaD = Time.deltaTime * gesture.deltaPinch;
                if ((distance = distance - deltaD) <= distMinLimit)
                {
                    distance = distMinLimit;
                }
            }
        }
        else if (viewState != ViewState.CARIN)
        {
            ViewState = ViewState.FREE;
        }
	}
	
	/// <summary>
	/// While no swipe is active, the in-car offsets lose 20% per frame, so 30 degrees becomes 24,
	/// then 19.2, re-centering the view.
	/// </summary>
	void Update(){
		if(viewState == ViewState.CARIN){
			if(!carInSwipping){
				carInX = Mathf.Lerp(carInX, 0, 0.2f);
				carInY = Mathf.Lerp(carInY, 0, 0.2f);
			}
		}
	}

	
	/// <summary>
	/// Update the orientation of the camera after all movement have been made.
	/// </summary>
	void LateUpdate () {
        if (!CurrentTarget)
        {
            Debug.Log("CurrentTarget is null~~~!");
            return;
        }
		// The camera is left untouched during the Playing_Mirror game state.
		if(GameStateManager.instance && (GameStateManager.instance.gameState == GameStateManager.GameState.Playing_Mirror))
			return;
        switch (ViewState)
        {
			case ViewState.CARIN:
                if (CarInCameraPos)
                {
					// Reparenting happens once, on entering CARIN, and zeroes the look offsets so
					// the view starts straight ahead.
					if(transform.parent != CarInCameraPos)
					{
                    	transform.parent = CarInCameraPos;
						transform.localPosition = Vector3.zero;
						transform.localRotation = Quaternion.Euler(0, 0, 0);
						carInX = 0;
						carInY = 0;
					}

					carInX = MathTools.ClampAngle(carInX, -30, 30);
					carInY = MathTools.ClampAngle(carInY, -30, 30);



					wantedRotationAngleY = carInX;
					wantedRotationAngleX = carInY;
					// Starting from the current local angles and easing with LerpAngle takes the
					// short way across the 0/360 wrap of eulerAngles.
					currentRotationAngleY = transform.localRotation.eulerAngles.y;
					currentRotationAngleX = transform.localRotation.eulerAngles.x;
					currentRotationAngleY = Mathf.LerpAngle(currentRotationAngleY, wantedRotationAngleY, rotationDamping * Time.deltaTime);
					currentRotationAngleX = Mathf.LerpAngle(currentRotationAngleX, wantedRotationAngleX, rotationDamping * Time.deltaTime);
					currentRotationAngleZ = Mathf.LerpAngle(currentRotationAngleZ, wantedRotationAngleZ, rotationDamping * 2f * Time.deltaTime);
					
					transform.localPosition = Vector3.zero;
					transform.localRotation = Quaternion.Euler(currentRotationAngleX, currentRotationAngleY, 0);
				}
                break;
			
			case ViewState.FREE:
            case ViewState.FORWARD:
            case ViewState.REAR:
            case ViewState.LEFT:
            case ViewState.RIGHT:
            case ViewState.TOP:
            // Every view other than CARIN is handled as the same orbit.
            default:

                // Unparented so the orbit is computed in world space.
                if (transform.parent != null)
                {
                    transform.parent = null;
                }

                rotationX = MathTools.ClampAngle(rotationX, -180, 180);
                rotationY = MathTools.ClampAngle(rotationY, yMinLimit, yMaxLimit);


                // Yaw is relative to the target's heading, so the camera swings round with the
                // car; pitch is absolute.
                wantedRotationAngleY = CurrentTarget.eulerAngles.y + rotationX;
                wantedRotationAngleX = rotationY;
                currentRotationAngleY = transform.eulerAngles.y;
                currentRotationAngleX = transform.eulerAngles.x;
                currentRotationAngleY = Mathf.LerpAngle(currentRotationAngleY, wantedRotationAngleY, rotationDamping * Time.deltaTime);
                currentRotationAngleX = Mathf.LerpAngle(currentRotationAngleX, wantedRotationAngleX, rotationDamping * Time.deltaTime);

                if (useRay)
                {
                    RayCastSomeThing();
                }
                else
                {
                    distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
                    dist = Mathf.Lerp(dist, distance, distDamping * Time.deltaTime);
                }


           
                transform.rotation = Quaternion.Euler(currentRotationAngleX, currentRotationAngleY, 0);
                // Places the camera dist units behind the target along its view direction. With
                // pitch 0 and no yaw offset, it sits level and directly behind the car.
                transform.position = transform.rotation * new Vector3(0.0f, 0.0f, -dist) + CurrentTarget.position;
                break;

        }
    }

    /// <summary>
    /// Applies the wanted angles at once instead of easing them, though the distance still takes
    /// one eased step. CurrentTarget must be set, because it is read without a null check.
    /// </summary>
    public void HardSetPositionRotation()
    {
		Debug.Log("HardSetPositionRotation = = = = = = = = = ");
        
        
        rotationX = MathTools.ClampAngle(rotationX, -180, 180);
        rotationY = MathTools.ClampAngle(rotationY, yMinLimit, yMaxLimit);


        wantedRotationAngleY = CurrentTarget.eulerAngles.y + rotationX;
        wantedRotationAngleX = rotationY;
        currentRotationAngleY = wantedRotationAngleY;
        currentRotationAngleX = wantedRotationAngleX;

        if (useRay)
        {
            RayCastSomeThing();
        }
        else
        {
            distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
            dist = Mathf.Lerp(dist, distance, distDamping * Time.deltaTime);
        }



        transform.rotation = Quaternion.Euler(currentRotationAngleX, currentRotationAngleY, 0);
        transform.position = transform.rotation * new Vector3(0.0f, 0.0f, -dist) + CurrentTarget.position;

    }

    public void SetCurrentTarget(Transform target)
    {
        CurrentTarget = target;
    }

    /// <summary>
    /// Measures along lines from the target through each of the four near-plane corners and keeps
    /// the shortest hit, so the camera is pulled in as soon as any corner's line meets a collider.
    /// </summary>
    void RayCastSomeThing()
    {
        float dist;
        float dist1;
        float dist2;
        float dist3;
        float dist4;


        Vector3 po = transform.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0, 0, transform.GetComponent<Camera>().nearClipPlane));

        dist1 = LineHit(po);

        po = transform.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0, 1, transform.GetComponent<Camera>().nearClipPlane));

        dist2 = LineHit(po);

        po = transform.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(1, 1, transform.GetComponent<Camera>().nearClipPlane));

        dist3 = LineHit(po);

        po = transform.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(1, 0, transform.GetComponent<Camera>().nearClipPlane));

        dist4 = LineHit(po);


        if (dist1 < dist2) dist = dist1;
        else dist = dist2;

        if (dist3 < dist) dist = dist3;
        if (dist4 < dist) dist = dist4;



        // distanceTemp eases toward the wanted distance but snaps to 0.02 short of a closer hit.
        // Wanting 15 with a hit at 8 gives 7.98 at once, and it eases back out once the hit is
        // gone.
        distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);

        distanceTemp = Mathf.Lerp(distanceTemp, distance, distDamping * Time.deltaTime);

        if (dist < distanceTemp) distanceTemp = dist - 0.02f;

        // The local dist shadows the field; this line writes the field that LateUpdate uses.
        this.dist = distanceTemp;

    }

    /// <summary>
    /// Linecasts from the target, back through po, out to distMaxLimit against isChackColliders. It
    /// returns the hit distance, or distance + 100 on a miss so that a miss does not shorten the
    /// camera.
    /// </summary>
    float LineHit(Vector3 po)
    {
        Vector3 a = CurrentTarget.position;

        Vector3 dir = (CurrentTarget.position - po).normalized;
        a = a - distMaxLimit * dir;
        // The line is visible only in the Scene view.
        Debug.DrawLine(CurrentTarget.position, a, Color.blue);
        RaycastHit hit;
        float dists;
        if (Physics.Linecast(CurrentTarget.position, a, out hit, isChackColliders))
            dists = Vector3.Distance(CurrentTarget.position, hit.point);
        else dists = distance + 100;

        return dists;
    }
}
