// Stand-in for the FPS asset's PlayerWeapons: the player's weapon objects, which of them the save
// says are carried, the weapon in hand, weapon switching and firing the weapon in hand.
using System.Collections.Generic;
using UnityEngine;

public class PlayerWeapons : MonoBehaviour
{
    // A weapon object (with a WeaponBehavior) per weapon ID.
    public GameObject[] weaponOrder = new GameObject[0];

    /// <summary>
    /// Which kind the select presses switch among: close-in (true) or ranged (false).
    /// </summary>
    public bool IsNextCloseInWeapon { get; set; }

    public WeaponBehavior CurrentWeaponBehaviorComponent { get; private set; }

    private WeaponBehavior rangedWeapon;
    private WeaponBehavior closeInWeapon;
    private FPSPlayer fpsPlayer;

    /// <summary>
    /// The ranged weapon last held, else the last carried one in weaponOrder; null when none.
    /// </summary>
    public WeaponBehavior RangedWeapon
    {
        get
        {
            if (rangedWeapon != null && rangedWeapon.haveWeapon)
            {
                return rangedWeapon;
            }
            List<WeaponBehavior> weapons = CarriedWeapons(false);
            return weapons.Count > 0 ? weapons[weapons.Count - 1] : null;
        }
    }

    /// <summary>
    /// The close-in weapon last held, else the last carried one in weaponOrder; null when none.
    /// </summary>
    public WeaponBehavior ColseInWeapon
    {
        get
        {
            if (closeInWeapon != null && closeInWeapon.haveWeapon)
            {
                return closeInWeapon;
            }
            List<WeaponBehavior> weapons = CarriedWeapons(true);
            return weapons.Count > 0 ? weapons[weapons.Count - 1] : null;
        }
    }

    void Start()
    {
        fpsPlayer = GetComponent<FPSPlayer>();
        // The HUD reads the weapon in hand from the first frame on.
        UpdateWeaponsCategory();
        UpdateDefaultWeapon();
    }

    void Update()
    {
        if (CurrentWeaponBehaviorComponent == null)
        {
            return;
        }
        if (fpsPlayer != null && (fpsPlayer.paused || fpsPlayer.hitPoints <= 0))
        {
            return;
        }
        CurrentWeaponBehaviorComponent.UpdateFire(AtomInput.fireHold);
    }

    /// <summary>
    /// Loads each weapon's data and save row: carried when owned and equipped, its saved bullets
    /// filling the magazine first, the rest as ammo.
    /// </summary>
    public void UpdateWeaponsCategory()
    {
        foreach (GameObject goWeapon in weaponOrder)
        {
            WeaponBehavior weapon = goWeapon.GetComponent<WeaponBehavior>();
            weapon.WeaponData = GlobalDataBase.Instance.QueryWeaponDataInRO(weapon.weaponID);
            weapon.ArchiveWeaponData = GlobalDataBase.Instance.QueryWeaponDataInArchive(weapon.weaponID);
            weapon.haveWeapon = weapon.ArchiveWeaponData != null && weapon.ArchiveWeaponData.Count > 0
                && weapon.ArchiveWeaponData.IsEquiped;

            if (weapon.WeaponData != null)
            {
                weapon.bulletsPerClip = weapon.WeaponData.MagCapacity;
                weapon.canZoom = weapon.WeaponData.WeaponType == (int)WeaponType_Enum.SniperRifle;
                // The scope replaces the crosshair.
                weapon.showAimingCrosshair = !weapon.canZoom;
            }

            int bullets = weapon.ArchiveWeaponData != null ? weapon.ArchiveWeaponData.Bullet : 0;
            weapon.bulletsLeft = System.Math.Max(0, System.Math.Min(weapon.bulletsPerClip, bullets));
            weapon.ammo = System.Math.Max(0, bullets - weapon.bulletsLeft);

            if (weapon.haveWeapon)
            {
                Debug.Log("Weapon " + weapon.weaponID + " carried, bullets " + weapon.bulletsLeft + "/" + weapon.ammo);
            }
        }
        GlobalDataBase.Instance.CachedUserData.IsBattleWeaponDirty = false;
    }

    /// <summary>
    /// Takes the ranged weapon in hand, else the close-in one, else the first weapon object (not
    /// carried, so it does not fire) so that there is always a weapon in hand.
    /// </summary>
    public void UpdateDefaultWeapon()
    {
        WeaponBehavior weapon = RangedWeapon;
        if (weapon == null)
        {
            weapon = ColseInWeapon;
        }
        if (weapon == null && weaponOrder.Length > 0)
        {
            weapon = weaponOrder[0].GetComponent<WeaponBehavior>();
        }
        SetCurrentWeapon(weapon);
    }

    /// <summary>
    /// The select presses: step 0 takes the kind IsNextCloseInWeapon names (the one last held of
    /// it), 1 and -1 go to the next or previous carried weapon of that kind.
    /// </summary>
    public void SelectWeapon(int step)
    {
        List<WeaponBehavior> weapons = CarriedWeapons(IsNextCloseInWeapon);
        if (weapons.Count == 0)
        {
            Debug.Log(IsNextCloseInWeapon ? "No close-in weapon carried" : "No ranged weapon carried");
            return;
        }

        WeaponBehavior weapon;
        int index = weapons.IndexOf(CurrentWeaponBehaviorComponent);
        if (step == 0 || index < 0)
        {
            weapon = IsNextCloseInWeapon ? ColseInWeapon : RangedWeapon;
        }
        else
        {
            weapon = weapons[(index + step + weapons.Count) % weapons.Count];
        }
        SetCurrentWeapon(weapon);
    }

    public void GiveAllWeaponsAndAmmo()
    {
        foreach (GameObject goWeapon in weaponOrder)
        {
            WeaponBehavior weapon = goWeapon.GetComponent<WeaponBehavior>();
            weapon.haveWeapon = true;
            if (weapon.WeaponData != null)
            {
                weapon.bulletsLeft = weapon.bulletsPerClip;
                weapon.ammo = weapon.WeaponData.MagCapacity * weapon.WeaponData.MagMax;
            }
        }
        Debug.Log("All weapons and ammo given");
    }

    void SetCurrentWeapon(WeaponBehavior weapon)
    {
        CurrentWeaponBehaviorComponent = weapon;
        if (weapon == null)
        {
            return;
        }
        if (weapon.haveWeapon && weapon.WeaponData != null)
        {
            if (weapon.WeaponData.IsCloseInWeapon())
            {
                closeInWeapon = weapon;
            }
            else
            {
                rangedWeapon = weapon;
            }
        }
        if (fpsPlayer != null)
        {
            fpsPlayer.zoomed = false;
        }
        Debug.Log("Weapon in hand: " + weapon.weaponID);
    }

    // Carried weapons of one kind, in weaponOrder's order; ranged are pistols and rifles.
    List<WeaponBehavior> CarriedWeapons(bool closeIn)
    {
        List<WeaponBehavior> weapons = new List<WeaponBehavior>();
        foreach (GameObject goWeapon in weaponOrder)
        {
            WeaponBehavior weapon = goWeapon.GetComponent<WeaponBehavior>();
            if (!weapon.haveWeapon || weapon.WeaponData == null)
            {
                continue;
            }
            bool isCloseIn = weapon.WeaponData.IsCloseInWeapon();
            bool isRanged = weapon.WeaponData.IsPistolWeapon() || weapon.WeaponData.IsRifleWeapon();
            if ((closeIn && isCloseIn) || (!closeIn && isRanged))
            {
                weapons.Add(weapon);
            }
        }
        return weapons;
    }
}
