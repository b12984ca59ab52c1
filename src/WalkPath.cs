/*
 * Plays the intro camera flyover. Start finds the camera, controller and GUI, hides the UI, turns
 * off camera following and places the camera at the first point of the "Path" iTween path. It then
 * sets the Cruise state and tweens the camera along the path for m_walkTime. OnComplete restores
 * following and the UI, signals that play can begin, loads the camera rotation and deactivates
 * this object. A CameraFade is added here that reads m_walkTime to time its fade.
 */
using UnityEngine;

[AddComponentMenu("NGUI/WalkCircle")]
public class WalkPath : MonoBehaviour
{
		public GameObject m_controller;
		public GameObject m_camera;
		public GameObject    m_gameGUI;
		public Vector3 m_lookAt;
		public float m_walkTime=4f;
	
	void Start ()
	{
				m_camera = GameObject.Find("FollowCamera(Clone)");
				m_controller= GameObject.Find("CarController(Clone)");
				m_gameGUI=GameObject.Find("GameGUI");
				HideUI();
				//关闭相机跟随
				m_camera.GetComponent<FollowCamera>().enabled=false;
				
				
				//获取相机移动路线点
				Vector3[] path=iTweenPath.GetPath("Path");

				//设置相机初始位置
				m_camera.transform.localPosition=path[0];


				//设置跟随位置
				LookAtIt();
				GameStateManager.instance.gameState = GameStateManager.GameState.Cruise;
				Rigidbody cameraBody=m_camera.AddComponent<Rigidbody>();
				// With gravity off, the added body does not pull the camera down while the tween
				// moves it.
				cameraBody.useGravity=false;
		
		//设置相机移动
		if(GameConfig.CarMode == CarMode.SmallCar && GameConfig.Level == 4){//对应K1-7
				// This case omits looktarget, so the camera is not turned toward m_lookAt during
				// the walk.
				iTween.MoveTo(m_camera, iTween.Hash("path", path, "up", m_camera.transform.up,"time", m_walkTime, "oncomplete", "OnComplete", "oncompletetarget", gameObject, "easetype", "linear"));
		}else{
				iTween.MoveTo(m_camera, iTween.Hash("path", path,"looktarget", m_lookAt, "up", m_camera.transform.up, "time", m_walkTime, "oncomplete", "OnComplete", "oncompletetarget", gameObject, "easetype", "linear"));
		}
		
		// AddComponent runs the new component's Start later, so the texture assigned on the next
		// line is in place before CameraFade adds the fade overlay.
		CameraFade cameraFade = gameObject.AddComponent<CameraFade>();
		cameraFade.cameraTexture = Resources.Load("CameraFade/CameraFade", typeof(Texture2D)) as Texture2D;
	}
	[ContextMenu("Look at it!")]
	public void LookAtIt ()
	{
		m_camera.transform.LookAt(m_lookAt);
	}
	public void HideUI ()
	{
		// The controller and GUI may be missing, and any that were not found are skipped.
		if (m_controller != null)
		m_controller.SetActive(false);
		if (m_gameGUI != null)
		m_gameGUI.SetActive(false);
	}
	public void ShowUI ()
	{
		if (m_controller != null)
		m_controller.SetActive(true);
		if (m_gameGUI != null)
		m_gameGUI.SetActive(true);
	}
	void OnGUI ()
	{
	}
	public void OnComplete(){
	//打开摄像机跟随脚本
		m_camera.GetComponent<FollowCamera>().enabled=true;
     	ShowUI();
		// Signals that play can begin only after following and the UI are restored.
		GameUIManager.callback_ReadyForPlay();
          	//获取角度
          	Player.Instance().LoadCameraRotation();
    		// Deactivating this object ends the intro. The CameraFade added to it stops with it.
    		gameObject.SetActive(false);
	}

}
