using UnityEngine;

/// <summary>
/// Drives head, brake and reverse lights; front lights follow night mode.
/// </summary>
public class CarLightManager : MonoBehaviour {
	
	public GameObject frontLights;
	public GameObject brakeLights;
	public GameObject rearLights;
	
	private bool isOPenFrontLight = true;
	public bool IsOPenFrontLight {
		get {
			return isOPenFrontLight;
		}
		set {
			isOPenFrontLight = value;
		}
	}
	
	// Use this for initialization
	void Start () {
		
		isOPenFrontLight = GameConfig.NNight;
		if(isOPenFrontLight){
			SetObjectActived(frontLights, true);
		}else{
			SetObjectActived(frontLights, false);
		}
		
	}
	
	// Update is called once per frame
	void Update () {

		// Front lights change only when night mode flips, not every frame.
		if(isOPenFrontLight != GameConfig.NNight)
		{
			isOPenFrontLight = GameConfig.NNight;
			if(isOPenFrontLight)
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
		
		
		
		// Brake lights show at more than half brake input.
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
	
	void SetObjectActived(GameObject obj, bool b)
	{
		
		
		// Skips SetActive when the state already matches, and ignores missing objects.
		if(obj && obj.activeSelf != b)
		{
			obj.SetActive(b);
		}
			
	}
}
