using UnityEngine;

public class MathTools
{
	/// <summary>
	/// Screen dots per inch; 160 where the screen reports none.
	/// </summary>
	public static float dpi
	{
		get { return Screen.dpi > 0 ? Screen.dpi : 160f; }
	}

	/// <summary>
	/// A screen more than 4 inches high gets the controls drawn twice as big.
	/// </summary>
	public static bool IsBigScreen()
	{
		return Screen.height / dpi > 4;
	}

	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f)
			angle += 360f;
		if (angle > 360f)
			angle -= 360f;
		return Mathf.Clamp(angle, min, max);
	}

	/// <summary>
	/// Mirrors the camera's image left-right (for the rear-view mirrors).
	/// </summary>
	public static void MirrorFlipCamera(Camera camera)
	{
		camera.ResetProjectionMatrix();
		camera.projectionMatrix = camera.projectionMatrix * Matrix4x4.Scale(new Vector3(-1, 1, 1));
	}
}
