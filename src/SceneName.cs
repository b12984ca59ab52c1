public struct SceneName {
	public const string nSplash = "SplashScene";
	public const string nMain = "MainScene";
	public const string nLoading = "LoadingScene";
	/// <summary>
	/// Scene names are level plus carMode times 10 plus index plus 1, e.g. carMode 1 and index 2
	/// give level13.
	/// </summary>
	const string nGame = "level";
	public static string LevelName(CarMode carMode,int index)
	{
		// Index 4 with the SmallCar in Kids or Baby mode loads a separate scene with the
		// _smallcar suffix.
		if(index == 4 && carMode == CarMode.SmallCar && (GameConfig.GameMode == GameMode.Kids || GameConfig.GameMode == GameMode.Baby) )
		{
			return nGame + ((int)carMode * 10 + index + 1) + "_smallcar";
		}
		return nGame + ((int)carMode * 10 + index + 1);
	}
}
