/*
 * Serializable entry pairing a name with a FlagType value and an IsOpen toggle that starts true.
 */
using UnityEngine;

namespace SA.IOSDeploy {
	[System.Serializable]
	public class Flag  {

	
		public string Name;
		public FlagType Type;
		public bool IsOpen = true;
	}

}
