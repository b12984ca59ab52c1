// The level scenes (level1 ... level30, level5_smallcar): one layout for all of them.
using UnityEngine;

public static partial class Scenes
{
	static void BuildLevel(string name)
	{
	}
}
