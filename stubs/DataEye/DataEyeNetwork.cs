// Stand-in for the DataEye SDK's network side: a hidden object whose coroutines bring the online parameters' answer on a later frame.
using UnityEngine;

/// <summary>
/// Runs DCConfigParams' answer coroutine; it has no behaviour of its own.
/// </summary>
public class DataEyeNetwork : MonoBehaviour
{
}
