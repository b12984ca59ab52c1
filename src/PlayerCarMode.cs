/*
 * Poses a display-only car from a recorded replay frame, setting its world pose and each wheel's
 * local rotation by the recorded index.
 */
using UnityEngine;

public class PlayerCarMode : MonoBehaviour
{
	public Transform[] wheels;
	/// <summary>
	/// 直接加载正常回放的信息
	/// </summary>
	/// <param name="replayInfo">Replay info.</param>
	public void SetReplayInfo(ReplayInformation replayInfo)
	{
		this.transform.position = replayInfo.carPosition;
		this.transform.rotation = replayInfo.carRotation;

		for (int i = 0; i < replayInfo.wheelsRotation.Length; i++) {
			wheels[i].localRotation = replayInfo.wheelsRotation[i];
		}
	}
}
