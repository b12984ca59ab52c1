/*
 * Covers the end of the camera walk with a fade overlay. Start reads the walk time from the
 * WalkPath on the same object and schedules FadeIn. FadeIn, FadeOut and Disable then chain through
 * Invoke, each step's delay matching the previous fade.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	public Texture2D cameraTexture;

	public GameObject    m_flare;
	public GameObject    m_cameraFade;
	public float m_fadeInTime = 1f;
	public float m_fadeOutTime = 0.5f;

	void Start ()
	{
		float walkTime=GetComponent<WalkPath>().m_walkTime;
		iTween.CameraFadeAdd(cameraTexture,200);
		m_flare = GameObject.Find("ProFlareSetup(Clone)");
		m_cameraFade = GameObject.Find("iTween Camera Fade");
		// With the defaults, a 4 s walk starts FadeIn at 3 s, is fully covered at 4 s and clears
		// again at 4.5 s.
		Invoke("FadeIn",walkTime-m_fadeInTime);
	}

	public void FadeIn(){
		m_flare.SetActive(false);
		iTween.CameraFadeTo(1f,m_fadeInTime);
		Invoke("FadeOut",m_fadeInTime);
	
	}
	public void FadeOut(){
		m_flare.SetActive(true);
		iTween.CameraFadeTo(0f,m_fadeOutTime);
		Invoke("Disable",m_fadeOutTime);
	}
	public void Disable(){
		m_cameraFade.SetActive(false);
	}
}
