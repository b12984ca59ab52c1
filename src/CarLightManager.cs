/*
 * Switches the car's light objects each frame. Front lights follow GameConfig.NNight, brake lights
 * follow brake input above 0.5, and rear lights follow the Back gear.
 */
using UnityEngine;

public class CarLightManager : MonoBehaviour {
	
	public GameObject frontLights;
	public GameObject brakeLights;
	public GameObject rearLights;
	
	private bool isOpenFrontLight = true;
	/// <summary>
	/// Setting this to a value other than GameConfig.NNight lasts one frame at most, because Update
	/// sees the mismatch and restores it along with the front lights.
	/// </summary>
	public bool IsOpenFrontLight {
		get {
			return isOpenFrontLight;
		}
		set {
			isOpenFrontLight = value;
		}
	}
	
	// Use this for initialization
	void Start () {
		
		isOpenFrontLight = GameConfig.NNight;
		if(isOpenFrontLight){
			SetObjectActived(frontLights, true);
		}else{
			SetObjectActived(frontLights, false);
		}
		
	}
	
	// Update is called once per frame
	void Update () {

		if(isOpenFrontLight != GameConfig.NNight)
		{
			isOpenFrontLight = GameConfig.NNight;
			if(isOpenFrontLight)
			{
				SetObjectActived(frontLights, true);
			}
			else
			{
				SetObjectActived(frontLights, false);
			}
		}

		if(GameConfig.NNight)
		{
			if(PlayerControlConfig.playerInput.TargetGear == AutoMaticState.Back)
			{
				{
					SetObjectActived(rearLights, true);
				}
			}
			else
			{
				SetObjectActived(rearLights, false);
			}
		}
		
		
		
		if(PlayerControlConfig.playerInput.BrakeInput > 0.5f)
		{
			SetObjectActived(brakeLights, true);
		}
		else
		{
			SetObjectActived(brakeLights, false);
		}
		
		if(PlayerControlConfig.playerInput.TargetGear == AutoMaticState.Back)
		{
			SetObjectActived(rearLights, true);
		}
		else
		{
			SetObjectActived(rearLights, false);
		}
	}
	
	/// <summary>
	/// Skips null or destroyed objects and calls SetActive only when the state actually changes.
	/// </summary>
	void SetObjectActived(GameObject obj, bool b)
	{
		
		
		if(obj && obj.activeSelf != b)
		{
			obj.SetActive(b);
		}
			
	}
}
