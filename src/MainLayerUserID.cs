/*
 * Shows the user ID stored under the PlayerPrefs key "UserID" in a label, hiding the whole object
 * when none is stored. Awake calls UpdateUserID once, and it can be called again after the stored
 * ID changes.
 */
using UnityEngine;

public class MainLayerUserID : MonoBehaviour
{
	public UILabel _LabelUserID;

	private static MainLayerUserID _instance;
	public static MainLayerUserID instance
	{
		get { return _instance; }
	}
	
	private void Awake()
	{
		_instance = this;
		UpdateUserID ();
	}

	public void UpdateUserID()
	{
		string user_id = PlayerPrefs.GetString ("UserID", null);
		if (string.IsNullOrEmpty (user_id)) 
		{
			this.gameObject.SetActive(false);
		} 
		else 
		{
			this.gameObject.SetActive(true);
			_LabelUserID.text = user_id;
			_LabelUserID.enabled = true;
		}
	}
}
