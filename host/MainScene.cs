// MainScene and LoadingScene as the editor holds them.
using UnityEngine;

public static partial class Scenes
{
	static void BuildMainScene()
	{
	}

	static void BuildLoadingScene()
	{
	}
}
