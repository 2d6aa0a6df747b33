/*
 * Shows one dropped item's name and count, then hides itself after holdTime and reports back
 * through OnItemShowDone.
 */
using UnityEngine;

public class WidgetPopupItem : WidgetBase 
{
	public delegate void ActionDelegate(WidgetPopupItem item);
    public ActionDelegate OnItemShowDone;
	public UILabel headLabel;
	public UILabel countLabel;
	public float holdTime = 5.0f;
	
	public DeathDropData ItemData{set; get;}
	public bool IsExpired {set; get;}
	
	private void Awake()
    {
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
        IsDestoryed = true;
    }

    private void Update()
    {
    }
	
	public void Refresh()
	{
		UILocalize localize = headLabel.gameObject.GetComponent<UILocalize>();
		localize.key = ItemData.Name;
		// Toggling UILocalize off and on makes it apply the new key immediately.
		localize.enabled = false;
		localize.enabled = true;
		countLabel.text = "+" + ItemData.dropCount;
        GlobalSetting.Instance.DelayDoActionWithTime(()=>
		{
            Hide();
		}, holdTime);
	}
	
	public void Hide()
	{
        // The delayed Hide can fire after the object is destroyed. IsDestoryed, set in OnDestroy,
        // turns that late call into a no-op.
        if(IsDestoryed)
        {
            return;
        }
		IsExpired = true;
		this.gameObject.SetActive(false);
		if(OnItemShowDone != null)
        {
			OnItemShowDone(this);
		}
	}
}
