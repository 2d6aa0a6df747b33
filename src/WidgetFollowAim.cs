/*
 * Locks the camera onto an enemy under the crosshair and lets go on player input. Each frame
 * WidgetAimBase first calls OnAimEnter, which turns the camera toward AimPoint while locked. It
 * then calls OnAimHit, which locks onto an enemy hit by the ray or releases otherwise. AimPoint is
 * an empty object parented under the locked enemy so it moves with it. The lock state is mirrored
 * onto the mouse-look and player components.
 */
using UnityEngine;

public class WidgetFollowAim : WidgetBase 
{
	public WidgetAimBase widgetAimBase;
	// 描准中心
	public bool aimCenter = false;
	private Transform mainCamTransform;
	private SmoothMouseLook mouseLookComponent;
	private GameObject goPlayer;
	private FPSPlayer fpsPlayer;
	// 移动时是否调整瞄准点
	public bool isAimOnMove = true;
	
	public GameObject AimTargetEnemy { get; set; }
	public Collider AimTargetCollider { get; set; }
	public bool IsAimFollowing { get; set; }
    public GameObject AimPoint{ get; set; }
	
	private void Awake( ) 
	{
	}
	
	private void Start( ) 
	{
        mainCamTransform = Camera.main.transform;
        mouseLookComponent = mainCamTransform.parent.transform.GetComponent<SmoothMouseLook>();
		goPlayer = Camera.main.transform.GetComponent<CameraControl>().playerObj;
		fpsPlayer = goPlayer.GetComponent<FPSPlayer>();
		
		widgetAimBase.OnAimEnter += OnAimEnter;
        widgetAimBase.OnAimHit += OnAimHit;
		// AimPoint starts inactive, parked at the origin under this widget; only its transform is
		// used.
		if(AimPoint == null)
		{
			AimPoint = new GameObject("AimPoint");
		}
		AimPoint.transform.position = Vector3.zero;
		AimPoint.transform.parent = this.gameObject.transform;
		AimPoint.SetActive(false);
	}
	
	private void OnDestroy( ) 
	{
	}
	
	private void Update( ) 
	{
        if (!IsAimFollowing)
        {
            return;
        }
		// 设定跟踪前提，玩家移动改感应器置为false，避免跟踪
		bool isChanged = false;
		// Look input always releases the lock, while movement input releases it only when
		// isAimOnMove is false. Both flags are cleared after each check while locked.
		if(isAimOnMove)
		{
			if(AtomInput.IsAimLookChanged)
			{
				isChanged = true;
			}
		}
		else
		{
			if(AtomInput.IsAimLookChanged
			|| AtomInput.IsAimMoveChanged)
			{
				isChanged = true;
			}
		}
		AtomInput.IsAimLookChanged = false;
		AtomInput.IsAimMoveChanged = false;
		if(isChanged)
		{
			AimFollowRelease();
			return;
		}
    }

    private void OnAimEnter()
    {
        if (!IsAimFollowing)
        {
            return;
        }
        // A locked enemy that died is gone with the aim point under it: the lock is let go, and the
        // raycast below may lock the next enemy.
        if (AimTargetEnemy == null)
        {
            AimFollowRelease();
            return;
        }
        mainCamTransform.LookAt(AimPoint.transform);
    }

    /// <summary>
    /// An enemy hit relocks every frame and moves AimPoint to the new hit, and anything else
    /// releases. The lock therefore holds only while the ray stays on an enemy.
    /// </summary>
    private void OnAimHit(bool isHit, RaycastHit hit)
    {
        if (isHit)
        {
			AI destAI = null;
            if (WidgetAimBase.IsHitEnemy(hit, out destAI))
            {
                AimFollowCatch(destAI.gameObject, hit.collider, hit.point);
                return;
            }
		}
        AimFollowRelease();
    }
	
	public void AimFollowCatch(GameObject aimEnemy, Collider aimCollider, Vector3 hitPoint)
	{
        AimTargetEnemy = aimEnemy;
        AimTargetCollider = aimCollider;
        // With aimCenter set, the point is the collider's transform position instead of the ray's
        // hit point.
        if(aimCenter)
        {
            AimPoint.transform.position = aimCollider.transform.position;
        }
		else
		{
			AimPoint.transform.position = hitPoint;
		}
		// Parenting under the enemy keeps the point moving with it. A destroyed enemy takes
		// AimPoint along with it, which is why AimFollowRelease recreates it.
		AimPoint.transform.parent = AimTargetEnemy.gameObject.transform;
		
		IsAimFollowing = true;
        mouseLookComponent.IsAimFollowing = true;
        fpsPlayer.IsAimFollowing = true;
	}
	
	public void AimFollowRelease()
	{
        AimTargetEnemy = null;
        AimTargetCollider = null;
		// Recreates AimPoint if it was destroyed along with its former parent.
		if(AimPoint == null)
		{
			AimPoint = new GameObject("AimPoint");
			AimPoint.SetActive(false);
		}
		AimPoint.transform.parent = this.gameObject.transform;
		AimPoint.transform.position = Vector3.zero;
		
		IsAimFollowing = false;
        mouseLookComponent.IsAimFollowing = false;
        fpsPlayer.IsAimFollowing = false;
	}
}
