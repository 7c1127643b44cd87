using System.IO;

// IOUtil.cs
// Text files of the game (paths under Application.persistentDataPath): saving makes the folders.
public static class IOUtil
{
	public static void SaveToFile(string filePath, string text)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(filePath));
		File.WriteAllText(filePath, text);
	}

	// The file's text, or null when there is no such file.
	public static string LoadStringFromFile(string filePath)
	{
		return File.Exists(filePath) ? File.ReadAllText(filePath) : null;
	}

	public static bool ExistsFile(string filePath)
	{
		return File.Exists(filePath);
	}

	public static void RemoveFile(string filePath)
	{
		File.Delete(filePath);
	}
}
