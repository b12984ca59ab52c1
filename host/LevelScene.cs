// The level scenes (level1 ... level30, level5_smallcar): one layout for all of them, the car mode following the
// number in the name (1-10 SmallCar, 11-20 Limousine, 21-30 Truck).
using EngineHost;
using UnityEngine;

public static partial class Scenes
{
	static void BuildLevel(string name)
	{
		int number = int.Parse(name.Substring(5).Split('_')[0]);
		CarMode carMode = (CarMode)((number - 1) / 10);
		new GameObject("GameStateManager").AddComponent<GameStateManager>();
		BuildCourse(carMode);
		BuildPlayer(carMode);
		BuildGameGui(carMode);
	}

	static partial void BuildCourse(CarMode carMode);
	static partial void BuildPlayer(CarMode carMode);
	static partial void BuildGameGui(CarMode carMode);
}
