/*
 * Keeps one shared gateway to two SQLite stores through SimpleSQL: dbManagerSys serves read-only
 * game tables and dbManagerUser holds the player's archive. On Awake it opens both, upgrades the
 * archive by copying its tables through dbManagerForUpgrade when the read-only version is newer,
 * then loads the first ArchiveUserData row into CachedUserData. Coin, diamond, soul and Hp change
 * only in that cached row and reach the archive on pause or quit, while weapon and merc counts are
 * written straight to the archive as they change. Skill helpers combine base values with the
 * Param1 or Param2 of the player's current skill level, and the Change methods notify subscribers
 * after each kind of change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleSQL;

public class GlobalDataBase : MonoBehaviour
{
    public delegate void DataChangeAction();          // declare new delegate type
    /// <summary>
    /// Read-only game data: every InRO query and the upgrade version check read from this manager.
    /// </summary>
    public SimpleSQLManager dbManagerSys;
    /// <summary>
    /// The player's archive; all InArchive reads and writes go here.
    /// </summary>
    public SimpleSQLManager dbManagerUser;
    /// <summary>
    /// Opened only while the archive is being upgraded, as the source that DumpDBTmp copies from,
    /// and released again at quit.
    /// </summary>
    public SimpleSQLManager dbManagerForUpgrade;
    public DataChangeAction OnAppChanged;           // instance of delegate type
    public DataChangeAction OnOptionChanged;           // instance of delegate type
    public DataChangeAction OnMoneyChanged;           // instance of delegate type
    public DataChangeAction OnWeaponChanged;           // instance of delegate type
    public DataChangeAction OnMercChanged;           // instance of delegate type
    /// <summary>
    /// Set by the first Awake only; later instances leave it unchanged.
    /// </summary>
    private static GlobalDataBase _instance = null;
    public static GlobalDataBase Instance
    {
        get
        {
            return _instance;

        }
    }
    /// <summary>
    /// The first ArchiveUserData row, loaded once in Awake; currency, Hp and cleanup flags are
    /// edited here and persisted by UpdateUserDataInArchive on pause or quit.
    /// </summary>
    public ArchiveUserData CachedUserData { get; set; }


    void Awake()
    {
        // A second instance logs and returns without opening databases, so it never replaces the
        // instance or its cache.
        if (_instance != null)
        {
            Debug.Log("跳过二次实例化！GlobalDataBase");
            return;
        }
        Debug.Log("实例化 GlobalDataBase");
        _instance = this;
        // InitDB runs first because the archive may need upgrading before its user row is read
        // into the cache.
        InitDB();
        LoadArchiveToCache();
    }


    // Use this for initialization
    void Start()
    {
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Replaces the destination table wholesale: every row in the table named after T is deleted
    /// from to, then all rows of that table read from from are inserted, so the destination ends up
    /// holding exactly the source rows.
    /// </summary>
    private void DumpArchiveTable<T>(SimpleSQLManager from, SimpleSQLManager to) where T : new()
    {

        string tableName = typeof(T).Name;
        string deleteOp = "DELETE FROM " + tableName;
        to.Execute(deleteOp);
        string sqlstr = "SELECT * FROM " + tableName;
        List<T> datasSelect = from.Query<T>(sqlstr);
        to.InsertAll(datasSelect);

        Debug.Log("存档迁移完成！" + tableName);
    }

    /// <summary>
    /// Empties the named archive table through CleanUpTable and passes its result on.
    /// </summary>
    public int CleanUpTableInArchive(string tabelName)
    {
        return CleanUpTable(dbManagerUser, tabelName);
    }

    public T QueryTableInArchive<T>(string sqlStr = "") where T : new()
    {
        return QueryTable<T>(dbManagerUser, sqlStr);
    }

    public T QueryTableInRO<T>(string sqlStr = "") where T : new()
    {
        return QueryTable<T>(dbManagerSys, sqlStr);
    }

    /// <summary>
    /// Returns the first row of the query; with no sqlStr the query is SELECT * over the table
    /// named after T, and a given sqlStr replaces that query entirely rather than extending it. The
    /// success flag from QueryFirstRecord is discarded, so callers only see the returned record.
    /// </summary>
    public T QueryTable<T>(SimpleSQLManager db, string sqlStr = "") where T : new()
    {
        string tableName = typeof(T).Name;
        string queryStrAll = "SELECT * FROM " + tableName;
        if (!String.IsNullOrEmpty(sqlStr))
        {
            queryStrAll = sqlStr;
        }
        bool isSucceed = false;
        T recordData = db.QueryFirstRecord<T>(out isSucceed, queryStrAll);
        return recordData;
    }

    /// <summary>
    /// An empty or null name returns -1 with nothing executed; otherwise every row of the table is
    /// deleted and the value from Execute is returned.
    /// </summary>
    public int CleanUpTable(SimpleSQLManager db, string tabelName)
    {
        if (String.IsNullOrEmpty(tabelName))
        {
            Debug.Log("数据表不存在！" + tabelName);
            return -1;
        }

        string sqlstr = "DELETE FROM " + tabelName;
        int recordsToRemove = db.Execute(sqlstr);
        return recordsToRemove;
    }

    public List<T> QueryTableDatasInArchive<T>(string sqlStr = "") where T : new()
    {
        return QueryTableDatas<T>(dbManagerUser, sqlStr);
    }

    public List<T> QueryTableDatasInRO<T>(string sqlStr = "") where T : new()
    {
        return QueryTableDatas<T>(dbManagerSys, sqlStr);
    }

    /// <summary>
    /// Same query choice as QueryTable, but returns every matching row instead of the first.
    /// </summary>
    public List<T> QueryTableDatas<T>(SimpleSQLManager db, string sqlStr = "") where T : new()
    {
        string tableName = typeof(T).Name;
        string queryStrAll = "SELECT * FROM " + tableName;
        if (!String.IsNullOrEmpty(sqlStr))
        {
            queryStrAll = sqlStr;
        }
        List<T> records = db.Query<T>(queryStrAll);
        return records;
    }

    /// <summary>
    /// Both managers are opened before the version check, since it reads one value from each
    /// database.
    /// </summary>
    private void InitDB()
    {
        dbManagerSys.InitDB();
        dbManagerUser.InitDB();

        int versionNum;
        if (!IsArchiveDBExpire(out versionNum))
        {
            return;
        }
        UpgradeArchiveDB(versionNum);
    }

    /// <summary>
    /// Compares ArchiveDBVersion from the first read-only UserData row with DBVersion in the
    /// archive. For example, read-only 3 and archive 2 returns true with versionNum 3, while equal
    /// or higher archive versions return false. Because QueryDBVersionInArchive yields 0 when no
    /// archive row exists, a missing row counts as outdated whenever the read-only version is above
    /// 0.
    /// </summary>
    private bool IsArchiveDBExpire(out int versionNum)
    {
        versionNum = QueryTableInRO<UserData>().ArchiveDBVersion;
        int archiveDBVersion = QueryDBVersionInArchive();
        if (versionNum > archiveDBVersion)
        {
            Debug.Log("存档版本需要升级！" + archiveDBVersion + "->" + versionNum);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The archive is released before its file is moved to the temporary path, and both managers
    /// are opened afterwards, so dbManagerForUpgrade serves the moved data while dbManagerUser
    /// receives the copies. The version is saved after the dump because the dump replaces the
    /// ArchiveUserData rows, including their DBVersion. dbManagerForUpgrade is released before its
    /// temporary file is deleted.
    /// </summary>
    private void UpgradeArchiveDB(int destVersionNum)
    {
        Debug.Log("所有存档迁移开始！");

        dbManagerUser.ReleaseDB();

        string dbpath = dbManagerUser.GetDBPath();
        string dbpathTmp = dbManagerUser.GetDBPathTmp();
        dbManagerUser.MoveDB(dbpath, dbpathTmp);
        dbManagerForUpgrade.InitDB();
        dbManagerUser.InitDB();

        DumpDBTmp();
        SaveDBVersionInArchive(destVersionNum);

        dbManagerForUpgrade.ReleaseDB();
        dbManagerForUpgrade.DeleteDBFile(dbpathTmp);

        Debug.Log("所有存档迁移完成！");
    }

    /// <summary>
    /// Only these three tables are carried across an upgrade.
    /// </summary>
    private void DumpDBTmp()
    {
        DumpArchiveTable<ArchiveUserData>(dbManagerForUpgrade, dbManagerUser);
        DumpArchiveTable<ArchiveWeaponData>(dbManagerForUpgrade, dbManagerUser);
        DumpArchiveTable<ArchiveMercData>(dbManagerForUpgrade, dbManagerUser);
    }

	/// <summary>
	/// Returns 0 and logs when no ArchiveUserData row is found.
	/// </summary>
	public int QueryDBVersionInArchive()
	{
		string queryCmd = "SELECT DBVersion FROM ArchiveUserData";
		bool isSucceed = false;
        ArchiveUserData userData = dbManagerUser.QueryFirstRecord<ArchiveUserData>(out isSucceed, queryCmd);
        if (isSucceed)
        {
            return userData.DBVersion;
        }
	    Debug.Log("存档数据不存在！" + queryCmd);
		return 0;
	}

	/// <summary>
	/// Reads the first archive user row, sets its DBVersion and writes that row back.
	/// </summary>
	public void SaveDBVersionInArchive(int versionNum)
	{
		ArchiveUserData userData = QueryTableInArchive<ArchiveUserData>();
		userData.DBVersion = versionNum;
		dbManagerUser.UpdateTable(userData);
	}

    /// <summary>
    /// Looks the ID up in PropData, then WeaponData, then MercData and returns the first name
    /// found; an ID found in none of them yields an empty string.
    /// </summary>
    public string QueryNameInRO(string itemID)
    {
        PropData propData = QueryPropDataInRO(itemID);
        if (propData != null)
        {
            return propData.Name;
        }

        WeaponData weaponData = QueryWeaponDataInRO(itemID);
        if (weaponData != null)
        {
            return weaponData.Name;
        }

        MercData mercData = QueryMercDataInRO(itemID);
        if (mercData != null)
        {
            return mercData.Name;
        }

        Debug.Log("物品数据不存在！" + itemID);
        return string.Empty;
    }

    public PropData QueryPropDataInRO(string propID)
    {
        string querydata = "SELECT * FROM PropData WHERE ID = ?;";
        bool isSucceed = false;
        PropData propData = dbManagerSys.QueryFirstRecord<PropData>(out isSucceed, querydata, propID);
        return propData;
    }

    public WeaponData QueryWeaponDataInRO(string weaponID)
    {
        string querydata = "SELECT * FROM WeaponData WHERE WeaponBaseID = ?;";
        bool isSucceed = false;
        WeaponData weaponData = dbManagerSys.QueryFirstRecord<WeaponData>(out isSucceed, querydata, weaponID);
        return weaponData;
    }

    /// <summary>
    /// Returns every read-only weapon whose WeaponType equals the given number.
    /// </summary>
    public List<WeaponData> QueryWeaponDatasInRO(int weaponType)
    {
        string querydata = "SELECT * FROM WeaponData WHERE WeaponType = ?;";
        List<WeaponData> weaponDatas = dbManagerSys.Query<WeaponData>(querydata, weaponType);
        return weaponDatas;
    }

    public MercData QueryMercDataInRO(string mercID)
    {
        string querydata = "SELECT * FROM MercData WHERE ID = ?;";
        bool isSucceed = false;
        MercData mercData = dbManagerSys.QueryFirstRecord<MercData>(out isSucceed, querydata, mercID);
        return mercData;
    }

    /// <summary>
    /// Skill rows are keyed by ID and level together, so each level of a skill has its own row.
    /// </summary>
    public SkillData QuerySkillDataInRO(string skillID, int level)
    {
        string querydata = "SELECT * FROM SkillData WHERE ID = ? AND Level = ?;";
        bool isSucceed = false;
        SkillData skillData = dbManagerSys.QueryFirstRecord<SkillData>(out isSucceed, querydata, skillID, level);
        return skillData;
    }

    public void UpdateUserDataInArchive(ArchiveUserData archiveData)
    {
        dbManagerUser.UpdateTable(archiveData);
    }

    /// <summary>
    /// An existing weapon with the same WeaponBaseID gains one count and is updated; otherwise the
    /// given record is inserted and committed. Both paths return true.
    /// </summary>
    bool AddWeaponDataInArchive(ArchiveWeaponData archiveData)
    {
        ArchiveWeaponData weaponData = QueryWeaponDataInArchive(archiveData.WeaponBaseID);
        if (weaponData != null)
        {
            weaponData.Count++;
            Debug.Log("增加既有武器" + archiveData.ToString());
            dbManagerUser.UpdateTable(weaponData);
            return true;
        }
        Debug.Log("插入新武器" + archiveData.ToString());
        dbManagerUser.Insert(archiveData);
        dbManagerUser.Commit();
        
        return true;
    }

    public ArchiveWeaponData QueryWeaponDataInArchive(string weaponID)
    {
        string querydata = "SELECT * FROM ArchiveWeaponData WHERE WeaponBaseID = ?;";
        bool isSucceed = false;
        ArchiveWeaponData weaponData = dbManagerUser.QueryFirstRecord<ArchiveWeaponData>(out isSucceed, querydata, weaponID);
        return weaponData;
    }

    public void UpdateWeaponDataInArchive(ArchiveWeaponData archiveData)
    {
        dbManagerUser.UpdateTable(archiveData);
    }

    /// <summary>
    /// Same pattern as the weapon version, keyed by ID: an existing merc gains one count, otherwise
    /// the record is inserted and committed.
    /// </summary>
    bool AddMercDataInArchive(ArchiveMercData archiveData)
    {
        ArchiveMercData mercData = QueryMercDataInArchive(archiveData.ID);
        if (mercData != null)
        {
            mercData.Count++;
            Debug.Log("新增佣兵数量=" + mercData.Count + "/" + archiveData.ID);
            dbManagerUser.UpdateTable(mercData);
            return true;
        }
        dbManagerUser.Insert(archiveData);
        dbManagerUser.Commit();
        return true;
    }

    public ArchiveMercData QueryMercDataInArchive(string mercID)
    {
        string querydata = "SELECT * FROM ArchiveMercData WHERE ID = ?;";
        bool isSucceed = false;
        return dbManagerUser.QueryFirstRecord<ArchiveMercData>(out isSucceed, querydata, mercID);
    }

    public List<ArchiveMercData> QueryMercDatasInArchive()
    {
        return QueryTableDatasInArchive<ArchiveMercData>();
    }



    public void UpdateMercDataInArchive(ArchiveMercData archiveData)
    {
        dbManagerUser.UpdateTable(archiveData);
    }

    public ArchiveSkillData QuerySkillDataInArchive(string skillID)
    {
        string querydata = "SELECT * FROM ArchiveSkillData WHERE ID = ?;";
        bool isSucceed = false;
        return dbManagerUser.QueryFirstRecord<ArchiveSkillData>(out isSucceed, querydata, skillID);
    }

    public void UpdateSkillDataInArchive(ArchiveSkillData archiveData)
    {
        dbManagerUser.UpdateTable(archiveData);
    }

    public ArchiveADData QueryADDataInArchive()
    {
        return QueryTableInArchive<ArchiveADData>();
    }

    public void UpdateADDataInArchive(ArchiveADData archiveData)
    {
        dbManagerUser.UpdateTable(archiveData);
    }

    //////cache

    public void ChangeApp()
    {
        // Each Change method calls its delegate only when at least one handler is attached.
        if (OnAppChanged != null)
        {
            OnAppChanged();
        }
    }

    public void ChangeOption()
    {
        if (OnOptionChanged != null)
        {
            OnOptionChanged();
        }
    }

    public void ChangeMoney()
    {
        if (OnMoneyChanged != null)
        {
            OnMoneyChanged();
        }
    }

    public void ChangeWeapon()
    {
        if (OnWeaponChanged != null)
        {
            OnWeaponChanged();
        }
    }

    public void ChangeMerc()
    {
        if (OnMercChanged != null)
        {
            OnMercChanged();
        }
    }

    void OnApplicationQuit()
    {
        // A second instance holds no cache and does not own the DBs.
        if (_instance != this)
        {
            return;
        }
        // ChangeApp runs before the save, so changes that handlers make to CachedUserData are
        // included in what gets written.
        Debug.Log("退出游戏，保存进度！");
        ChangeApp();
        UpdateUserDataInArchive(CachedUserData);
        // Each manager is released only when its reference is set.
        if (dbManagerSys != null)
        {
            dbManagerSys.ReleaseDB();
        }
        if (dbManagerForUpgrade != null)
        {
            dbManagerForUpgrade.ReleaseDB();
        }
        if (dbManagerUser != null)
        {
            dbManagerUser.ReleaseDB();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only a pause, not a resume, writes the cache, and only on the instance that owns it.
        if (pauseStatus && _instance == this)
        {
            Debug.Log("暂停游戏，保存进度！");
            ChangeApp();
            UpdateUserDataInArchive(CachedUserData);
        }
    }

    /// <summary>
    /// A set IsDeathCleanUp flag triggers the death reset immediately after loading, and that reset
    /// clears the flag in the cache.
    /// </summary>
    public void LoadArchiveToCache()
    {
        CachedUserData = QueryTableInArchive<ArchiveUserData>();
        if (CachedUserData.IsDeathCleanUp)
        {
            DeathCleanUp();
        }
    }


    //////////prop

    public bool AddProp(string itemID, int itemCount)
    {
        // Negative amounts are rejected, while zero is accepted. itemCount sets the amount only
        // for the three currencies; any other ID is looked up as a read-only weapon, then as a
        // merc, and grows by one per call. An ID that is neither returns false.
        if (itemCount < 0)
        {
            return false;
        }
        switch(itemID)
        { 
            case PropData.PROP_ID_COIN:
                CachedUserData.Coin += itemCount;
                ChangeMoney();
                return true;
            case PropData.PROP_ID_DIAMOND:
                CachedUserData.Diamond += itemCount;
                ChangeMoney();
                return true;
            case PropData.PROP_ID_SOUL:
                CachedUserData.Soul += itemCount;
                ChangeMoney();
                return true;
            default:
                WeaponData weaponData = QueryWeaponDataInRO(itemID);
                if(weaponData != null)
                {
                    // Overload resolution picks the private WeaponData version, which builds a new
                    // archive record before the ArchiveWeaponData version adds it.
                    AddWeaponDataInArchive(weaponData);
                    ChangeWeapon();
                    return true;
                }

                MercData mercData = QueryMercDataInRO(itemID);
                if(mercData != null)
                {
                    AddMercDataInArchive(mercData);
                    ChangeMerc();
                    return true;
                }
                return false;
        }
    }

    /// <summary>
    /// New weapons start at level 1, equipped, with a count of 1 and full ammo.
    /// </summary>
    private void AddWeaponDataInArchive(WeaponData weaponData)
    {
        ArchiveWeaponData archiveData = new ArchiveWeaponData();
        archiveData.WeaponBaseID = weaponData.WeaponBaseID;
        archiveData.Level = 1;
        archiveData.IsEquiped = true;
        archiveData.Count = 1;
        WeaponBulletFillFull(archiveData, weaponData);
        AddWeaponDataInArchive(archiveData);
    }

    /// <summary>
    /// New mercs start at level 1 with a count of 1 and are not equipped.
    /// </summary>
    private void AddMercDataInArchive(MercData mercData)
    {
        ArchiveMercData archiveData = new ArchiveMercData();
        archiveData.ID = mercData.ID;
        archiveData.Level = 1;
        archiveData.IsEquiped = false;
        archiveData.Count = 1;
        AddMercDataInArchive(archiveData);
    }

    /// <summary>
    /// Ammo is MagCapacity times the skill-boosted MagMax; for example capacity 12, MagMax 3 and a
    /// Magazine_Carrier Param1 of 1 give 12 * 4 = 48 bullets.
    /// </summary>
    private void WeaponBulletFillFull(ArchiveWeaponData archiveData, WeaponData weaponData)
    {
        
        archiveData.Bullet = weaponData.MagCapacity * GetMagMaxWithSkill(weaponData.MagMax);
        Debug.Log("强制填满子弹 " + archiveData.ToString());
    }


    /// <summary>
    /// Currencies fail without change when the balance is below itemCount, otherwise they are
    /// reduced by itemCount. Weapons and mercs are looked up in the archive, weapon first, and lose
    /// exactly one unit whatever itemCount is; a count below 1 fails. Rows that reach 0 stay in the
    /// table.
    /// </summary>
    public bool CostProp(string itemID, int itemCount)
    {
        if (itemCount < 0)
        {
            return false;
        }
        switch (itemID)
        {
            case PropData.PROP_ID_COIN:
                if (CachedUserData.Coin < itemCount)
                    {
                        return false;
                    }
                
                    CachedUserData.Coin -= itemCount;
                    ChangeMoney();
                    return true;
            case PropData.PROP_ID_DIAMOND:
                if (CachedUserData.Diamond < itemCount)
                    {
                        return false;
                }

                CachedUserData.Diamond -= itemCount;
                    ChangeMoney();
                    return true;
            case PropData.PROP_ID_SOUL:
                if (CachedUserData.Soul < itemCount)
                    {
                        return false;

                }
                CachedUserData.Soul -= itemCount;
                    ChangeMoney();
                    return true;
            default:
                ArchiveWeaponData archiveData = QueryWeaponDataInArchive(itemID);
                if (archiveData != null)
                {
                        if (archiveData.Count < 1)
                        {
                        return false;
                        }
                        else
                        {
                        archiveData.Count--;
                        UpdateWeaponDataInArchive(archiveData);
                        ChangeWeapon();
                        }
                        return true;
                }
                else
                {
                    ArchiveMercData archiveMercData = QueryMercDataInArchive(itemID);
                    if(archiveMercData != null)
                    {
                            if (archiveMercData.Count < 1)
                            {
                            return false;
                            }
                            else
                            {
                            
                            archiveMercData.Count--;
                            UpdateMercDataInArchive(archiveMercData);
                            ChangeMerc();
                            }
                            return true;
                    }
                }
                return false;
        }
    }

    /// <summary>
    /// There is no negative check here, so any itemCount of 0 or less succeeds for a currency or an
    /// owned item. An ID found in neither archive table returns false.
    /// </summary>
    public bool IsPropEnough(string itemID, int itemCount)
    {
        switch (itemID)
        {
            case PropData.PROP_ID_COIN:
                return CachedUserData.Coin >= itemCount;
            case PropData.PROP_ID_DIAMOND:
                return CachedUserData.Diamond >= itemCount;
            case PropData.PROP_ID_SOUL:
                return CachedUserData.Soul >= itemCount;
            default:
                ArchiveWeaponData archiveData = QueryWeaponDataInArchive(itemID);
                if (archiveData != null)
                {
                    return archiveData.Count >= itemCount;
                }
                else
                {
                    ArchiveMercData archiveMercData = QueryMercDataInArchive(itemID);
                    if (archiveMercData != null)
                    {
                        return archiveMercData.Count >= itemCount;
                    }
                }
                return false;
        }
    }

    /// <summary>
    /// Unknown IDs report 0 instead of failing.
    /// </summary>
    public int QueryPropAmount(string itemID)
    {
        switch (itemID)
        {
            case PropData.PROP_ID_COIN:
                return CachedUserData.Coin;
            case PropData.PROP_ID_DIAMOND:
                return CachedUserData.Diamond;
            case PropData.PROP_ID_SOUL:
                return CachedUserData.Soul;
            default:
                ArchiveWeaponData archiveData = QueryWeaponDataInArchive(itemID);
                if(archiveData != null)
                {
                    return archiveData.Count;
                }
                else
                {
                    ArchiveMercData archiveMercData = QueryMercDataInArchive(itemID);
                    if (archiveMercData != null)
                    {
                        return archiveMercData.Count;
                    }
                    
                }
                return 0;
        }
    }

    /// <summary>
    /// Every ID defaults to a cap of 99, grenades included. Aid is 5 plus the Emergency_Station
    /// Param1 (5 + 2 = 7 for a Param1 of 2), and revive is capped at 1.
    /// </summary>
    public int QueryPropAmountMax(string itemID)
    {
        int ret = 99;
        switch (itemID)
        {
            case PropData.PROP_ID_GRENADE:
                break;
            case PropData.PROP_ID_AID:
                ret = GetAidAmountMaxWithSkill(5);
                break;

            case PropData.PROP_ID_REVIVE:
                ret = 1;
                break;
        }
        return ret;
    }

    /// <summary>
    /// Currencies always count as equipped. A weapon row that is present but unequipped still falls
    /// through to the merc check.
    /// </summary>
    public bool IsPropEquiped(string itemID)
    {
        switch (itemID)
        {
            case PropData.PROP_ID_COIN:
                return true;
            case PropData.PROP_ID_DIAMOND:
                return true;
            case PropData.PROP_ID_SOUL:
                return true;
            default:
                ArchiveWeaponData archiveData = QueryWeaponDataInArchive(itemID);
                if (archiveData != null && archiveData.IsEquiped)
                {   
                    return true;
                }
                else
                {
                    ArchiveMercData archiveMercData = QueryMercDataInArchive(itemID);
                    if (archiveMercData != null && archiveMercData.IsEquiped)
                    {
                        return true;
                    }
                }
                return false;
        }
    }


    /// <summary>
    /// The price is taken before the item is added, and AddProp's result is ignored, so true is
    /// returned once payment succeeds even if itemID matches nothing.
    /// </summary>
    public bool BuyItem(string priceID, int priceCount,string itemID, int itemCount)
    {
        if (!CostProp(priceID, priceCount))
        {
            return false;
        }
        AddProp(itemID, itemCount);
        return true;
    }

    /// <summary>
    /// Clears owned mercs and weapons, grants the starter knife and pistol, then empties the
    /// pistol's ammo. The pistol lookup needs the pistol ID to exist in read-only WeaponData so
    /// that AddProp created its archive row. Currencies are left as they are.
    /// </summary>
    public void TutorialCleanUp()
    {
        Debug.Log("首次进入清空数据！");
        string tableNameInArchive = typeof(ArchiveMercData).Name;
        CleanUpTableInArchive(tableNameInArchive);
        tableNameInArchive = typeof(ArchiveWeaponData).Name;
        CleanUpTableInArchive(tableNameInArchive);

        AddProp(PropData.PROP_ID_START_KNIFE, 1);
        AddProp(PropData.PROP_ID_START_PISTOL, 1);

        ArchiveWeaponData archiveData = QueryWeaponDataInArchive(PropData.PROP_ID_START_PISTOL);
        archiveData.Bullet = 0;
        UpdateWeaponDataInArchive(archiveData);

    }

    /// <summary>
    /// Hp is refilled to the skill maximum, coin and day count drop to 0, and soul is cut to what
    /// Soul_Guardian preserves. IsDeathBoot is set and IsDeathCleanUp cleared, though only in the
    /// cache until the next save. Owned mercs and weapons are wiped and the starter knife and
    /// pistol are granted again.
    /// </summary>
    public void DeathCleanUp()
    {
        Debug.Log("死亡清空所有数据！");
        CachedUserData.Hp = GetHpMaxWithSkill(GlobalSetting.Instance.maxHp);
        CachedUserData.Coin = 0;
        CachedUserData.Soul = GetSoulLeftWithSkill();
        CachedUserData.DayCount = 0;
        CachedUserData.IsDeathBoot = true;
        CachedUserData.IsDeathCleanUp = false;
        string tableNameInArchive = typeof(ArchiveMercData).Name;
        CleanUpTableInArchive(tableNameInArchive);
        tableNameInArchive = typeof(ArchiveWeaponData).Name;
        CleanUpTableInArchive(tableNameInArchive);

        AddProp(PropData.PROP_ID_START_KNIFE, 1);
        AddProp(PropData.PROP_ID_START_PISTOL, 1);

    }

    private void TestClean()
    {
        string queryOp = "DELETE FROM ArchiveMercData;";
        dbManagerUser.Execute(queryOp);
    }


    /// <summary>
    /// The revive item is not one of the currency cases, so CostProp looks it up in the archive
    /// weapon and merc tables and removes one unit before Hp is refilled.
    /// </summary>
    public bool Revive()
    {
        if(!CostProp (PropData.PROP_ID_REVIVE, 1))
        {
            return false;
        }
        CachedUserData.Hp = GetHpMaxWithSkill(GlobalSetting.Instance.maxHp);
        return true;
    }

    public bool IsFullHp()
    {
        return CachedUserData.Hp >= GetHpMaxWithSkill(GlobalSetting.Instance.maxHp);
    }


    /// <summary>
    /// Needs an archive skill row for skillID and a read-only SkillData row at that row's level;
    /// Param1 comes from the read-only row.
    /// </summary>
    public int GetSkillParam1(string skillID)
    {
        int skillLevel = QuerySkillDataInArchive(skillID).Level;
        return QuerySkillDataInRO(skillID, skillLevel).Param1;
    }

    public int GetSkillParam2(string skillID)
    {
        int skillLevel = QuerySkillDataInArchive(skillID).Level;
        return QuerySkillDataInRO(skillID, skillLevel).Param2;
    }

    public int GetMagCapacityWithSkill(int num)
    {
        return num + GetSkillParam1(SkillData.SKILL_Bullet_Storm);
    }

    public int GetMagMaxWithSkill(int num)
    {
        return num + GetSkillParam1(SkillData.SKILL_Magazine_Carrier);
    }

    public int GetAttkWithSkill(int num)
    {
        return num + GetSkillParam1(SkillData.SKILL_Assault_Force);
    }

    /// <summary>
    /// Spread shrinks by Param1 percent and is clamped at 0: 10 with Param1 30 gives 10 * 70 / 100
    /// = 7, while Param1 120 would give -2 and returns 0.
    /// </summary>
    public float GetShotSpreadPercentWithSkill(float num)
    {
        float shotSpread = num * (100 - GetSkillParam1(SkillData.SKILL_Calm_Hunter)) / 100;
        if (shotSpread <= 0)
        {
            shotSpread = 0;
        }
        return shotSpread;
    }

    /// <summary>
    /// Healing starts from a base of 20 and adds the Medic_Expert Param1.
    /// </summary>
    public int GetAidPointWithSkill()
    {
        return 20 + GetSkillParam1(SkillData.SKILL_Medic_Expert);
    }


    public int GetAidAmountMaxWithSkill(int num)
    {
        return num + GetSkillParam1(SkillData.SKILL_Emergency_Station);
    }

    public int GetHpMaxWithSkill(int num)
    {
        return num + GetSkillParam1(SkillData.SKILL_Good_Health);
    }

    /// <summary>
    /// Defence comes only from the Iron_Skin skill, with no base value.
    /// </summary>
    public int GetDefWithSkill()
    {
        return GetSkillParam1(SkillData.SKILL_Iron_Skin);
    }

    /// <summary>
    /// The kept soul is the Soul_Guardian Param1 but never more than the current Soul, so 50 with
    /// Soul 30 gives 30. DeathCleanUp assigns this to Soul, so dying never raises it.
    /// </summary>
    public int GetSoulLeftWithSkill()
    {
        int ret = GetSkillParam1(SkillData.SKILL_Soul_Guardian);
        if (ret > CachedUserData.Soul)
        {
            ret = CachedUserData.Soul;
        }
        return ret;
    }

    public int GetSoulPercentWithSkill()
    {
        return GetSkillParam1(SkillData.SKILL_Soul_Absorber);
    }

    public int GetCoinPercentWithSkill()
    {
        return GetSkillParam1(SkillData.SKILL_Cash_Printer);
    }

    public int GetMercAttkWithSkill()
    {
        return GetSkillParam1(SkillData.SKILL_Merc_Force);
    }

    /// <summary>
    /// Same percentage reduction and zero clamp as the player spread, driven by Merc_Commando.
    /// </summary>
    public float GetMercShotSpreadPercentWithSkill(float num)
    {
        float shotSpread = num * (100 - GetSkillParam1(SkillData.SKILL_Merc_Commando)) / 100;
        if (shotSpread <= 0)
        {
            shotSpread = 0;
        }
        return shotSpread;
    }

    /// <summary>
    /// Returns num unchanged; no skill affects the grenade cap.
    /// </summary>
    public int GetGrenadeAmountMaxWithSkill(int num)
    {
        return num;
    }

    /// <summary>
    /// Merc_Leader stores the cost in Param1 and the bullets recovered in Param2.
    /// </summary>
    public int GetRecoverBulletCost()
    {
        return GetSkillParam1(SkillData.SKILL_Merc_Leader);
    }

    public int GetRecoverBulletWithSkill()
    {
        return GetSkillParam2(SkillData.SKILL_Merc_Leader);
    }
    /// <summary>
    /// Vampire_Spirit uses the same split: Param1 is the cost and Param2 the Hp recovered.
    /// </summary>
    public int GetRecoverHpCost()
    {
        return GetSkillParam1(SkillData.SKILL_Vampire_Spirit);
    }

    public int GetRecoverHpWithSkill()
    {
        return GetSkillParam2(SkillData.SKILL_Vampire_Spirit);
    }
}
