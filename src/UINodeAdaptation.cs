/*
 * Stretches this node horizontally, once on start, to match the screen's aspect ratio against the
 * 1920 by 1080 design size.
 */
using UnityEngine;

public class UINodeAdaptation : MonoBehaviour 
{
	public bool SCALE_X = true;

	static public Vector2 imageVec = new Vector2(1920, 1080);
void Start()
	{
		Camera _camera = transform.root.GetComponentInChildren<Camera>();
		UIRoot _UIRoot = transform.root.GetComponent<UIRoot>();

		Vector3 sc = transform.localScale;
		Debug.Log ("_camera.pixHight = " + _camera.pixelHeight);
		Debug.Log ("_camera.pixWidth = " + _camera.pixelWidth);

		Vector2 vec = new Vector2(imageVec.x, imageVec.y);
		if (_camera.pixelWidth > _camera.pixelHeight) 
		{
			vec.x = _camera.pixelWidth;
			vec.y = _camera.pixelHeight;
		}
		else
		{
			vec.x = _camera.pixelHeight;
			vec.y = _camera.pixelWidth;
		}

		float showMultiple = vec.y/ _UIRoot.activeHeight;
		// Ratio of the screen's long-over-short aspect to 16:9: a 2436 by 1125 screen gives about
		// 1.22 and a 1024 by 768 screen gives 0.75. With SCALE_X off, only values above 1 are
		// applied, so the node is widened but never narrowed.
		float aspectScale = (vec.x*imageVec.y)/(vec.y*imageVec.x);
		if (SCALE_X) 
		{
			sc.x = aspectScale;
		} 
		else if (aspectScale > 1) 
		{
			sc.x = aspectScale;
		}

		transform.localScale = sc;
	}
}
