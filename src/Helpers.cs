/*
 * Joins a file name onto the app's persistent or data folder with a slash.
 */
using UnityEngine;

public static class Helpers {

	public static string formatLocalPersistentUrlToRead (string fileName) {
		return "file://" + Application.persistentDataPath + "/" + fileName;
	}

	public static string formatLocalPersistentUrlToWrite (string fileName) {
		return Application.persistentDataPath + "/" + fileName;
	}

	public static string formatLocalUrlToWrite (string fileName) {
		return Application.dataPath + "/" + fileName;
	}
}
