/*
 * Keeps a single GlobalComponent object alive across scene loads: the first instance is marked
 * DontDestroyOnLoad, and any later copy destroys its whole GameObject, including everything
 * attached to it.
 */
using UnityEngine;

public class GlobalComponent : MonoBehaviour
{
    private static GlobalComponent _instance = null;
    public static GlobalComponent Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Debug.Log("跳过二次实例化！GlobalComponent");
            Destroy(this.gameObject);
            return;
        }
        Debug.Log("实例化 GlobalComponent");
        _instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
