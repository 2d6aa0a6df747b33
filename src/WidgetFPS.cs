/*
 * Counts frames in each Update and, after every interval of unscaled time, shows that count on the
 * label as frames per second.
 */
using UnityEngine;

public class WidgetFPS : WidgetBase
{
	public UILabel fpsLabel;

	private int frames;

	private float timeleft;

	private float currentFPS = 100f;

	private float updateInterval = 1f;

	private void Awake()
	{
	}

	// Use this for initialization
	private void Start()
	{
		timeleft = updateInterval;
	}

	private void OnDestroy()
	{
	}

	private void Update()
	{
		UpdateFPS();
	}

	private void UpdateFPS()
	{
		if (Time.timeScale == 0f)
		{
			return;
		}
		// Dividing by timeScale cancels time scaling; the zero check above avoids dividing by
		// zero.
		timeleft -= Time.deltaTime / Time.timeScale;
		if (timeleft <= 0f)
		{
			// The frame count equals FPS because updateInterval is one second.
			currentFPS = frames;
			timeleft = updateInterval;
			frames = 0;
		}
		frames++;
		fpsLabel.text = "FPS: " + Mathf.FloorToInt(currentFPS);
	}
}
