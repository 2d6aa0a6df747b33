// Stand-in for the DataEye SDK's DCEvent: a counted event with its label, printed.
using UnityEngine;

public class DCEvent
{
    public static void onEvent(string eventId, string label)
    {
        Debug.Log("DataEye: onEvent " + eventId + " " + label);
    }
}
