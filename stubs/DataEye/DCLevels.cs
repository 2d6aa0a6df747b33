// Stand-in for the DataEye SDK's DCLevels: level begin, complete and fail; each call is printed.
using UnityEngine;

public class DCLevels
{
    public static void begin(string levelId)
    {
        Debug.Log("DataEye: level begin " + levelId);
    }

    public static void complete(string levelId)
    {
        Debug.Log("DataEye: level complete " + levelId);
    }

    public static void fail(string levelId, string failPoint)
    {
        Debug.Log("DataEye: level fail " + levelId + " " + failPoint);
    }
}
