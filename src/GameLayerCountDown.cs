/*
 * Counts the level time in ticks of 0.01 s while the game is Playing. The time label and the star
 * sprites are redrawn on each tick and whenever Time is set. TIMES holds per-stage values that
 * GameWellDoneLayer reads.
 */
using UnityEngine;

public class GameLayerCountDown : MonoBehaviour
{
	public int Time
	{
		get
		{
			return this.m_Time;
		}
		set
		{
			this.m_Time = value;
			this.updateLabel();
			this.updateStars();
		}
	}

	private void Awake()
	{
		this.m_Time = 0;
		this.updateLabel();
		this.updateStars();
		// updateTime runs every 0.01 s from the start but only counts in the Playing state, so
		// pauses and countdowns stop the clock.
		base.InvokeRepeating("updateTime", 0f, 0.01f);
	}

	public void updateLabel()
	{
		this.m_LabelCountDown.text = GameTools.timeToString(this.m_Time);
	}

	public void updateStars()
	{
		int starCount = GameTools.getStarNumber(GameConfig.GameMode, GameConfig.CarMode, GameConfig.Level, this.m_Time);
		for (int i = 0; i < this.m_SpriteStars.Length; i++)
		{
			// Stars at or past the earned count fade out once. The TweenAlpha check stops the fade
			// from restarting every tick; a star faded back in by a rewind may fade out again.
			if (starCount <= i)
			{
				TweenAlpha tween = this.m_SpriteStars[i].GetComponent<TweenAlpha>();
				if (tween == null || tween.to == 1f)
				{
					TweenAlpha.Begin(this.m_SpriteStars[i].gameObject, 0.5f, 0f);
				}
			}
			else if (this.m_SpriteStars[i].alpha == 0f)
			{
				TweenAlpha.Begin(this.m_SpriteStars[i].gameObject, 0.5f, 1f);
			}
		}
	}

	private void updateTime()
	{
		if (GameStateManager.instance.gameState != GameStateManager.GameState.Playing)
		{
			return;
		}
		this.m_Time++;
		this.updateLabel();
		this.updateStars();
	}

	public UILabel m_LabelCountDown;

	public UISprite[] m_SpriteStars;

	private int m_Time;

	/// <summary>
	/// Rows are indexed by (int)CarMode and the ten columns by level 0 to 9.
	/// </summary>
	public static int[,] TIMES = new int[,]
	{
		{
			15,
			30,
			60,
			80,
			45,
			120,
			80,
			130,
			50,
			100
		},
		{
			60,
			100,
			80,
			90,
			150,
			80,
			80,
			150,
			200,
			180
		},
		{
			80,
			80,
			80,
			100,
			120,
			100,
			150,
			150,
			100,
			120
		}
	};
}
