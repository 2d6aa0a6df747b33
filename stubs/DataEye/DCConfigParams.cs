// Stand-in for the DataEye SDK's DCConfigParams: online parameters, read from DataEyeParams.json in the save folder.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The service's online parameters. update() reads the JSON object in DataEyeParams.json
/// (key -> string; a missing file gives no parameters) and, on a later frame as the network
/// answer would come, sends the registered method to the registered object by name.
/// </summary>
public class DCConfigParams
{
    public const string ParamsFileName = "DataEyeParams.json";

    private static Dictionary<string, string> parameters = new Dictionary<string, string>();
    private static string callbackObjectName;
    private static string callbackMethodName;
    private static GameObject goNetwork;

    static DCConfigParams()
    {
        // A fresh world (the host's Engine.Reset) starts with no parameters and no callback.
        Engine.OnReset += delegate()
        {
            parameters = new Dictionary<string, string>();
            callbackObjectName = null;
            callbackMethodName = null;
        };
    }

    public static void setUpdateCallBack(string objectName, string methodName)
    {
        Debug.Log("DataEye: setUpdateCallBack " + objectName + "." + methodName);
        callbackObjectName = objectName;
        callbackMethodName = methodName;
    }

    public static void update()
    {
        Debug.Log("DataEye: update params");
        parameters = ReadParams();

        // The answer arrives on a later frame, from an object that outlives scene changes.
        if (goNetwork == null)
        {
            goNetwork = new GameObject("DataEyeNetwork");
            Object.DontDestroyOnLoad(goNetwork);
        }
        DataEyeNetwork network = goNetwork.GetComponent<DataEyeNetwork>();
        if (network == null)
        {
            network = goNetwork.AddComponent<DataEyeNetwork>();
        }
        network.StartCoroutine(Answer());
    }

    public static string getParameterString(string key, string defaultValue)
    {
        string value;
        if (!parameters.TryGetValue(key, out value))
        {
            value = defaultValue;
        }
        Debug.Log("DataEye: getParameterString " + key + " = " + value);
        return value;
    }

    private static Dictionary<string, string> ReadParams()
    {
        Dictionary<string, string> read = new Dictionary<string, string>();
        string path = Path.Combine(Application.persistentDataPath, ParamsFileName);
        if (!File.Exists(path))
        {
            Debug.Log("DataEye: no online params");
            return read;
        }

        try
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonProperty property in doc.RootElement.EnumerateObject())
                {
                    // A string value is taken as it is; any other value keeps its JSON text.
                    if (property.Value.ValueKind == JsonValueKind.String)
                    {
                        read[property.Name] = property.Value.GetString();
                    }
                    else
                    {
                        read[property.Name] = property.Value.GetRawText();
                    }
                }
            }
        }
        catch (JsonException e)
        {
            Debug.LogWarning("DataEye: bad online params " + e.Message);
        }
        return read;
    }

    private static IEnumerator Answer()
    {
        yield return null;

        Debug.Log("DataEye: params answer, " + parameters.Count + " keys");
        if (string.IsNullOrEmpty(callbackObjectName) || string.IsNullOrEmpty(callbackMethodName))
        {
            yield break;
        }
        GameObject target = GameObject.Find(callbackObjectName);
        if (target == null)
        {
            Debug.LogWarning("DataEye: callback object not found " + callbackObjectName);
            yield break;
        }
        target.SendMessage(callbackMethodName);
    }
}
