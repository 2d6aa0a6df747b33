/*
 * Reveals dialogue lines one at a time. StartPlay hides every line, shows the root and reveals the
 * first line. Each time a typewriter effect finishes, the next line appears after a waitTime
 * pause. The continue button only forwards to OnBtnContinueClicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class WidgetDialogue : WidgetBase 
{
	public delegate void ActionDelegate();
    public ActionDelegate OnBtnContinueClicked;
	public List<TypewriterEffect> slideTriggers = new List<TypewriterEffect>();
	public List<GameObject> goDialogues = new List<GameObject>();
	public GameObject goBtnContinue;
	// 停顿时长
	private float waitTime = 0.6f;
	
	private void Start( ) 
	{
        if (goBtnContinue != null)
        {
            UIEventListener.Get(goBtnContinue).onClick += OnBtnContinueClick;
        }
	}
	
	private void OnDestroy( ) 
	{
	}
	
	private void Update( ) 
	{
	}
	
	private int PlayIndex{set; get;}
	
	public void StartPlay()
	{
		// 默认隐藏所有台词
		foreach(GameObject go in goDialogues)
		{
			go.SetActive(false);
		}
		goWidgetRoot.SetActive(true);
		// 从第1句台词播放开始
		PlayIndex = 0;
		foreach(TypewriterEffect trigger in slideTriggers)
		{
			// Assigning with = means a second StartPlay doesn't add duplicate callbacks.
			trigger.onPlayDone = OnSlideTrigger;
		}
		PlayDialogues(goDialogues);
	}
	
	// 继续按钮
	private void OnBtnContinueClick(GameObject go)
	{
        if (OnBtnContinueClicked != null)
        {
            OnBtnContinueClicked();
        }
	}
	
	/// <summary>
	/// Shows the line at PlayIndex and advances the index. Once every line is shown, further calls
	/// do nothing.
	/// </summary>
	private void PlayDialogues(List<GameObject> dialogues)
	{
		// 播放完毕
		if(dialogues.Count == 0 || PlayIndex >= dialogues.Count)
        {
			return;
		}
		dialogues[PlayIndex].SetActive(true);
		PlayIndex ++;
	}
	
	private void OnSlideTrigger()
	{
        GlobalSetting.Instance.DelayDoActionWithTime(() =>
		{
			PlayDialogues(goDialogues);
		}, waitTime);
	}
}
