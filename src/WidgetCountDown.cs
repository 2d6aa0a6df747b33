/*
 * Shows the wave manager's countdown, rounded to whole seconds, only between the countdown-enter
 * and countdown-done events. Both events just set flags that Update reads each frame.
 */
using UnityEngine;

public class WidgetCountDown : WidgetBase 
{
	public UILabel countDownLabel;
	
	private WaveManager waveManager;
	
	public bool CountDownStarted{ get; set; }
	public bool CountDownCompleted{ get; set; }
	
	private void Start( ) 
	{
		waveManager = FindObjectOfType<WaveManager>();
        waveManager.OnCountDownEnter += OnCountDownEnter;
        waveManager.OnCountDownDone += OnCountDownDone;
	}
	
	private void OnDestroy( ) 
	{
        waveManager.OnCountDownEnter -= OnCountDownEnter;
        waveManager.OnCountDownDone -= OnCountDownDone;
	}
	
	private void Update( ) 
	{
		if(!CountDownStarted)
		{
            goWidgetRoot.SetActive(false);
			return;
		}
        if (CountDownCompleted)
        {
            goWidgetRoot.SetActive(false);
            return;
        }
        // Mathf.Round sends halves to the even number, so 2.5 shows 2 and 3.5 shows 4.
        countDownLabel.text = Mathf.Round(waveManager.countDown).ToString();
        goWidgetRoot.SetActive(true);
	}
	
	private void OnCountDownEnter(bool isDone) 
	{
		CountDownStarted = isDone;
	}
	
	private void OnCountDownDone(bool isDone) 
	{
		CountDownCompleted = isDone;
	}
}
