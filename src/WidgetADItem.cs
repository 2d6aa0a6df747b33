/*
 * Shows up to six advertisement slots driven by cloud trigger data, each slot keyed by an order
 * string from "1" to "6". Refresh hides the whole widget unless at least one slot is valid, then
 * sets up each slot. When trigger data changes, icons whose cloud version is newer than the
 * archived one are requested. When an image arrives, its version is archived and the icon is
 * reloaded from the cached file. Clicks read the slot back from the GameObject name, so that name
 * must match the order strings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class WidgetADItem : WidgetBase 
{
	public GameObject goADItem1;
	public GameObject goADItem2;
	public GameObject goADItem3;
	public GameObject goADItem4;
	public GameObject goADItem5;
	public GameObject goADItem6;
	
	private void Start( ) 
	{
		// Both subscriptions are removed in OnDestroy. Refresh runs at once so the slots reflect
		// trigger data that is already cached.
		GlobalCloud.Instance.OnTriggerChanged += OnTriggerChanged;
		NetImageHelper.Instance.OnImageChanged += OnImageChanged;
		Refresh();
	}
	
	private void OnDestroy( ) 
	{
        GlobalCloud.Instance.OnTriggerChanged -= OnTriggerChanged;
        NetImageHelper.Instance.OnImageChanged -= OnImageChanged;
	}
	
	private void Update( ) 
	{
	}
	
	private void Refresh( ) 
	{
        CloudTriggerData cachedTriggerData = GlobalCloud.Instance.GetDefaultTriggerData();
        bool isValid = false;
        // The root is shown if any one flag is true. For example, if only IsADValid4 is true, the
        // widget shows with just slot 4 active.
        if (cachedTriggerData.IsADValid1 || cachedTriggerData.IsADValid2 || cachedTriggerData.IsADValid3 || 
            cachedTriggerData.IsADValid4 || cachedTriggerData.IsADValid5 || cachedTriggerData.IsADValid6)
        {
            isValid = true;
        }
        if (goWidgetRoot != null)
        {
            goWidgetRoot.SetActive(isValid);
        }

        RefreshItem(goADItem1, cachedTriggerData.IsADValid1, cachedTriggerData.ADName1, "1");
        RefreshItem(goADItem2, cachedTriggerData.IsADValid2, cachedTriggerData.ADName2, "2");
        RefreshItem(goADItem3, cachedTriggerData.IsADValid3, cachedTriggerData.ADName3, "3");
        RefreshItem(goADItem4, cachedTriggerData.IsADValid4, cachedTriggerData.ADName4, "4");
        RefreshItem(goADItem5, cachedTriggerData.IsADValid5, cachedTriggerData.ADName5, "5");
        RefreshItem(goADItem6, cachedTriggerData.IsADValid6, cachedTriggerData.ADName6, "6");
	}

    /// <summary>
    /// Unassigned slots are skipped. The GameObject is renamed to iconOrder first, because
    /// OnBtnADItemClick maps clicks back through that name. Invalid slots are hidden and get no
    /// icon, label or handler.
    /// </summary>
    private void RefreshItem(GameObject goADItem, bool isValid, string appName, string iconOrder)
    {
        if (goADItem == null) 
        {
            return;
        }
        goADItem.name = iconOrder;
        goADItem.SetActive(isValid);
        if (!isValid)
        {
            return;
        }
        RefreshIcon(iconOrder);
        UILabel appLabel = goADItem.GetComponentInChildren<UILabel>();
        if (GlobalSetting.IsEmptyOrZero(appName))
        {
            appLabel.text = string.Empty;
        }
        else
        {
            appLabel.text = appName;
        }
        // Assigning with = replaces the earlier handler, so repeated Refresh calls don't stack
        // click handlers.
        UIEventListener.Get(goADItem).onClick = OnBtnADItemClick;
    }

    /// <summary>
    /// The slot's icon is replaced only when the cached file for that order already exists on disk.
    /// </summary>
    private void RefreshIcon(string iconOrder)
    {
        CloudTriggerData cachedTriggerData = GlobalCloud.Instance.GetDefaultTriggerData();
        string iconPath = NetImageHelper.Instance.GetIconPath(iconOrder);
        if (File.Exists(iconPath))
        {
            RefreshCachedIcon(iconOrder, iconPath);
        }
        else
        {
        }
    }

    /// <summary>
    /// The new texture starts at the current texture's size, and LoadImage then resizes it to the
    /// image's real size. This requires the UITexture to already have a texture.
    /// </summary>
    private void RefreshCachedIcon(string iconOrder, string iconPath)
    {
        GameObject goADItem = QueryGoADItem(iconOrder);
        if (goADItem == null)
        {
            return;
        }
        UITexture icon = goADItem.GetComponentInChildren<UITexture>(true);
        byte[] textureBytes = File.ReadAllBytes(iconPath);
        Texture2D texture = new Texture2D(icon.mainTexture.width, icon.mainTexture.height);
        texture.LoadImage(textureBytes);
        icon.mainTexture = texture;
    }

    // 版本发生变化：1、读取新配置文件；2、刷新广告图标；
    private void OnTriggerChanged() 
	{
        // A request is sent only when the cloud version is strictly newer: cloud 3 against archive
        // 2 fetches, but equal versions do not. The archive is updated later in OnImageChanged. A
        // slot whose image-changed event never fires keeps its old version and is requested again
        // on the next trigger change.
        ArchiveADData archiveADData = GlobalDataBase.Instance.QueryADDataInArchive();
        CloudTriggerData cachedTriggerData = GlobalCloud.Instance.GetDefaultTriggerData();
        if (cachedTriggerData.ADIconVersion1 > archiveADData.ADIconVersion1)
        {
            NetImageHelper.Instance.GET(cachedTriggerData.ADIcon1, "1");
        }
        if (cachedTriggerData.ADIconVersion2 > archiveADData.ADIconVersion2)
        {
            NetImageHelper.Instance.GET(cachedTriggerData.ADIcon2, "2");
        }
        if (cachedTriggerData.ADIconVersion3 > archiveADData.ADIconVersion3)
        {
            NetImageHelper.Instance.GET(cachedTriggerData.ADIcon3, "3");
        }
        if (cachedTriggerData.ADIconVersion4 > archiveADData.ADIconVersion4)
        {
            NetImageHelper.Instance.GET(cachedTriggerData.ADIcon4, "4");
        }
        if (cachedTriggerData.ADIconVersion5 > archiveADData.ADIconVersion5)
        {
            NetImageHelper.Instance.GET(cachedTriggerData.ADIcon5, "5");
        }
        if (cachedTriggerData.ADIconVersion6 > archiveADData.ADIconVersion6)
        {
            NetImageHelper.Instance.GET(cachedTriggerData.ADIcon6, "6");
        }
        // Refresh runs with whichever icons are already cached. Newer images are applied later
        // through OnImageChanged.
        Refresh();
	}

    /// <summary>
    /// Only the downloaded slot's version is copied into the archive. The whole record is then
    /// saved and that slot's icon reloaded. An unknown order changes no version but still saves the
    /// record.
    /// </summary>
    private void OnImageChanged(string iconOrder)
    {
        CloudTriggerData cachedTriggerData = GlobalCloud.Instance.GetDefaultTriggerData();
        ArchiveADData archiveADData = GlobalDataBase.Instance.QueryADDataInArchive();
        switch (iconOrder)
        {
            case "1":
                archiveADData.ADIconVersion1 = cachedTriggerData.ADIconVersion1;
                break;
            case "2":
                archiveADData.ADIconVersion2 = cachedTriggerData.ADIconVersion2;
                break;
            case "3":
                archiveADData.ADIconVersion3 = cachedTriggerData.ADIconVersion3;
                break;
            case "4":
                archiveADData.ADIconVersion4 = cachedTriggerData.ADIconVersion4;
                break;
            case "5":
                archiveADData.ADIconVersion5 = cachedTriggerData.ADIconVersion5;
                break;
            case "6":
                archiveADData.ADIconVersion6 = cachedTriggerData.ADIconVersion6;
                break;
        }
        GlobalDataBase.Instance.UpdateADDataInArchive(archiveADData);
        RefreshIcon(iconOrder);
    }

    /// <summary>
    /// An unknown slot name or an empty URL does nothing. Otherwise the click is counted under the
    /// slot's SN name before the URL opens.
    /// </summary>
    private void OnBtnADItemClick(GameObject go)
    {
        CloudTriggerData cachedTriggerData = GlobalCloud.Instance.GetDefaultTriggerData();
        string adUrl = string.Empty;
        string adSNName = string.Empty;
        switch (go.name)
        {
            case "1":
                adUrl = cachedTriggerData.ADUrl1;
                adSNName = cachedTriggerData.ADSNName1;
                break;
            case "2":
                adUrl = cachedTriggerData.ADUrl2;
                adSNName = cachedTriggerData.ADSNName2;
                break;
            case "3":
                adUrl = cachedTriggerData.ADUrl3;
                adSNName = cachedTriggerData.ADSNName3;
                break;
            case "4":
                adUrl = cachedTriggerData.ADUrl4;
                adSNName = cachedTriggerData.ADSNName4;
                break;
            case "5":
                adUrl = cachedTriggerData.ADUrl5;
                adSNName = cachedTriggerData.ADSNName5;
                break;
            case "6":
                adUrl = cachedTriggerData.ADUrl6;
                adSNName = cachedTriggerData.ADSNName6;
                break;
        }
        if (string.IsNullOrEmpty(adUrl))
        {
            return;
        }
        GlobalAnalyse.CountEventRecmd(adSNName);
        GlobalPlatformUtil.Instance.OpenUrl(adUrl);
    }

    /// <summary>
    /// Any order other than "1" to "6" yields null, which RefreshCachedIcon treats as nothing to
    /// update.
    /// </summary>
    private GameObject QueryGoADItem(string iconOrder)
    {
        switch (iconOrder)
        {
            case "1":
                return goADItem1;
            case "2":
                return goADItem2;
            case "3":
                return goADItem3;
            case "4":
                return goADItem4;
            case "5":
                return goADItem5;
            case "6":
                return goADItem6;
            default:
                return null;
        }
    }

    /// <summary>
    /// These maps are not used.
    /// </summary>
    private static Dictionary<string, int> orderMap1;

    private static Dictionary<string, int> orderMap2;

    private static Dictionary<string, int> orderMap3;
}
