using UnityEngine;

/// <summary>
/// Lights the level for day or night through its "Directional light".
/// </summary>
public class DayNightManager
{
	public void SetIsNight(bool isNight, EffectLevel effectLevel)
	{
		GameObject go = GameObject.Find("Directional light");
		if (go == null)
			return;

		Light light = go.GetComponent<Light>();
		if (light == null)
			return;

		light.intensity = isNight ? 0.25f : 1f;
		light.color = isNight ? new Color(0.55f, 0.6f, 0.9f) : Color.white;
	}
}
