// Stand-in for the iTween asset's iTweenPath: a named list of world points, found by name.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };

	static readonly List<iTweenPath> sPaths = new List<iTweenPath>();

	void Awake()
	{
		if (!sPaths.Contains(this)) sPaths.Add(this);
	}

	void OnDestroy()
	{
		sPaths.Remove(this);
	}

	/// <summary>The nodes of the active path with that name (any case), or null.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		sPaths.RemoveAll(p => !p);
		foreach (iTweenPath p in sPaths)
		{
			if (p.enabled && p.gameObject.activeInHierarchy && string.Equals(p.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
				return p.nodes.ToArray();
		}
		Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}
}
