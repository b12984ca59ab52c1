/*
 * Keeps the game's settings and level progress in a single lazily created instance, loading
 * everything in the constructor and writing each change back at once. Display and control settings
 * go to plain PlayerPrefs, while mode unlocks, level states, best times and the rewind flag go to
 * ObscuredPrefs under keys built by levelString. Each level's star count and score are never
 * stored; they are recomputed through GameTools from the best time on load and on each pass. The
 * arrays in mGameData are fixed at 4 game modes by 3 car modes by 10 levels, and every loop and
 * key relies on those bounds.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using XQPlugins;

//游戏数据类，数据存储到强密PlayerPrefs中
public class GameSave
{
	/// <summary>
	/// One level's progress; the default value has state Lock (the first enum member) and zero
	/// time, star and score.
	/// </summary>
	public struct LevelData
	{
		public LevelState nLevelState;
		public int nUsedTime;
		public int nStar;
		public int nScore;
	}

	/// <summary>
	/// In-memory copy of all saved data; nLevelDatas is indexed [game mode, car mode, level] and
	/// nUnLockMode by game mode.
	/// </summary>
	public struct GameData
	{
		public bool nSound;
		public PlayerControlDirection nControlDirection;
		public PlayerControlMode nControlMode;
		public Quality nQuality;
		public bool[] nUnLockMode;
		public LevelData[,,] nLevelDatas;
		public bool nRewindTime;
	}

	/// <summary>
	/// Level keys get a levelString suffix and nOOModeUnLock gets the mode index, so the level
	/// state for mode 1, car 2, level 3 is stored under "OOLevelState_1_2_03".
	/// </summary>
	public struct GameDataKey
	{
		public const string nKeySound 		= "sound";
		public const string nKeyControlDirection= "controlDirection";
		public const string nKeyControlMode = "controlMode";
		public const string nKeyQuality 	= "Quality";

		public const string nOOModeUnLock 		= "OOModeUnLock";
		public const string nOOKeyLevelState 	= "OOLevelState";
		public const string nOOKeyLevelTime 	= "OOLevelTime";
		public const string nOOKeyRewindTime 	= "OOKeyRewindTime";
	}

	private GameData mGameData = new GameData();

	private GameSave()
	{
		// The arrays must exist before the handler is registered and before loadGameData runs,
		// because both index them.
		mGameData.nLevelDatas 	= new LevelData[4,3,10];
		mGameData.nUnLockMode 	= new bool[4];

		// Strict device locking is configured and the foreign-save handler registered before any
		// stored value is read.
		ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.Strict;
		ObscuredPrefs.onPossibleForeignSavesDetected = callBack_PossibleForeignSavesDetected;
		ObscuredPrefs.ForceLockToDeviceInit();

		loadGameData ();
    }

	private static GameSave _instance = null;

	/// <summary>
	/// Created on first access, so the first caller triggers the device-lock setup and the full
	/// load.
	/// </summary>
	public static GameSave instance
	{
        get
        {
            if (_instance == null)
            {
                _instance = new GameSave();
            }

 			return _instance;
        }
    }

    /// <summary>
    /// Resets all progress to a fresh state: every mode and level is locked and times are zeroed,
    /// then Normal and its first levels are reopened and rewind is turned off, all written back and
    /// saved together. Stars and scores are cleared only in memory, since they are never stored.
    /// </summary>
    private void callBack_PossibleForeignSavesDetected()
    {
  		for(int index=0; index<mGameData.nUnLockMode.Length; index++)
		{
			mGameData.nUnLockMode[index] = false;
			ObscuredPrefs.SetBool(GameDataKey.nOOModeUnLock+index, mGameData.nUnLockMode[index]);
		}

		for(int gamemode=0; gamemode<4; gamemode++)
		{
			for(int carmode=0; carmode<3; carmode++)
			{
				for(int level=0; level<10; level++)
				{
					mGameData.nLevelDatas[gamemode, carmode, level].nLevelState = LevelState.Lock;
					ObscuredPrefs.SetInt(GameDataKey.nOOKeyLevelState+levelString(gamemode, carmode, level), (int)mGameData.nLevelDatas[gamemode, carmode, level].nLevelState);

					mGameData.nLevelDatas[gamemode, carmode, level].nUsedTime = 0;
					ObscuredPrefs.SetInt(GameDataKey.nOOKeyLevelTime+levelString(gamemode, carmode, level), mGameData.nLevelDatas[gamemode, carmode, level].nUsedTime);

					mGameData.nLevelDatas[gamemode, carmode, level].nStar = 0;         
					mGameData.nLevelDatas[gamemode, carmode, level].nScore = 0;         
				}
			}
		}
		// Reopens level 0 of each car mode in Normal so a reset save is still playable.
		unLockGameMode((GameMode)GameMode.Normal);

		mGameData.nRewindTime = false;
		ObscuredPrefs.SetBool (GameDataKey.nOOKeyRewindTime, mGameData.nRewindTime);

		ObscuredPrefs.Save ();
	}

	/// <summary>
	/// Unlocks level 0 of all three car modes of the given mode and stores that mode's unlock flag;
	/// its one caller passes Normal.
	/// </summary>
	private void unLockGameMode(GameMode gamemode)
	{
		int mode = (int)gamemode;
		mGameData.nUnLockMode[(int)GameMode.Normal] = true;
		ObscuredPrefs.SetBool(GameDataKey.nOOModeUnLock+mode, mGameData.nUnLockMode[mode]);

		for(int carmode=0; carmode<3; carmode++)
		{
			mGameData.nLevelDatas[mode, carmode, 0].nLevelState = LevelState.UnLock;
			ObscuredPrefs.SetInt(GameDataKey.nOOKeyLevelState+levelString(mode, carmode, 0), (int)mGameData.nLevelDatas[mode, carmode, 0].nLevelState);
		}

		ObscuredPrefs.Save ();
	}

	public Quality quality
	{
		get { return mGameData.nQuality; }
        set {
        	mGameData.nQuality = value; 
        	// Stores 1 for Low and 0 for High, matching the enum values, so the raw cast in
        	// loadGameData reads it back correctly.
        	PlayerPrefs.SetInt(GameDataKey.nKeyQuality, mGameData.nQuality==Quality.Low?1:0);
 			PlayerPrefs.Save ();
       }
    }

	public bool sound
	{
		get { return mGameData.nSound; }
        set {
        	mGameData.nSound = value; 
        	// Setters also push the value into the runtime config so it takes effect without a
        	// reload.
        	GameConfig.GameSoundOpen = mGameData.nSound;
        	PlayerPrefs.SetInt(GameDataKey.nKeySound, mGameData.nSound?1:0);
 			PlayerPrefs.Save ();
       }
    }

	public PlayerControlDirection controlDirection
    {
        get { return mGameData.nControlDirection; }
        set {
        	mGameData.nControlDirection = value; 
        	PlayerControlConfig.playerControlDirection = mGameData.nControlDirection;
            PlayerPrefs.SetInt(GameDataKey.nKeyControlDirection, (int)mGameData.nControlDirection);
 			PlayerPrefs.Save ();
        }
 	}

	public PlayerControlMode controlMode
	{
		get { return mGameData.nControlMode; }
        set {
        	mGameData.nControlMode = value; 
        	PlayerControlConfig.playerControlMode = mGameData.nControlMode;
 	        PlayerPrefs.SetInt(GameDataKey.nKeyControlMode, (int)mGameData.nControlMode);
  			PlayerPrefs.Save ();
       }
    }

	public bool rewindTime
	{
		get { return mGameData.nRewindTime;}
        set {
        	mGameData.nRewindTime = value; 
        	// Unlike the display settings, the rewind flag is kept in ObscuredPrefs.
        	ObscuredPrefs.SetBool(GameDataKey.nOOKeyRewindTime, mGameData.nRewindTime);
			ObscuredPrefs.Save ();
       }
    }

	/// <summary>
	/// Only Lock is moved to UnLock, so a passed level keeps Pass; the current state is written and
	/// saved either way.
	/// </summary>
	public void setLevelUnLock(GameMode gamemode, CarMode carmode, int level)
	{
		if (mGameData.nLevelDatas [(int)gamemode, (int)carmode, level].nLevelState == LevelState.Lock) 
		{
			mGameData.nLevelDatas[(int)gamemode, (int)carmode, level].nLevelState = LevelState.UnLock;
		}
		ObscuredPrefs.SetInt(GameDataKey.nOOKeyLevelState+levelString(gamemode, carmode, level), (int)mGameData.nLevelDatas[(int)gamemode, (int)carmode, level].nLevelState);
		ObscuredPrefs.Save ();
    }

	/// <summary>
	/// Records a finished run: keeps the best time, recomputes stars and score, opens the next
	/// level, saves, then reports score and star totals to Game Center.
	/// </summary>
	public void setLevelPass(GameMode gamemode, CarMode carmode, int level, int usedtime)
    {
    	Debug.Log ("usedtime = "+usedtime);
		// Runs of 400 or less are ignored entirely; nothing is marked passed or saved.
		if (usedtime <= 400)
			return;

    	mGameData.nLevelDatas[(int)gamemode, (int)carmode, level].nLevelState = LevelState.Pass;

		// A stored time under 400 (such as 0 on a fresh save) is replaced outright; otherwise the
		// smaller time is kept. Example: stored 5200, new 4800 gives 4800; stored 4800, new 5200
		// stays 4800.
		if (mGameData.nLevelDatas [(int)gamemode, (int)carmode, level].nUsedTime < 400) {
			mGameData.nLevelDatas [(int)gamemode, (int)carmode, level].nUsedTime = usedtime;
		} else {
			mGameData.nLevelDatas [(int)gamemode, (int)carmode, level].nUsedTime = mGameData.nLevelDatas [(int)gamemode, (int)carmode, level].nUsedTime > usedtime ? usedtime : mGameData.nLevelDatas [(int)gamemode, (int)carmode, level].nUsedTime; 
		}

		// Stars and score come from the kept best time, not from this run's time.
		mGameData.nLevelDatas[(int)gamemode, (int)carmode, level].nStar = GameTools.getStarNumber(gamemode, carmode, level, mGameData.nLevelDatas[(int)gamemode, (int)carmode, level].nUsedTime);
		mGameData.nLevelDatas[(int)gamemode, (int)carmode, level].nScore = GameTools.getScoreByTime(gamemode, carmode, level, mGameData.nLevelDatas[(int)gamemode, (int)carmode, level].nUsedTime);

		// Level 9 is the last of ten, so only levels 0 to 8 open a successor, and only if it is
		// still locked.
		if(level<9 && mGameData.nLevelDatas[(int)gamemode, (int)carmode, level+1].nLevelState==LevelState.Lock)
		{
			mGameData.nLevelDatas[(int)gamemode, (int)carmode, level+1].nLevelState = LevelState.UnLock;
			ObscuredPrefs.SetInt(GameDataKey.nOOKeyLevelState+levelString(gamemode, carmode, level+1), (int)mGameData.nLevelDatas[(int)gamemode, (int)carmode, level+1].nLevelState);
		}

		ObscuredPrefs.SetInt(GameDataKey.nOOKeyLevelState+levelString(gamemode, carmode, level), (int)mGameData.nLevelDatas[(int)gamemode, (int)carmode, level].nLevelState);
		ObscuredPrefs.SetInt(GameDataKey.nOOKeyLevelTime+levelString(gamemode, carmode, level), mGameData.nLevelDatas[(int)gamemode, (int)carmode, level].nUsedTime);
		ObscuredPrefs.Save ();


		// Totals count only unlocked modes and passed levels; each mode's sums are reported under
		// that mode and the grand totals under GameMode.ModeNUM.
		int totalScore = 0;
		int totalStar = 0;
		for (int i = 0; i < 4; i++) 
		{
			if(!mGameData.nUnLockMode[i])
				continue;

			int curScore = 0;
			int curStar = 0;

			for(int j=0; j<3; j++)
			{
				for(int k=0; k<10; k++)
				{
					if (mGameData.nLevelDatas[i, j, k].nLevelState == LevelState.Pass) 
					{
						curScore += mGameData.nLevelDatas[i, j, k].nScore;
						curStar  += mGameData.nLevelDatas[i, j, k].nStar;
					}
				}
			}

			IOS_GameCenter.instance.reportScore (curScore, GameCenterScore.Score, (GameMode)i);
			IOS_GameCenter.instance.reportScore (curStar,  GameCenterScore.Stars, (GameMode)i);
			totalScore += curScore;
			totalStar  += curStar;
		}
		IOS_GameCenter.instance.reportScore (totalScore, GameCenterScore.Score, GameMode.ModeNUM);
		IOS_GameCenter.instance.reportScore (totalStar,  GameCenterScore.Stars, GameMode.ModeNUM);
    }
	public LevelData getLevelData(GameMode gamemode, CarMode carmode, int level)
	{
		// Only the level index is range-checked; an out-of-range level yields a default LevelData,
		// which reads as Lock with zero time, stars and score.
		if (level > 9 || level < 0)
			return new LevelData ();
		
		return mGameData.nLevelDatas[(int)gamemode, (int)carmode, level];
	}

    /// <summary>
    /// Each level 0 opened here is saved by setLevelUnLock itself; the final Save covers the mode
    /// flag.
    /// </summary>
    public void setUnLockMode(GameMode gamemode)
    {
		mGameData.nUnLockMode[(int)gamemode] = true;
		ObscuredPrefs.SetBool(GameDataKey.nOOModeUnLock+(int)gamemode, mGameData.nUnLockMode[(int)gamemode]);

		for(int i=0; i<3; i++)
		{
			if(mGameData.nLevelDatas[(int)gamemode, i, 0].nLevelState == LevelState.Lock)
				setLevelUnLock(gamemode, (CarMode)i, 0);
		}

		ObscuredPrefs.Save ();
    }
	
	public bool isUnLockMode(GameMode gamemode)
	{
		return mGameData.nUnLockMode [(int)gamemode];
    }

    /// <summary>
    /// Turns every locked level to UnLock while passed levels stay Pass; mode flags are not
    /// touched.
    /// </summary>
    public void setUnLockAllLevels()
    {
		for(int i=0; i<mGameData.nUnLockMode.Length; i++)
		{
			for(int j=0; j<3; j++)
			{
				for(int k=0; k<10; k++)
				{
					if(mGameData.nLevelDatas[i,j,k].nLevelState == LevelState.Lock)
					{
						mGameData.nLevelDatas[i,j,k].nLevelState = LevelState.UnLock;
						ObscuredPrefs.SetInt(GameDataKey.nOOKeyLevelState+levelString((GameMode)i, (CarMode)j, k), (int)mGameData.nLevelDatas[i,j,k].nLevelState);
					}
				}
			}
		}
		ObscuredPrefs.Save ();
    }

    /// <summary>
    /// Counterpart of isUnLockAll: opens all levels, turns ads off, enables rewind through its
    /// setter (which saves) and unlocks every mode.
    /// </summary>
    public void setUnLockAll()
    {
		setUnLockAllLevels ();
		XQADSave.instance.enableAD = false;
		rewindTime = true;

		for(int i=0; i<mGameData.nUnLockMode.Length; i++)
		{
			mGameData.nUnLockMode[i] = true;
			ObscuredPrefs.SetBool(GameDataKey.nOOModeUnLock+i, mGameData.nUnLockMode[i]);        
		}
		ObscuredPrefs.Save ();
    }

    /// <summary>
    /// True only when every condition set by setUnLockAll holds: all modes unlocked, ads off,
    /// rewind on and no level still locked.
    /// </summary>
    public bool isUnLockAll()
	{
		for(int i=0; i<mGameData.nUnLockMode.Length; i++)
		{
			if(!mGameData.nUnLockMode[i])
				return false;
		}

		if (XQADSave.instance.enableAD)
			return false;

		if(!mGameData.nRewindTime)
			return false;

		for(int i=0; i<mGameData.nUnLockMode.Length; i++)
		{
			for(int j=0; j<3; j++)
			{
				for(int k=0; k<10; k++)
				{
					if(mGameData.nLevelDatas[i,j,k].nLevelState == LevelState.Lock)
					{
						return false;
					}
				}
			}
		}

		return true;
    }

    #region save and load
    /// <summary>
    /// Reads the settings first and pushes them into the runtime config, then loads mode flags and
    /// level data, opens level 0 of each unlocked mode, and reads the rewind flag last.
    /// </summary>
    private void loadGameData()
    {
		// Sound defaults to on, control direction to 0, control mode to BUTTONS and quality to High
		// when no setting is stored.
		mGameData.nSound 			= PlayerPrefs.GetInt(GameDataKey.nKeySound, 1) == 1;
		mGameData.nControlDirection = (PlayerControlDirection)PlayerPrefs.GetInt(GameDataKey.nKeyControlDirection, 0);
		mGameData.nControlMode 		= (PlayerControlMode)PlayerPrefs.GetInt(GameDataKey.nKeyControlMode, (int)PlayerControlMode.BUTTONS);
		mGameData.nQuality 			= (Quality)PlayerPrefs.GetInt(GameDataKey.nKeyQuality, (int)Quality.High);

		PlayerControlConfig.playerControlDirection 	= mGameData.nControlDirection;
		PlayerControlConfig.playerControlMode 		= mGameData.nControlMode;
        GameConfig.GameSoundOpen 					= mGameData.nSound;

  		for(int i=0; i<mGameData.nUnLockMode.Length; i++)
		{
			mGameData.nUnLockMode[i] = ObscuredPrefs.GetBool(GameDataKey.nOOModeUnLock+i, false);
		}
		// Normal is forced unlocked whatever is stored, so a new or reset save always has a
		// playable mode.
		mGameData.nUnLockMode[(int)GameMode.Normal] = true;

		for (int gamemode = 0; gamemode < 4; gamemode++) 
		{
			for(int carmode=0; carmode<3; carmode++)
			{
				for(int level=0; level<10; level++)
				{
					// Missing keys give Lock and time 0; score and star are derived from that time
					// rather than read.
					mGameData.nLevelDatas[gamemode, carmode, level].nLevelState = (LevelState)ObscuredPrefs.GetInt(GameDataKey.nOOKeyLevelState+levelString(gamemode, carmode, level), (int)LevelState.Lock);
					mGameData.nLevelDatas[gamemode, carmode, level].nUsedTime   = ObscuredPrefs.GetInt(GameDataKey.nOOKeyLevelTime+levelString(gamemode, carmode, level), 0);
					mGameData.nLevelDatas[gamemode, carmode, level].nScore      = GameTools.getScoreByTime((GameMode)gamemode, (CarMode)carmode, level, mGameData.nLevelDatas[gamemode, carmode, level].nUsedTime);
					mGameData.nLevelDatas[gamemode, carmode, level].nStar       = GameTools.getStarNumber((GameMode)gamemode, (CarMode)carmode, level, mGameData.nLevelDatas[gamemode, carmode, level].nUsedTime);
				}
			}
		}

		// Repairs saves where an unlocked mode's first level is still locked; setLevelUnLock
		// writes each repair back immediately.
		for (int gamemode = 0; gamemode < mGameData.nUnLockMode.Length; gamemode++) 
		{
			if(mGameData.nUnLockMode[gamemode])
			{
				for(int carmode=0; carmode<3; carmode++)
				{
					if((int)mGameData.nLevelDatas[gamemode, carmode, 0].nLevelState == (int)LevelState.Lock)
						setLevelUnLock((GameMode)gamemode, (CarMode)carmode, 0);
				}
			}
		}

		mGameData.nRewindTime = ObscuredPrefs.GetBool(GameDataKey.nOOKeyRewindTime, false);
    }

	/// <summary>
	/// Builds the suffix "_mode_car_level" with a two-digit level, e.g. (1, 2, 3) gives "_1_2_03".
	/// </summary>
	private string levelString(int gamemode, int carmode, int level)
	{
		return "_" + gamemode + "_" + carmode + "_" + level.ToString("d2");
	}

	private string levelString(GameMode gamemode, CarMode carmode, int level)
	{
		return levelString ((int)gamemode, (int)carmode, level);
	}

	/// <summary>
	/// Stored as ints: Lock 0, UnLock 1, Pass 2.
	/// </summary>
	public enum LevelState
	{
		Lock,
		UnLock,
		Pass
	}

	/// <summary>
	/// High is 0 and Low is 1, which is also why loading falls back to High when no value is
	/// stored.
	/// </summary>
	public enum Quality
	{
		High,
		Low
	}
    #endregion
}
