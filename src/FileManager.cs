using UnityEngine;

public static class FileManager
{
	// The file's path under the app's data folder.
	public static string GetPath(string fileName)
	{
		return Application.persistentDataPath + fileName;
	}
}
