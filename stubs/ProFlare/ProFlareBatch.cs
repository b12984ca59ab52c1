// Stand-in for the ProFlare asset's ProFlareBatch (the asset is not available here): a plain lens-flare renderer
// that remembers its cameras; nothing is drawn.
using UnityEngine;

public class ProFlareBatch : MonoBehaviour
{
	/// <summary>The camera that renders the flares.</summary>
	public Camera FlareCamera;

	/// <summary>The game camera whose view the flares follow.</summary>
	public Camera GameCamera;

	/// <summary>How many times the batch was rebuilt.</summary>
	public int refreshCount;

	public void SwitchCamera(Camera newCamera)
	{
		GameCamera = newCamera;
	}

	public void ForceRefresh()
	{
		refreshCount++;
	}
}
