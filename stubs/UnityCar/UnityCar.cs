// Stand-in for the UnityCar asset's CarDynamics, Axles, Wheel and Skidmarks (the asset is not available here):
// plain components that hold the fields the game reads and writes; vehicle physics is not rebuilt.
using UnityEngine;

public class CarDynamics : MonoBehaviour
{
	public Skidmarks skidmarks;
}

public class Axles : MonoBehaviour
{
	/// <summary>Every wheel of the car; each wheel's first child is its model.</summary>
	public Wheel[] allWheels = new Wheel[0];

	void Awake()
	{
		// Left empty in the scene, the axles take the wheels found below the car.
		if (allWheels == null || allWheels.Length == 0)
			allWheels = GetComponentsInChildren<Wheel>(true);
	}
}

public class Wheel : MonoBehaviour
{
	/// <summary>Brake input, 0 (released) to 1 (full).</summary>
	public float brake;
}

public class Skidmarks : MonoBehaviour
{
}
