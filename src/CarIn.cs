/*
 * Slides two child cameras' viewports sideways between an on-screen and an off-screen position,
 * with one small state machine per camera. ChangeLeftState and ChangeRightState request In or Out.
 * Update moves each animation one step per frame and returns to Wait on arrival. Every frame
 * GameLayer's mirror object is told to update both mirrors, and it is also told when a slide out
 * finishes. Only the rect's x changes; y, width and height come from the camera's rect as read
 * each frame.
 */
using UnityEngine;

public class CarIn : MonoBehaviour {
	
	/// <summary>
	/// Working copies of the cameras' rects. They are re-read from the cameras each frame and
	/// before each state change, then edited and written back.
	/// </summary>
	Rect cameraLeftRect ;
	Rect cameraRightRect ;
	
	Camera Camera_left;
	Camera Camera_right;
	
	/// <summary>
	/// Viewport targets. The In rects sit on screen; the Out rects sit just past the left edge (x
	/// -0.2, width 0.2) and the right edge (x 1.0), so each view is fully hidden.
	/// </summary>
	Rect cameraLeftInRect = new Rect(0.2f, 0.55f, 0.2f, 0.4f);
	Rect cameraRightInRect = new Rect(0.6f, 0.55f, 0.2f, 0.4f);
	
	Rect cameraLeftOutRect = new Rect(-0.2f, 0.55f, 0.2f, 0.4f);
	Rect cameraRightOutRect = new Rect(1.0f, 0.55f, 0.2f, 0.4f);
	
	/// <summary>
	/// Wait means no animation runs, so the camera keeps its current rect.
	/// </summary>
	CarInMirrorCameraState leftCarInMirrorState = CarInMirrorCameraState.Wait;
	CarInMirrorCameraState rightCarInMirrorState = CarInMirrorCameraState.Wait;
	
	// Use this for initialization
	void Start () {


		Camera_left = transform.Find("Camera_Left").GetComponent<Camera>();
		Camera_right = transform.Find("Camera_Right").GetComponent<Camera>();

		// Both cameras begin hidden.
		Camera_left.rect = cameraLeftOutRect;
		Camera_right.rect = cameraRightOutRect;

	}
	
	// Update is called once per frame
	void Update () {
		cameraLeftRect = Camera_left.rect;
		cameraRightRect = Camera_right.rect;


		switch (leftCarInMirrorState) {
		case CarInMirrorCameraState.In :
            LeftCameraIn();
			break;
		case CarInMirrorCameraState.Out :
			LeftCameraOut();
			break;
		case CarInMirrorCameraState.Wait :
			break;
		}
		switch (rightCarInMirrorState) {
			case CarInMirrorCameraState.In :
            	RightCameraIn();
				break;
			case CarInMirrorCameraState.Out :
            	RightCameraOut();
				break;
		case CarInMirrorCameraState.Wait :
			break;
		}
		
		GameLayer.instance.m_GameLayerMirror.callback_updateLeftMirror();
		GameLayer.instance.m_GameLayerMirror.callback_updateRightMirror();
	}
	
	
	/// <summary>
	/// A request is dropped when the camera already sits exactly at that target. The exact float
	/// compare works because arrival snaps x to the target value. Refreshing the cached rects first
	/// keeps the check current even between frames.
	/// </summary>
	public void ChangeLeftState(CarInMirrorCameraState state){
		Debug.Log(Camera_left);
		cameraLeftRect = Camera_left.rect;
		cameraRightRect = Camera_right.rect;
		if(!isLeftCameraAtPost(state)){
			leftCarInMirrorState = state;
		}
	}
	
	
	public void ChangeRightState(CarInMirrorCameraState state){
		cameraLeftRect = Camera_left.rect;
		cameraRightRect = Camera_right.rect;
		if(!isRightCameraAtPost(state)){
			rightCarInMirrorState = state;
		}
	}
	
	
	bool isLeftCameraAtPost(CarInMirrorCameraState state){
		bool isAt = false;
		
		switch (state) {
		case CarInMirrorCameraState.In :
			if(cameraLeftRect.x == cameraLeftInRect.x){
				isAt = true;
			}
			break;
		case CarInMirrorCameraState.Out :
			if(cameraLeftRect.x == cameraLeftOutRect.x){
				isAt = true;
			}
			break;
		}
		
		return isAt;
	}
	
	
	bool isRightCameraAtPost(CarInMirrorCameraState state){
		bool isAt = false;
		
		switch (state) {
		case CarInMirrorCameraState.In :
			if(cameraRightRect.x == cameraRightInRect.x){
				isAt = true;
			}
			break;
		case CarInMirrorCameraState.Out :
			if(cameraRightRect.x == cameraRightOutRect.x){
				isAt = true;
			}
			break;
		}
		
		return isAt;
	}
	
	/// <summary>
	/// Moves x 60% of the remaining gap per frame, so the speed depends on frame rate, and snaps
	/// once within 0.01. From -0.2 toward 0.2 the steps are 0.04, 0.136, 0.1744, 0.18976 and
	/// 0.195904; the last is within 0.01, so it snaps to 0.2 on the fifth frame.
	/// </summary>
	void LeftCameraIn()
	{
		float x = cameraLeftRect.x;
		float target = cameraLeftInRect.x;
		x = Mathf.Lerp(x, target, 0.6f);
		cameraLeftRect.x = x;
		if (cameraLeftRect.x - cameraLeftInRect.x > -0.01f) {
			cameraLeftRect.x = cameraLeftInRect.x;
			leftCarInMirrorState = CarInMirrorCameraState.Wait;
		}
		Camera_left.rect = cameraLeftRect;
	}
	
	/// <summary>
	/// Same easing, but moving left, so arrival is tested as x - 0.6 &lt; 0.01 because x falls
	/// toward its target.
	/// </summary>
	void RightCameraIn()
	{
		float x = cameraRightRect.x;
		float target = cameraRightInRect.x;
		x = Mathf.Lerp(x, target, 0.6f);
		cameraRightRect.x = x;
		if (cameraRightRect.x - cameraRightInRect.x < 0.01f) {
			cameraRightRect.x = cameraRightInRect.x;
			rightCarInMirrorState = CarInMirrorCameraState.Wait;
		}
		Camera_right.rect = cameraRightRect;
	}
	
	/// <summary>
	/// Moves left toward -0.2, so arrival is x + 0.2 &lt; 0.01. Only on arrival is GameLayer's
	/// mirror object told that the left slide out finished.
	/// </summary>
	void LeftCameraOut()
	{
		float x = cameraLeftRect.x;
		float target = cameraLeftOutRect.x;
		x = Mathf.Lerp(x, target, 0.6f);
		cameraLeftRect.x = x;
		if (cameraLeftRect.x - cameraLeftOutRect.x < 0.01f) {
			cameraLeftRect.x = cameraLeftOutRect.x;
			leftCarInMirrorState = CarInMirrorCameraState.Wait;
			GameLayer.instance.m_GameLayerMirror.callback_LeftOutFinish ();
			//left out finish
		}
		Camera_left.rect = cameraLeftRect;
	}
	
	/// <summary>
	/// Moves right toward 1.0, so arrival is x - 1.0 &gt; -0.01, and only then does the
	/// right-finish callback fire.
	/// </summary>
	void RightCameraOut()
	{
		float x = cameraRightRect.x;
		float target = cameraRightOutRect.x;
		x = Mathf.Lerp(x, target, 0.6f);
		cameraRightRect.x = x;
		if (cameraRightRect.x - cameraRightOutRect.x > -0.01f) {
			cameraRightRect.x = cameraRightOutRect.x;
			rightCarInMirrorState = CarInMirrorCameraState.Wait;
			GameLayer.instance.m_GameLayerMirror.callback_RightOutFinish ();
		}
		Camera_right.rect = cameraRightRect;
	}
	
	public Rect RightCameraRect()
	{
		return Camera_right.rect;
	}
	
	public Rect LeftCameraRect()
	{
		return Camera_left.rect;
	}
	
	/// <summary>
	/// Hides both cameras at once, with no animation and no finish callback. The null checks let it
	/// run before Start has found the cameras; Unity also calls a method with this name in the
	/// editor when the component is reset.
	/// </summary>
	public void Reset()
	{
		cameraLeftRect.x = cameraLeftOutRect.x;
		leftCarInMirrorState = CarInMirrorCameraState.Wait;
		
		if(Camera_left)
		{
			Camera_left.rect = cameraLeftRect;
		}
		cameraRightRect.x = cameraRightOutRect.x;
		rightCarInMirrorState = CarInMirrorCameraState.Wait;
		if(Camera_right)
		{
			Camera_right.rect = cameraRightRect;
		}
	}
}
