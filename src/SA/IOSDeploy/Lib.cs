/*
 * Serializable library entry whose iOSLibrary value comes from the constructor; Name converts it
 * to text through ISD_LibHandler on each read.
 */
using UnityEngine;

namespace SA.IOSDeploy {	
	[System.Serializable]
	public class Lib  {

		public bool IsOpen = false;
		public iOSLibrary Type;
		public bool IsOptional = false;
		
		public Lib( iOSLibrary lib) {
			Type = lib;
		}

		public string Name {
			get {
				return ISD_LibHandler.stringValueOf(Type);
			}
		}
	}

}
