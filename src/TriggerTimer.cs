using UnityEngine;

/// <summary>
/// Marker component that GlobalSetting.AddTriggerTimer puts on an object once; nothing in the
/// game calls into it, so it holds no behaviour.
/// </summary>
public class TriggerTimer : MonoBehaviour
{
}
