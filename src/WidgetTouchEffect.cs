/*
 * Plays a particle effect at each click or touch. One instance is created from the prefab on the
 * first press and reused after that.
 */
using UnityEngine;

public class WidgetTouchEffect : WidgetBase 
{
    public GameObject goEffectPrefab;
	private ParticleSystem[] particles;
	
    public GameObject TouchEffect { get; set; }
    public Camera NGUICamera { get; set; }
	
	private void Start( ) 
	{
	}
	
	private void OnDestroy( ) 
	{
	}
	
	private void Update( ) 
	{
		if(Input.GetMouseButtonDown(0))
		{
            if(TouchEffect == null)
            {
				TouchEffect = MonoBehaviour.Instantiate(goEffectPrefab);
				TouchEffect.transform.parent = this.gameObject.transform;
				particles = TouchEffect.GetComponentsInChildren<ParticleSystem>();
			}
			// Scale is reset to the prefab's, because parenting under this object can change the
			// instance's local scale.
			TouchEffect.transform.localScale = goEffectPrefab.transform.localScale;
            TouchEffect.transform.position = AtomHelper.ConvertMousePosToNGUI(Input.mousePosition);
			for(int i = 0; i < particles.Length; i ++)
			{
				// Rewinding to time 0 restarts the effect even while the previous play is still
				// running.
				particles[i].time = 0.0f;
				particles[i].Play();
			}
		}
	}
}
