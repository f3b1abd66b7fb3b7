/*
 * Holds the login data and deletes save data: either the single file named by a hashed fixed key,
 * or the whole save directory with its contents.
 */
using System.IO;
using ElbeRix.Unity.IO;

public class LocalData
{
    public LocalData()
    {
		this.LoginData = new LoginData();
	}

	public LoginData LoginData { get; private set; }

	public static void DeleteFile(bool isAll = false)
	{
		if (isAll)
		{
			Directory.Delete(ClientDefine.SaveDataDirPath, true);
		}
		else
		{
			File.Delete(FilePath);
		}
	}

	private static string FilePath
	{
		get { return Path.Combine(ClientDefine.SaveDataDirPath, MCEncryptHelper.ToHashKey("savedata")); }
	}
}
