/*
 * Screen-effect page holding a WidgetPain reference, with no behaviour of its own.
 */
using UnityEngine;

public class PanelScreenEffect : PanelBase
{
    // 游戏对象
	public WidgetPain widgetPain;
	
    void Start()
    {

    }

    void OnDestroy()
    {
		
    }

    void Update()
    {

    }
}
