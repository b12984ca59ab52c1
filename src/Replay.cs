using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One recorded physics step of a run: what Player stores and loads back.
/// </summary>
public class ReplayInformation
{
	public Vector3 carPosition;
	public Quaternion carRotation;
	public Vector3 trailerPosition;
	public Quaternion trailerRotation;
	public Quaternion[] wheelsRotation;
	public Quaternion[] trailerWheelsRotation;
	public PathPointState[] pathPointStates;
	public float pathPointUV;
	public float parkingPlaceUV;
	public int gameTime;
	public BalusterInfo[] balusterInfos;

	public ReplayInformation(Vector3 carPosition, Quaternion carRotation, Vector3 trailerPosition, Quaternion trailerRotation,
	                         Quaternion[] wheelsRotation, Quaternion[] trailerWheelsRotation, PathPointState[] pathPointStates,
	                         float pathPointUV, float parkingPlaceUV, int gameTime, BalusterInfo[] balusterInfos)
	{
		this.carPosition = carPosition;
		this.carRotation = carRotation;
		this.trailerPosition = trailerPosition;
		this.trailerRotation = trailerRotation;
		this.wheelsRotation = wheelsRotation;
		this.trailerWheelsRotation = trailerWheelsRotation;
		this.pathPointStates = pathPointStates;
		this.pathPointUV = pathPointUV;
		this.parkingPlaceUV = parkingPlaceUV;
		this.gameTime = gameTime;
		this.balusterInfos = balusterInfos;
	}
}

/// <summary>
/// The recorded frames of a run and a cursor that the replay moves back and forth.
/// </summary>
public class Replay
{
	private List<ReplayInformation> m_Frames = new List<ReplayInformation>();
	private int m_Cursor = -1;

	public void AddReplayInformation(ReplayInformation info)
	{
		m_Frames.Add(info);
		m_Cursor = m_Frames.Count - 1;
	}

	public int CurrentTotalFrame()
	{
		return m_Frames.Count;
	}

	/// <summary>
	/// Puts the cursor on the last frame; null when nothing was recorded.
	/// </summary>
	public ReplayInformation GetTheLastFrameInformation()
	{
		m_Cursor = m_Frames.Count - 1;
		return current();
	}

	/// <summary>
	/// One frame back, stopping at the first.
	/// </summary>
	public ReplayInformation PreviousFrame()
	{
		if (m_Cursor > 0)
			m_Cursor--;
		return current();
	}

	/// <summary>
	/// One frame forward, stopping at the last.
	/// </summary>
	public ReplayInformation NextFrame()
	{
		if (m_Cursor < m_Frames.Count - 1)
			m_Cursor++;
		return current();
	}

	public void StartReplay()
	{
		m_Cursor = m_Frames.Count - 1;
	}

	/// <summary>
	/// Drops the frames after the cursor, so the run goes on from the rewound point.
	/// </summary>
	public void EndReplay()
	{
		if (m_Cursor >= 0 && m_Cursor < m_Frames.Count - 1)
			m_Frames.RemoveRange(m_Cursor + 1, m_Frames.Count - m_Cursor - 1);
	}

	public void Clear()
	{
		m_Frames.Clear();
		m_Cursor = -1;
	}

	private ReplayInformation current()
	{
		if (m_Cursor < 0 || m_Cursor >= m_Frames.Count)
			return null;
		return m_Frames[m_Cursor];
	}
}
