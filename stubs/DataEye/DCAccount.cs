// Stand-in for the DataEye SDK's DCAccount: the player's account id (made once per install), level and tags.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The account id is kept in a file in the save folder, so it stays the same until the app is
/// installed anew.
/// </summary>
public class DCAccount
{
    public const string AccountFileName = "DataEyeAccount.txt";

    public static string getAccountId()
    {
        string path = Path.Combine(Application.persistentDataPath, AccountFileName);
        string accountId;
        if (File.Exists(path))
        {
            accountId = File.ReadAllText(path).Trim();
        }
        else
        {
            accountId = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(path, accountId);
        }
        Debug.Log("DataEye: getAccountId " + accountId);
        return accountId;
    }

    public static void setLevel(int level)
    {
        Debug.Log("DataEye: setLevel " + level);
    }

    public static void addTag(string tag, string subTag)
    {
        Debug.Log("DataEye: addTag " + tag + " " + subTag);
    }
}
