using UnityEngine;

/// <summary>
/// The pose of one barrier arm in a replay frame.
/// </summary>
public struct BalusterInfo
{
	public Vector3 position;
	public Quaternion rotation;
}

/// <summary>
/// The barrier arms of a level, recorded in each replay frame and put back when one is loaded.
/// </summary>
public class BalusterManager : MonoBehaviour
{
	public Transform[] m_Balusters;

	private static BalusterManager _instance;
	public static BalusterManager Instance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	public BalusterInfo[] GetInfo()
	{
		BalusterInfo[] infos = new BalusterInfo[m_Balusters.Length];
		for (int i = 0; i < infos.Length; i++)
		{
			infos[i].position = m_Balusters[i].localPosition;
			infos[i].rotation = m_Balusters[i].localRotation;
		}
		return infos;
	}

	public void SetInfo(BalusterInfo[] infos)
	{
		if (infos == null)
			return;
		for (int i = 0; i < infos.Length && i < m_Balusters.Length; i++)
		{
			m_Balusters[i].localPosition = infos[i].position;
			m_Balusters[i].localRotation = infos[i].rotation;
		}
	}
}
