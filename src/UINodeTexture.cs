/*
 * On awake, fills an empty UITexture with an image decoded from a TextAsset at Resources path
 * Bytes/Texture/ plus name, and does nothing if there is no UITexture, the name is empty or a
 * texture is already set.
 */
using UnityEngine;

public class UINodeTexture : MonoBehaviour {

	public string name;
	
	void Awake () 
	{
		UITexture _ui = gameObject.GetComponent<UITexture>();
		if(_ui==null || name.Equals(string.Empty))
			return ;	
		
		if( _ui.mainTexture == null)
		{
			string path = "Bytes/Texture/" + name;
			TextAsset bindata = (TextAsset)Resources.Load( path, typeof(TextAsset) );
			if(!bindata)
			{
				Debug.LogError ("Can't find path:" + path);
			}
			else
			{
				// LoadImage replaces the 1 by 1 placeholder size with the image's own size.
				Texture2D valueTexture = new Texture2D(1,1);
				valueTexture.LoadImage(bindata.bytes);
				_ui.mainTexture = valueTexture;
			}
			Resources.UnloadUnusedAssets ();
		}
	}
}
