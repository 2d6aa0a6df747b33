/*
 * Base class for one shop entry. It shows price, owned state and the equipped toggle from the
 * global database, and wires the buy and equip buttons to virtual handlers that subclasses fill
 * in. Subclasses buy through BuyItem and, after a change, call OnChangeParentSend so the owning
 * category can redraw.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    /// <summary>
    /// Bullet purchase modes used by ShopItemWeapon: one magazine's worth, or a refill to capacity.
    /// </summary>
    public enum BulletBuyTypes
    {
        None = 0,
        BuyOneMag = 1,
        BuyFull = 2
    }

    /// <summary>
    /// Set by the parent; it stays null when no parent assigns it, so every caller checks it before
    /// invoking.
    /// </summary>
    public delegate void ActionChangeParent();
    public ActionChangeParent OnChangeParentSend;

    public UISprite priceIcon;
    public UILabel priceLabel;
    public GameObject goBtnBuy;
    public GameObject goBtnEquip;
    public GameObject goHave;
    public GameObject goNotHave;
    public ShopItemData itemData = new ShopItemData();

    void Start()
    {
        LoadBtns();
    }
    void Update()
    {

    }

    /// <summary>
    /// Virtual so ShopItemWeapon can attach its magazine buttons after these. Handlers are added
    /// with +=, so a second call attaches them twice.
    /// </summary>
    public virtual void LoadBtns()
    {
        if (goBtnBuy != null)
        {
            UIEventListener.Get(goBtnBuy).onClick += OnBtnBuyClick;
        }
        if (goBtnEquip != null)
        {
            UIEventListener.Get(goBtnEquip).onClick += OnBtnEquipClick;
        }
    }

    public virtual void Refresh()
    {
        if (priceIcon != null)
        {
            priceIcon.spriteName = itemData.priceID;
        }
        if (priceLabel != null)
        {
            priceLabel.text = itemData.priceCount.ToString();
        }

        // "Owned" means a prop amount above zero for the item's ID. Both markers must be assigned
        // for either one to change.
        if (goHave != null && goNotHave != null)
        {
            int amount = GlobalDataBase.Instance.QueryPropAmount(itemData.ID);
            if(amount > 0)
            {
                goHave.SetActive(true);
                goNotHave.SetActive(false);
            }
            else
            {
                goHave.SetActive(false);
                goNotHave.SetActive(true);
            }
        }

        if (goBtnEquip != null)
        {
            UIToggle uitoggle = goBtnEquip.GetComponent<UIToggle>();
            if (uitoggle != null)
            {
                if (GlobalDataBase.Instance.IsPropEquiped(itemData.ID))
                {
                    uitoggle.value = true;
                }
                else
                {
                    uitoggle.value = false;
                }
            }
        }
    }

    public virtual void OnBtnBuyClick(GameObject go)
    {

    }

    public virtual void OnBtnEquipClick(GameObject go)
    {

    }

    //--Common
    public bool BuyItem(ShopItem item)
    {
        // Uses the item argument rather than this, passing its price currency, price amount, item
        // ID and count to the database purchase. The returned bool is the purchase result.
        ShopItemData itemData = item.itemData;
        return GlobalDataBase.Instance.BuyItem(itemData.priceID, itemData.priceCount, itemData.ID, itemData.count);
    }
}
