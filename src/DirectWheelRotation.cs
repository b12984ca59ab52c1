using UnityEngine;

public class DirectWheelRotation : MonoBehaviour {
	
	public Transform wheel;
	
	/// <summary>
	/// Full steer input of 1 turns the wheel model 540 degrees, one and a half turns.
	/// </summary>
	private float wheelRotate = 540;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		wheel.localRotation = Quaternion.Euler (0, PlayerControlConfig.playerInput.SteerInput * wheelRotate, 0);
	}
}
