/*
 * Poses a display-only trailer from a recorded replay frame: first the trailer's world pose, then
 * each wheel's local rotation by the index used when recording.
 */
using UnityEngine;

public class PlayerTrailerMode : MonoBehaviour {
	public Transform[] wheels;

	/// <summary>
	/// 直接加载正常回放的信息
	/// </summary>
	/// <param name="replayInfo">Replay info.</param>
	public void SetReplayInfo(ReplayInformation replayInfo)
	{
		this.transform.position = replayInfo.trailerPosition;
		this.transform.rotation = replayInfo.trailerRotation;
		
		for (int i = 0; i < replayInfo.trailerWheelsRotation.Length; i++) {
			wheels[i].localRotation = replayInfo.trailerWheelsRotation[i];
		}
	}
}
