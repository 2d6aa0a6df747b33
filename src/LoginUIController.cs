/*
 * Gives login panels a shared entry point to the login panel stack and the install ad dialog, and
 * applies the login frame rate from GlobalSetting on Start.
 */
using UnityEngine;

public class LoginUIController : BaseUIController {

    private static LoginUIController _instance;
    public static LoginUIController Instance
    {
        get
        {
            // Found lazily on first access and then cached; Unity's equality treats a destroyed
            // controller as null, so a later access searches the scene again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<LoginUIController>();
            }
            return _instance;
        }
    }

    public PanelLoginStack panelStack;
    public PanelLoginStack LoginStack
    {
        set
        {
            panelStack = value;
        }

        get
        {
            return panelStack;
        }
    }

    public WidgetADDialog widgetADDialog;

    private void Start()
    {
        Application.targetFrameRate = GlobalSetting.Instance.fpsTargetLogin;
    }

    void Update()
    {
    }
}
