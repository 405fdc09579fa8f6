/*
 * Keeps one user file in a folder under the user's documents directory. Awake works out its path
 * once, and the read and write methods then use it as text or bytes. If the folder cannot be
 * created, the flag stays false and every read or write does nothing. All I/O exceptions are
 * ignored.
 */
using System;
using UnityEngine;
using System.IO;


public class UserDataManager : MonoBehaviour {
	public string itsFolderName;
	public string itsFileName;

	private string itsFolderPath;
	private string itsFilePath;
	private bool  itsFileAvailFlag;

	void Awake() {
		string myMyDocFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		bool isMac = (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer);

		string myBaseFolder;
		if (isMac == true) {
			string myMacDocFolder = Path.Combine(myMyDocFolder, "Documents");
			// On Mac, use a Documents subfolder when one exists; otherwise use the same base as
			// other platforms.
			myBaseFolder = (Directory.Exists(myMacDocFolder) == true) ? myMacDocFolder : myMyDocFolder;
		} else {
			myBaseFolder = myMyDocFolder;
		}

		itsFolderPath = Path.Combine(Path.Combine(myBaseFolder,"fenrilix"), itsFolderName);

		// create the folder if it does not exist.
		if(Directory.Exists(itsFolderPath) == false) {
			try {
				Directory.CreateDirectory(itsFolderPath);
			} catch(Exception) {
				// An empty path marks failure, so the check below leaves itsFileAvailFlag false.
				itsFolderPath = "";
			}
		}
		if( itsFolderPath != "" ) {
			itsFilePath = Path.Combine(itsFolderPath, itsFileName);
			itsFileAvailFlag = true;
			// If the file is missing, copy one from the path built without the Documents
			// subfolder. A failed copy is ignored.
			if (isMac == true && File.Exists(itsFilePath) == false) {
				string oldFilePath = Path.Combine(Path.Combine(myMyDocFolder, "fenrilix"), Path.Combine(itsFolderName, itsFileName));
				if (File.Exists(oldFilePath) == true) {
					try {
						File.Copy(oldFilePath, itsFilePath);
					} catch (Exception) {
					}
				}
			}
		}
	}

	public void  WriteString(string theData) {
		if(itsFileAvailFlag == true) {
			try {
				// Replaces the whole file.
				File.WriteAllText(itsFilePath, theData);
			} catch (Exception) {
			}
		}
	}

	public string ReadString() {
		string theData = "";
		if(itsFileAvailFlag == true) {
			try {
				theData = File.ReadAllText(itsFilePath);
			} catch (Exception) {
			}
		}
		return theData;
	}

	public void WriteBytes(byte[] theData) {
		if(itsFileAvailFlag == true) {
			try {
				File.WriteAllBytes(itsFilePath, theData);
			} catch (Exception) {
			}
		}
	}

	public byte[] ReadBytes() {
		byte[] theData = null;
		if (itsFileAvailFlag == true) {
			try {
				// Gives null when the file is unavailable or unreadable, where ReadString gives
				// "".
				theData = File.ReadAllBytes(itsFilePath);
			} catch (Exception) {
			}
		}
		return theData;
	}
}
