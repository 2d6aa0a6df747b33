// Stand-in for NGUI's UILocalize: sets the UILabel on its object to the localized text of its
// key when it starts and each time it is enabled.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    private void OnEnable()
    {
        OnLocalize();
    }

    private void Start()
    {
        OnLocalize();
    }

    private void OnLocalize()
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        UILabel label = GetComponent<UILabel>();
        if (label != null)
        {
            label.text = Localization.Get(key);
        }
    }
}
