/*
 * More-games button that shows itself in Start only when XQMoreGame has a non-empty URL, and on
 * click passes that URL to XQPopUpRate.openMoreGame.
 */
using UnityEngine;
using XQPlugins;

public class MainLayerMoreGame : MonoBehaviour
{
	public static MainLayerMoreGame _instance;
	
	public static MainLayerMoreGame instance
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
