/*
 * Serializable record linking a Unity asset with an Xcode destination folder; XCodeRelativePath
 * joins XCodePath with FileName, and IsDirectory checks the file-system attributes of FilePath.
 */
using UnityEngine;
using System.IO;

namespace SA.IOSDeploy {
	[System.Serializable]
	public class AssetFile  {


		public bool IsOpen = false;
		public Object Asset;
		public string XCodePath = string.Empty;

		public string FileName {
			get {
				if(Asset == null) return string.Empty;
				else return string.Empty;
			}
		}

		public string FilePath {
			get {
				if(Asset == null) return string.Empty;
				return string.Empty;
			}
		}

		public string XCodeRelativePath {
			get {
				return XCodePath + FileName;
			}
		}

		public bool IsDirectory {
			get {

				// Masking isolates the Directory bit, since other attribute bits can be set
				// alongside it.
				FileAttributes attr = File.GetAttributes(FilePath);
				if((attr & FileAttributes.Directory) == FileAttributes.Directory) {
					return true;
				} else {
					return false;
				}
			}
		}

		
	}
}
