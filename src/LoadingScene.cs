/*
 * Loading-screen behaviour that shows the Chinese label, starts an asynchronous load of the scene
 * named in curScene, and logs the load's progress each frame until it finishes.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour {
	
	public static string    curScene;
	private AsyncOperation 	m_Async;
	
	public GameObject m_Obj_EN;
	public GameObject m_Obj_CN;

	private Camera _camera;

	void Awake()
	{
		m_Obj_EN.SetActive(false);
		m_Obj_CN.SetActive(true);
	}
	
	void Start()
	{
		m_Async = null;
		StartCoroutine(loadScene());
	}
	
	IEnumerator loadScene()
	{
		// curScene must already be set, as GameTools.LoadLevel does, before this scene starts.
		m_Async = Application.LoadLevelAsync(curScene);
		yield return m_Async;
	}
	
	public void Update()
	{
		if (m_Async == null) 
		{
			return ;
		}
		
		if( !m_Async.isDone) 
		{
			Debug.Log( "%: " + m_Async.progress * 100);
		}
	}
}
