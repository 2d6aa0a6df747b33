/*
 * Each frame, casts a ray from the main camera along its view direction, limited by the current
 * weapon's range and bullet mask. OnAimEnter fires first, before the ray is cast. OnAimHit then
 * receives the hit flag and hit data. The static IsHitEnemy helpers decide whether a hit is an
 * enabled, non-friendly AI.
 */
using UnityEngine;

public class WidgetAimBase : WidgetBase 
{
	private Transform mainCamTransform;
	private GameObject goPlayer;
	private FPSPlayer fpsPlayer;

    public delegate void AimDelegate();
	public AimDelegate OnAimEnter;
    public delegate void HitDelegate(bool isHit, RaycastHit hit);
    public HitDelegate OnAimHit;
	
	private void Awake( ) 
	{
	}
	
	private void Start( ) 
	{
        mainCamTransform = Camera.main.transform;
        goPlayer = Camera.main.transform.GetComponent<CameraControl>().playerObj;
        fpsPlayer = goPlayer.GetComponent<FPSPlayer>();
	}
	
	private void OnDestroy( ) 
	{
	}
	
	private void Update( ) 
	{
        if (OnAimEnter != null)
        {
            OnAimEnter();
        }
        WeaponBehavior weapon = fpsPlayer.PlayerWeaponsComponent.CurrentWeaponBehaviorComponent;
        Ray ray = new Ray(mainCamTransform.position, mainCamTransform.forward);
        RaycastHit hit;
        bool isHit = Physics.Raycast(ray, out hit, weapon.range, weapon.bulletMask);
        if (OnAimHit != null)
        {
            // When isHit is false, hit holds default values, so subscribers must check isHit
            // before reading it.
            OnAimHit(isHit, hit);
        }
	}

    public static bool IsHitEnemy(RaycastHit hit)
    {
        AI ai;
        return IsHitEnemy(hit, out ai);
    }

    /// <summary>
    /// Only colliders on layer 13 are considered. A collider with CharacterDamage yields its own
    /// AI; one with LocationDamage yields the AI it references. hitDest is filled even for a
    /// friendly or disabled AI, but the result is true only for an enabled, non-friendly one.
    /// </summary>
    public static bool IsHitEnemy(RaycastHit hit, out AI hitDest)
    {
        hitDest = null;
        bool isHitEnemy = false;
        int layer = hit.collider.gameObject.layer;
        if (layer != 13)
        {
            return isHitEnemy;
        }
        if (hit.collider.gameObject.GetComponent<CharacterDamage>())
        {
            hitDest = hit.collider.gameObject.GetComponent<AI>();
            if (hitDest.enabled && !hitDest.IsFriendly())
            {
                isHitEnemy = true;
            }
        }
        else if (hit.collider.gameObject.GetComponent<LocationDamage>())
        {
            hitDest = hit.collider.gameObject.GetComponent<LocationDamage>().AIComponent;
            if (hitDest.enabled && !hitDest.IsFriendly())
            {
                isHitEnemy = true;
            }
        }
        return isHitEnemy;
    }
}
