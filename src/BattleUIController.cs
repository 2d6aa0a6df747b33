/*
 * Battle-scene UI controller, found lazily as a singleton, that exposes the battle panel stack and
 * applies the battle frame-rate cap at start.
 */
using Battle;
using UnityEngine;


public class BattleUIController: BaseUIController
{
	private static BattleUIController _instance;
	public static BattleUIController Instance
	{
		get
		{
			if (_instance == null)
			{
				// Scene search runs only while the cached reference is null or destroyed; it
				// yields null if no such component exists.
				_instance = FindObjectOfType<BattleUIController>();
			}
			return _instance;
		}
	}

	// 战斗关卡中会显示的UI界面
	public PanelBattleStack panelStack;
	public PanelBattleStack BattleStack
	{
		get { return panelStack; }
		set { panelStack = value; }
	}	



	void Start () {
		// Sets the app-wide frame-rate target once, when this component starts.
		Application.targetFrameRate = GlobalSetting.Instance.fpsTargetBattle;
	}
	
	
	void Update () {
	}
}
