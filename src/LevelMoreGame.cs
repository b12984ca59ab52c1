using UnityEngine;
using XQPlugins;

/// <summary>
/// Link to more games; shown only when a more-games URL is set, as MainLayerMoreGame.
/// </summary>
public class LevelMoreGame : MonoBehaviour
{
	public static LevelMoreGame _instance;

	public static LevelMoreGame instance
	{
		get { return _instance; }
	}
	
	private void Awake()
	{
		_instance = this;
		
		UIEventListener.Get (this.gameObject).onClick = onClick;
	}

	private void Start()
	{
		if (!string.IsNullOrEmpty (XQMoreGame.instance.url)) 
		{
			gameObject.SetActive(true);		
		} 
		else 
		{
			gameObject.SetActive(false);		
		}
	}

	public void onClick(GameObject obj)
	{
		XQPopUpRate.instance.openMoreGame (XQMoreGame.instance.url);
	}
}
