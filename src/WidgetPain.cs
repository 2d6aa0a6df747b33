/*
 * Flashes a pain overlay when the player is hit. Each hit sets the overlay to full alpha and,
 * after a short hold, fades it out. A new hit cancels a pending fade and restarts the hold.
 */
using UnityEngine;
using System.Collections;

public class WidgetPain : WidgetBase 
{
	public GameObject goPain;
	private GameObject goPlayer;
	private FPSPlayer fpsPlayer;
	
	private void Awake( ) 
	{
	}
	
	private void Start( ) 
	{
        goPlayer = Camera.main.transform.GetComponent<CameraControl>().playerObj;
		fpsPlayer = goPlayer.GetComponent<FPSPlayer>();
		fpsPlayer.OnHitPain += OnHitPain;
	}
	
	private void OnDestroy( ) 
	{
		fpsPlayer.OnHitPain -= OnHitPain;
	}
	
	private void Update( ) 
	{
	}
	
	// 自动隐藏持续事件
	public float autoHideDurTime = 0.6f;
	// 自动隐藏停靠事件
	public float autoHideHoldTime = 0.1f;
	
	public void FadeIn()
	{
		goPain.SetActive(true);
		ShowPain();
		// Stopping by name works only because HidePainDelay starts the coroutine by the same name.
		StopCoroutine("PainFadeOut");
		HidePainDelay();
	}
	
	private void ShowPain()
	{
		TweenAlpha ta = goPain.GetComponent<TweenAlpha>();
		if(ta == null)
		{
			ta = goPain.AddComponent<TweenAlpha>();
		}
		// Disabling any running alpha tween stops it from overwriting the full alpha set next.
		ta.enabled = false;
		UIWidget widget = goPain.GetComponent<UIWidget>();
		widget.alpha = 1;
	}
	
	private void HidePain()
	{
		UIWidget painWidget = goPain.GetComponent<UIWidget>();
		painWidget.alpha = 0;
	}
	
	private void HidePainDelay()
	{
		StartCoroutine("PainFadeOut");
	}
	
	private IEnumerator PainFadeOut()
    {
        // Holds for autoHideHoldTime (0.1 s by default), then fades over autoHideDurTime (0.6 s).
        yield return new WaitForSeconds(autoHideHoldTime);
        AtomHelper.FadeOut(goPain, autoHideDurTime);
    }
	
	/***************************************
	    外部事件
	*****************************************/
	// 受伤
	private void OnHitPain()
	{
		FadeIn();
	}
}
