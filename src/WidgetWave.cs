/*
 * Toggles the wave-complete banner and shows the wave number. ShowWaveNum only ever shows the
 * number, and nothing here hides it.
 */
using UnityEngine;

public class WidgetWave : WidgetBase 
{
	public GameObject goWidgetWaveCompelete;
	public GameObject goWidgetWaveNum;
	public UILabel waveCompeleteLabel;
	public UILabel waveNumLabel;
	
	private void Start( ) 
	{
	}
	
	private void OnDestroy( ) 
	{
	}
	
	private void Update( ) 
	{
	}
	
	public void ShowWaveDone()
	{
        goWidgetWaveCompelete.SetActive(true);
	}
	
	public void HideWaveDone()
	{
        goWidgetWaveCompelete.SetActive(false);
	}
	
	public void ShowWaveNum(int num)
	{
		waveNumLabel.text = num.ToString();
        goWidgetWaveNum.SetActive(true);
	}
}
