// Stand-in for the DataEye SDK's DCAgent: starts and ends the analytics session; each call is printed.
using UnityEngine;

/// <summary>
/// The SDK's entry point. Nothing is sent anywhere; each call is printed.
/// </summary>
public class DCAgent
{
    private static DCAgent instance = new DCAgent();

    public static DCAgent getInstance()
    {
        return instance;
    }

    public static void setDebugMode(bool debugMode)
    {
        Debug.Log("DataEye: setDebugMode " + debugMode);
    }

    public void initWithAppIdAndChannelId(string appId, string channelId)
    {
        Debug.Log("DataEye: initWithAppIdAndChannelId " + appId + " " + channelId);
    }

    public static void onKillProcessOrExit()
    {
        Debug.Log("DataEye: onKillProcessOrExit");
    }
}
