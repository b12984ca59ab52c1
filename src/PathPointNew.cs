/*
 * Drives one path marker. Its two renderers are hidden, or shown with the green or red materials
 * that PathPointNew reads from PathManagerNew. Each frame the arrow material's vertical texture
 * scale follows the manager's shared uvScaleValue. Entering the marker with the player car reports
 * its index back to the manager.
 */
using UnityEngine;

/// <summary>
/// 路径锥体脚本
/// </summary>
public class PathPointNew : MonoBehaviour
{
	//路径锥体索引
	public int pathIndex = 0;
	//下方网格的棱形贴图
	public Transform cubeDown = null;
	//箭头部分
	public Transform cubeUV = null;
	//路劲管理脚本
	private PathManagerNew pathManager = null;
	//路径锥体状态
	private PathPointState pathPointState = PathPointState.Hidden;


	public PathManagerNew PathManager
	{
		get
		{
			return pathManager;
		}
		set
		{
			pathManager = value;
		}
	}


	public PathPointState PathPointState
	{
		get
		{
			return pathPointState;
		}
		set
		{
			ReplacePathPointState(value);
		}
	}


	/// <summary>
	/// The arrow material is shared, so every marker using it shows the same scroll. A replay that
	/// restores uvScaleValue also restores the animation.
	/// </summary>
	void Update()
	{
		//箭头部分的UV动画
		SetTextureOffset(cubeUV.GetComponent<Renderer>().sharedMaterial, pathManager.uvScaleValue);
	}

	/// <summary>
	/// 设置路径锥体状态
	/// </summary>
	/// <param name="state">State.</param>
	public void ReplacePathPointState(PathPointState state)
	{
		// The state is stored before the visuals change, so the trigger check and the replay
		// recorder see the new value at once. Hidden only turns the renderers off and leaves the
		// last materials in place.
		pathPointState = state;
		switch (state)
		{
			case PathPointState.Hidden:
				SetHidden();
				break;
			case PathPointState.ShowAndDisabled:
				SetShowAndDisabled();
				break;
			case PathPointState.ShowAndEnabled:
				SetShowAndEnabled();
				break;
		}
	}


	//隐藏状态
	void SetHidden()
	{
		cubeDown.GetComponent<Renderer>().enabled = false;
		cubeUV.GetComponent<Renderer>().enabled = false;
	}
	//显示绿色状态
	void SetShowAndEnabled()
	{
		cubeDown.GetComponent<Renderer>().sharedMaterial = pathManager.GreenDown_Material;
		cubeUV.GetComponent<Renderer>().sharedMaterial = pathManager.GreenUV_Material;
		cubeDown.GetComponent<Renderer>().enabled = true;
		cubeUV.GetComponent<Renderer>().enabled = true;
	}
	//显示红色状态
	void SetShowAndDisabled()
	{
		cubeDown.GetComponent<Renderer>().sharedMaterial = pathManager.RedDown_Material;
		cubeUV.GetComponent<Renderer>().sharedMaterial = pathManager.RedUV_Material;
        cubeDown.GetComponent<Renderer>().enabled = true;
		cubeUV.GetComponent<Renderer>().enabled = true;
	}


	public void SetTextureOffset(Material material, float offset)
	{
		material.SetTextureScale("_MainTex", new Vector2(1f, offset));
	}


	/// <summary>
	/// Only a green (ShowAndEnabled) marker reacts, and only to colliders on the PlayerCar layer.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (pathPointState == PathPointState.ShowAndEnabled && other.gameObject.layer == LayerMask.NameToLayer("PlayerCar"))
		{
			pathManager.sendInformation(pathIndex);
            SoundControl.instance.PlaySound(SoundEnum.TeachOut);
		}
	}
}
