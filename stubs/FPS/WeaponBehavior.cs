// Stand-in for the FPS asset's WeaponBehavior: one weapon of the player, its data from the game's
// tables, its bullets, and shooting along the camera's ray while fire is held.
using UnityEngine;

public class WeaponBehavior : MonoBehaviour
{
    public delegate void FireShotDelegate();
    /// <summary>
    /// Raised on each shot.
    /// </summary>
    public event FireShotDelegate OnFireShot;

    // Set per weapon object in the scene.
    public string weaponID;
    public bool haveWeapon = false;
    // Bullets held outside the magazine, and in it.
    public int ammo = 0;
    public int bulletsLeft = 0;
    public int bulletsPerClip = 0;
    public bool canZoom = false;
    public bool showAimingCrosshair = true;
    public float range = 100f;
    // Layers the bullets hit (all by default).
    public int bulletMask = ~0;

    public WeaponData WeaponData { get; set; }
    public ArchiveWeaponData ArchiveWeaponData { get; set; }

    private float shotWait = 0;

    /// <summary>
    /// Called each frame by PlayerWeapons on the weapon in hand. FireRate is read as shots per
    /// second, on scaled time, so nothing fires while the game is paused.
    /// </summary>
    public void UpdateFire(bool fireHold)
    {
        if (shotWait > 0)
        {
            shotWait -= Time.deltaTime;
        }
        if (!fireHold || !haveWeapon || WeaponData == null || Time.deltaTime <= 0 || shotWait > 0)
        {
            return;
        }
        shotWait = 1f / System.Math.Max(1, WeaponData.FireRate);
        Fire();
    }

    void Fire()
    {
        // Close-in weapons need no bullets.
        if (!WeaponData.IsCloseInWeapon())
        {
            if (bulletsLeft <= 0)
            {
                Reload();
            }
            if (bulletsLeft <= 0)
            {
                return;
            }
            bulletsLeft--;
        }
        Debug.Log("Weapon " + weaponID + " fires, bullets " + bulletsLeft + "/" + ammo);

        if (OnFireShot != null)
        {
            OnFireShot();
        }

        Transform camTransform = Camera.main.transform;
        RaycastHit hit;
        if (Physics.Raycast(camTransform.position, camTransform.forward, out hit, range, bulletMask))
        {
            CharacterDamage damage = hit.collider.gameObject.GetComponent<CharacterDamage>();
            if (damage == null)
            {
                LocationDamage location = hit.collider.gameObject.GetComponent<LocationDamage>();
                if (location != null && location.AIComponent != null)
                {
                    damage = location.AIComponent.GetComponent<CharacterDamage>();
                }
            }
            if (damage != null)
            {
                damage.ApplyDamage(WeaponData.Attack);
            }
        }

        if (!WeaponData.IsCloseInWeapon() && bulletsLeft <= 0)
        {
            Reload();
        }
    }

    void Reload()
    {
        int count = System.Math.Min(bulletsPerClip - bulletsLeft, ammo);
        if (count <= 0)
        {
            return;
        }
        bulletsLeft += count;
        ammo -= count;
        Debug.Log("Weapon " + weaponID + " reloads, bullets " + bulletsLeft + "/" + ammo);
    }
}
