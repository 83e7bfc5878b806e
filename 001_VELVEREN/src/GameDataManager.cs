/*
 * Holds the player's save data and the game's level and weapon tables for the whole app, and
 * answers lookups on them. The save lives in selfData and most setters write it to persistent
 * storage as JSON at once; InitPlayerData reads it back. During replay, SelfData hands out a
 * separate clone, so replay changes stay apart from the save. The call order the code relies on
 * is: InitGameData reads the engine config and derives the A/B group; InitPlayerData stamps that
 * group and the device id into the save; InitLevelData loads the level file that the group
 * selects; Init, InitEnemyData and the level lookups come after. The current level number and the
 * special-level flag decide which level table each lookup reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.IO;
using OBTETIA.Util;
using AW.Protobuf;



public class GameDataManager : UnityAllScenesSingleton<GameDataManager>
{
#region 存档相关
    /// <summary>
    /// 通用存档文件路径
    /// </summary>
    static string backupsPath = "UserData.json";
    /// <summary>
    /// 关卡存档文件路径
    /// </summary>
    public static string[] levelDataPathByte = new string[] { "levelDataB_XM", "levelDataB_XM2", "levelDataB_XM3" };//分别是 正式黄色 普通色 方形
    /// <summary>
    /// 武器存档文件路径
    /// </summary>
    public static string weaponDataPath = "weaponData.json";
    /// <summary>
    /// 存储用户存档
    /// </summary>
    PlayerData selfData;//用户存档
    /// <summary>
    /// Replay copy of selfData. SelfData builds it lazily and SetTempSelfData replaces it; nothing
    /// in this class writes it to disk.
    /// </summary>
    PlayerData tempSelfData;
    /// <summary>
    /// Result status recorded for a replayed level, read only through TempLevelStatus.
    /// </summary>
    LevelStatus tempLevelStatus;
    /// <summary>
    /// Weapon level list given to SetTempSelfData. It is the caller's list object itself, not a
    /// copy.
    /// </summary>
    List<int> tempWeaponLevelList;
    /// <summary>
    /// Outside replay this returns the live save. In replay it returns tempSelfData, cloning
    /// selfData on first use, so readers see replay values and the real save stays untouched. The
    /// setters below write selfData directly, not through this.
    /// </summary>
    public PlayerData SelfData
    {
        get
        {
            if (!GlobalManager.Instance.IsReplay)
            {
                return selfData;
            }
            else
            {
                if (tempSelfData == null)
                {
                    tempSelfData = selfData.Clone() as PlayerData;
                }
                return tempSelfData;
            }
        }
    }
    public bool TempLevelStatus
    {
        get
        {
            // True only when the recorded status equals LevelState_finish; any other value,
            // including an unset one, gives false.
            if (tempLevelStatus == AW.Protobuf.LevelStatus.LevelState_finish)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public List<int> TempWeaponLevelList
    {
        get
        {
            return tempWeaponLevelList;
        }
    }
    public void SetTempSelfData(LevelStatus levelStatus)
    {
        tempLevelStatus = levelStatus;
    }
    /// <summary>
    /// Prepares the replay copy. It clones the save, overwrites id and group, empties the weapon
    /// list, adds only weaponID with the given levels, selects that weapon and reseeds
    /// UnityEngine.Random. It sets currChooseLevel directly rather than through SetCurrChooseLevel,
    /// so isChoosingSpecialLevel keeps its previous value.
    /// </summary>
    public void SetTempSelfData(int id, int group, int level, int weaponID, List<int> weaponLevel, int randomSeed, int designWidth, int designHeight)
    {
        tempSelfData = selfData.Clone() as PlayerData;
        tempSelfData.ID = id.ToString();
        tempSelfData.UserGroup = group;
        currChooseLevel = level;
        tempSelfData.WeaponList.Clear();
        WeaponLevelList wl = new WeaponLevelList(weaponID);
        tempWeaponLevelList = weaponLevel;
        // Levels are copied element by element into the new entry, so wl.LevelList and
        // tempWeaponLevelList are separate lists.
        for (int i = 0; i < weaponLevel.Count; i++)
        {
            wl.LevelList.Add(weaponLevel[i]);
        }
        tempSelfData.WeaponList.Add(wl);//先全部解锁
        tempSelfData.ChooseWeapon = weaponID;
        SetRandomSeed(randomSeed);
    }

    /// <summary>
    /// Parses an underscore-separated event string into named fields. The first part goes through
    /// int.Parse as a LevelEvent, which throws if it is not an integer. Each later position maps to
    /// a fixed key by event type, and missing positions get defaults. For example, a camera event
    /// string with three parts fills 移动类型 and 跟随目标标号 from the string, sets 持续时间 and 触发时机 to "-1",
    /// and sets offsetX, offsetY and 延时时间 to "0".
    /// </summary>
    public static Dictionary<string, string> LevelEventAnalysis(string levelEvent)
    {
        Dictionary<string, string> eventDic=new Dictionary<string, string>();
        // Empty input yields only 事件类型 "0", the same result as an unrecognised type in the default
        // branch.
        if (levelEvent == string.Empty)
        {
            eventDic.Add("事件类型", "0");
            return eventDic;
        }
        string[] events = levelEvent.Split('_');
        switch ((LevelEvent)int.Parse(events[0]))
        {
            case LevelEvent.Survivor_Move_Event:
                eventDic.Add("事件类型", events[0]);
                if (events.Length < 2)
                    eventDic.Add("幸存者标号", "-1");
                else
                    eventDic.Add("幸存者标号", events[1]);
                if (events.Length < 3)
                    eventDic.Add("在第几个敌人刷新后触发", "-1");
                else
                    eventDic.Add("在第几个敌人刷新后触发", events[2]);
                if (events.Length < 4)
                    eventDic.Add("移动到的点", "-1");
                else
                    eventDic.Add("移动到的点", events[3]);
                break;
            case LevelEvent.Camera_Move_Event:
                eventDic.Add("事件类型", events[0]);
                if (events.Length < 2)
                    eventDic.Add("移动类型", "-1");
                else
                    eventDic.Add("移动类型", events[1]);
                if (events.Length < 3)
                    eventDic.Add("跟随目标标号", "-1");
                else
                    eventDic.Add("跟随目标标号", events[2]);
                if (events.Length < 4)
                    eventDic.Add("持续时间", "-1");
                else
                    eventDic.Add("持续时间", events[3]);
                if (events.Length < 5)
                    eventDic.Add("触发时机", "-1");
                else
                    eventDic.Add("触发时机", events[4]);
                if (events.Length < 6)
                    eventDic.Add("offsetX", "0");
                else
                    eventDic.Add("offsetX", events[5]);
                if (events.Length < 7)
                    eventDic.Add("offsetY", "0");
                else
                    eventDic.Add("offsetY", events[6]);
                if (events.Length < 8)
                    eventDic.Add("延时时间", "0");
                else
                    eventDic.Add("延时时间", events[7]);
                break;
            case LevelEvent.Scene_Trigger_Event:
                eventDic.Add("事件类型", events[0]);
                if (events.Length < 2)
                    eventDic.Add("事件名称", "-1");
                else
                    eventDic.Add("事件名称", events[1]);
                if (events.Length < 3)
                    eventDic.Add("参数", "-1");
                else
                    eventDic.Add("参数", events[2]);
                if (events.Length < 4)
                    eventDic.Add("参数222", "-1");
                else
                    eventDic.Add("参数222", events[3]);
                if (events.Length < 5)
                    eventDic.Add("触发时机", "-1");
                else
                    eventDic.Add("触发时机", events[4]);
                // Unlike the camera event, a missing delay here defaults to "-1" rather than "0".
                if (events.Length < 6)
                    eventDic.Add("延时时间", "-1");
                else
                    eventDic.Add("延时时间", events[5]);
                break;
            default:
                eventDic.Add("事件类型", "0");
                break;
        }
        return eventDic;
    }
    /// <summary>
    /// 设置玩家UUID
    /// </summary>
    /// <param name="ID">Identifier.</param>
    public void SetPlayerID(string ID)
    {
        selfData.ID = ID;
        SaveUserDataList();
    }
    /// <summary>
    /// Sets the furthest level to the given value, even if it is lower than the stored one, and
    /// keeps the best star count at index MaxLevelCount - 1. MaxLevelCount must be at least 1 and
    /// within LevelGradeList.
    /// </summary>
    public void SetPlayerMaxLevelCount(int MaxLevelCount, int starCount)
    {
        selfData.MaxLevelCount = MaxLevelCount;
        if (selfData.LevelGradeList[MaxLevelCount - 1] < starCount)
        {
            selfData.LevelGradeList[MaxLevelCount - 1] = starCount;
        }
        SaveUserDataList();
    }
    /// <summary>
    /// Records a clear of currChooseLevel; special levels return at once without saving. The
    /// furthest level grows by exactly one when the chosen level is beyond it. With MaxLevelCount
    /// 4, clearing level 5 or level 7 both give 5. Replaying level 3 leaves it at 4 and only raises
    /// index 2 if the new star count is higher.
    /// </summary>
    public void SetPlayerMaxLevelCount(int starCount)
    {
        if (isChoosingSpecialLevel)
            return;
        Debug.Log("Startcount:" + starCount);
        if (selfData.MaxLevelCount < currChooseLevel)
        {
            selfData.MaxLevelCount++;
        }
        if (selfData.LevelGradeList[currChooseLevel - 1] < starCount)
        {
            selfData.LevelGradeList[currChooseLevel - 1] = starCount;
        }
        SaveUserDataList();
    }
    public int GetMaxLevelCount()
    {
        return selfData.MaxLevelCount;
    }
   


   


    /// <summary>
    /// 重置玩家数据
    /// </summary>
    public void ReSetSelfData()
    {
        // Replaces the save with constructor defaults and writes it out. LevelGradeList is then
        // empty until Init pads it again.
        selfData = new PlayerData();
        SaveUserDataList();
    }

    /// <summary>
    /// 设置玩家设置-是不是低端机
    /// </summary>
    /// <param name="lowPhone"></param>
    public void SetPlayerLowPhone(int lowPhone)
    {
        // The log labels 0 as high and every other value as low, even though the stored field
        // distinguishes three tiers.
        selfData.LowPhone = lowPhone;
        Debug.Log("set at phone is :" + (lowPhone == 0 ? "hight" : "low"));
        SaveUserDataList();
    }

    /// <summary>
    /// 设置玩家设置-是不是低端机
    /// </summary>
    /// <returns>0高端 1中端 2低端</returns>
    public int GetPlayerLowPhone()
    {
        return selfData.LowPhone;
    }

    /// <summary>
    /// 设置玩家的关卡进度上限
    /// </summary>
    /// <param name="levelCount">第几关</param>
    /// <param name="starCount">得星数量</param>
    public void SetPlayerdata(int levelCount, int starCount)
    {
        // Uses levelCount as a 0-based index, unlike SetPlayerMaxLevelCount which subtracts one,
        // and overwrites the stored stars even when the new count is lower.
        selfData.LevelGradeList[levelCount] = starCount;
        SaveUserDataList();
    }

    /// <summary>
    /// 设置玩家可操作的武器
    /// </summary>
    /// <param name="ID"></param>
    public void SetPlayerWeaponList(int ID)
    {
        // A weapon already owned is only logged and not saved; a new one starts with four zero
        // entries in its level list.
        bool hasWeapon = false;
        foreach (WeaponLevelList weapon in selfData.WeaponList)
        {
            if (weapon.WeaponID == ID)
            {
                hasWeapon = true;
            }
        }
        if (hasWeapon)
        {
            Debug.LogError("weapon id:" + ID + " has contains in list！");
            return;
        }

        WeaponLevelList list = new WeaponLevelList(ID);
        list.LevelList.Add(0);
        list.LevelList.Add(0);
        list.LevelList.Add(0);
        list.LevelList.Add(0);
        selfData.WeaponList.Add(list);
        SaveUserDataList();
    }

    /// <summary>
    /// 检测当前武器列表包不包含武器
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public bool CheckWeaponListByID(int ID)
    {
        foreach (WeaponLevelList weapon in selfData.WeaponList)
        {
            if (weapon.WeaponID == ID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 得到武器列表
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public List<int> GetPlayerWeaponListByID(int ID)
    {
        // Reads through SelfData, so in replay it searches the replay copy. A found list is
        // returned itself, so changes to it alter the held data. A missing weapon gets a fresh
        // list of four zeros that is not stored.
        foreach (WeaponLevelList weapon in SelfData.WeaponList)
        {
            if (weapon.WeaponID == ID)
            {
                return weapon.LevelList;
            }
        }
        List<int> list = new List<int>();
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        return list;
    }

    /// <summary>
    /// 设置当前玩家可选择的武器
    /// </summary>
    /// <param name="ID"></param>
    public void SetPlayerChooseWeapon(int ID)
    {
        selfData.ChooseWeapon = ID;
        SaveUserDataList();
    }

    public void SetPlayerSecondChooseWeapon(int ID)
    {
        selfData.ChooseSecondWeapon = ID;
        SaveUserDataList();
    }

    public void SetCoins(int coins)
    {
        // coins is a delta added to the balance, so negative values spend. A negative total is
        // only logged and is still saved.
        selfData.Coins += coins;
        if (selfData.Coins < 0)
        {
            Debug.LogError("set coins error！now is :" + selfData.Coins + " Add is ");
        }
        SaveUserDataList();
    }

    public int GetBestWeaponID()
    {
        // Returns the highest weapon id owned, or 0 when the list is empty or holds no id above 0.
        int bestID = 0;
        foreach (WeaponLevelList weapon in selfData.WeaponList)
        {
            if (weapon.WeaponID > bestID)
            {
                bestID = weapon.WeaponID;
            }
        }
        return bestID;
    }

    public int GetCoins()
    {
        return selfData.Coins;
    }

    public bool GetNeedStartBeignnerLevel()
    {
        return selfData.NeedStartBeginnerLevel;
    }

    public void BeginnerLevelEnd()
    {
        // A fresh PlayerData sets this back to true.
        selfData.NeedStartBeginnerLevel = false;
        SaveUserDataList();
    }

    /// <summary>
    /// 用户存档默认数值
    /// </summary>

    [Serializable]
    public class PlayerData
    {
        /// <summary>
        /// SaveUserDataList and LoadUserDataList serialize this class with JsonUtility, so the
        /// public fields are what the save file holds.
        /// </summary>
        public string ID;//唯一标识符
        public int MaxLevelCount;//玩家的最高关卡数
        /// <summary>
        /// Index 0 is level 1. Init pads the list with zeros up to the total level count, and
        /// SetPlayerMaxLevelCount keeps the highest star count per level.
        /// </summary>
        public List<int> LevelGradeList;//每个关卡的游戏成绩，0-3
        public int UserLevel;//玩家等级
        public List<WeaponLevelList> WeaponList;//玩家拥有的武器列表
        public int ChooseWeapon;//玩家当前选择的功能性武器
        public int ChooseSecondWeapon;//玩家当前选择的功能性武器

        public int CurrPage;//玩家最高级的页数
        public int LowPhone;//0:高端机(正常渲染)1:中端机(也是正常渲染)2:高端机(降低渲染)
        public int UserGroup;//玩家所属的组
        public string Version;//玩家的版本号

        public int Coins; //玩家的金币
        public bool NeedStartBeginnerLevel; //是不是需要打开指引关卡

        /// <summary>
        /// Defaults for a new or reset save and the starting object of each clone.
        /// </summary>
        public PlayerData()
        {
            ID = string.Empty;
            MaxLevelCount = 0;
            LevelGradeList = new List<int>();
            UserLevel = 0;
            WeaponList = new List<WeaponLevelList>();
            ChooseWeapon = 1;
            ChooseSecondWeapon = 10;
            CurrPage = 1;
            LowPhone = 0;
            UserGroup = -1;
            Version = string.Empty;
            Coins = 0;
            NeedStartBeginnerLevel = true;
        }

        /// <summary>
        /// Deep copy: both lists are rebuilt and each WeaponLevelList is cloned, so edits to the
        /// copy, as in replay, leave the original unchanged.
        /// </summary>
        public object Clone()
        {
            PlayerData inst = new PlayerData();
            inst.ID = ID;
            inst.MaxLevelCount = MaxLevelCount;
            inst.LevelGradeList = new List<int>();
            for (int i = 0; i < LevelGradeList.Count; i++)
            {
                inst.LevelGradeList.Add(LevelGradeList[i]);
            }
            inst.UserLevel = UserLevel;
            inst.WeaponList = new List<WeaponLevelList>();
            for (int i = 0; i < WeaponList.Count; i++)
            {
                WeaponLevelList wl = new WeaponLevelList();
                wl = (WeaponLevelList)WeaponList[i].Clone();
                inst.WeaponList.Add(wl);
            }
            inst.ChooseWeapon = ChooseWeapon;
            inst.ChooseSecondWeapon = ChooseSecondWeapon;
            inst.CurrPage = CurrPage;
            inst.LowPhone = LowPhone;
            inst.UserGroup = UserGroup;
            inst.Version = Version;
            inst.Coins = Coins;
            inst.NeedStartBeginnerLevel = NeedStartBeginnerLevel;
            return inst;
        }

        /// <summary>
        /// Debug summary; LevelGradeList and LowPhone are not included.
        /// </summary>
        public override string ToString()
        {
            return "UserID:" + ID
                + "\nMaxLevelCount:" + MaxLevelCount
                + "\nUserLevel:" + UserLevel
                + "\nWeaponCount:" + WeaponList.Count
                + "\nChooseWeapon:" + ChooseWeapon
                + "\nChooseSecondWeapon:" + ChooseSecondWeapon
                + "\nCurrPage:" + CurrPage
                + "\nUserGroup:" + UserGroup
                + "\nVersion:" + Version
                + "\nCoins:" + Coins
                + "\nNeedStartBeginnerLevel:" + NeedStartBeginnerLevel;

        }
    }

    [Serializable]
    public class WeaponLevelList
    {
        /// <summary>
        /// The parameterless constructor sets this to -1. Weapons added by SetPlayerWeaponList get
        /// four level entries.
        /// </summary>
        public int WeaponID;
        public List<int> LevelList;

        public WeaponLevelList(int id)
        {
            WeaponID = id;
            LevelList = new List<int>();
        }
        public WeaponLevelList()
        {
            WeaponID = -1;
            LevelList = new List<int>();
        }

        public object Clone()
        {
            WeaponLevelList inst = new WeaponLevelList();
            inst.WeaponID = WeaponID;
            inst.LevelList = new List<int>();
            for (int x = 0; x < LevelList.Count; x++)
            {
                inst.LevelList.Add(LevelList[x]);
            }
            return inst;
        }
    }
#endregion
    /// <summary>
    /// 1-based index of the chosen level. It points into SpecialLevels when isChoosingSpecialLevel
    /// is set and into Levels otherwise.
    /// </summary>
    public int currChooseLevel = 1;//玩家选的第几关
    public bool isChoosingSpecialLevel;

    public int LineCount = 5;

    AllLevelData levelsData;
    AllWeaponData weaponData;
    List<EnemyData> enemyData;

    int randomSeed;
    string levelDataPathBuffer = string.Empty;
    /// <summary>
    /// Negative values select special level -level and positive values a normal level; 0 is logged
    /// and ignored. Level -1 also switches the chosen weapon to 11, which saves the player data.
    /// </summary>
    public void SetCurrChooseLevel(int level)
    {
        if (level < 0)
        {
            currChooseLevel = -level;
            isChoosingSpecialLevel = true;
        }
        else if(level>0)
        {
            currChooseLevel = level;
            isChoosingSpecialLevel = false;
        }
        else
        {
            Debug.LogError("set choosing level with wrong number " + level);
            return;
        }

        //设置关卡时，也切换武器，一个关卡一把枪
        if (level == -1)
        {
            SetPlayerChooseWeapon(11);
        }
    }
    /// <summary>
    /// When no seed is set, builds one from the clock: day 15, minute 7, second 42 give 150742. A
    /// seed of 0 counts as unset. This path does not call InitState; SetRandomSeed does.
    /// </summary>
    public int GetRandomSeed()
    {
        if (randomSeed == 0)
        {
            randomSeed = DateTime.Now.Day * 10000 + DateTime.Now.Minute * 100 + DateTime.Now.Second;
        }
        return randomSeed;
    }
    public void SetRandomSeed(int value)
    {
        randomSeed = value;
        UnityEngine.Random.InitState(randomSeed);
    }

    /// <summary>
    /// 保存/读取玩家主页页数
    /// </summary>
    public int currPage
    {
        // Each set writes the save at once.
        set
        {
            selfData.CurrPage = value;
            SaveUserDataList();
        }
        get
        {
            return selfData.CurrPage;
        }
    }

    // A/B测试关键函数
    string _uuid;  //设备唯一id
    /// <summary>
    /// Engine config read by LoadEngineCfg; its ABTest value is taken as the number of variants.
    /// </summary>
    string _configPath = "ReadWritePath/Config/Engine.cfg";

    /// <summary>
    /// Holds the variant count from the config until calculate replaces it with the device's group
    /// index, from 0 to count - 1. If calculate returns early, it keeps the raw count.
    /// </summary>
    int _numOfVerKinds;  //知道总共有多少个版本，a是最小版本
    /// <summary>
    /// Group index shifted to start at 1.
    /// </summary>
    public int ABTest { get { return _numOfVerKinds + 1; } }
    /// <summary>
    /// Loads the config JSON, then fetches the device id and derives the group through ABVersion
    /// and calculate.
    /// </summary>
    void LoadEngineCfg()
    {
        string data = DataManager.LoadFile(_configPath);
        EngineCfg cfg = JsonUtility.FromJson<EngineCfg>(UTF8String(data));
        ABVersion(cfg);
    }
    private void ABVersion(EngineCfg cfg)
    {
        _uuid = JavaInterface.CallJavaMethed(new JavaDataBase(JavaClassName.GetUUID));
        _numOfVerKinds = cfg.ABTest;
        calculate();
    }
    private void calculate()
    {
        // With fewer than one variant or no device id, the value stays as read from the config.
        if (_numOfVerKinds < 1 || String.IsNullOrEmpty(_uuid))
            return;

        byte[] array = Encoding.ASCII.GetBytes(_uuid);
        if (array == null)
            return;

        int len = array.Length;
        if (len <= 0)
            return;

        // Sums the ASCII bytes and takes the remainder. For id "AB" and 3 variants, 65 + 66 = 131
        // and 131 % 3 = 2. The same id always maps to the same group.
        int sum = 0;
        for (int i = 0; i < len; ++i)
            sum += array[i];

        _numOfVerKinds = sum % _numOfVerKinds;
    }

    public override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {

    }
    /// <summary>
    /// Pads LevelGradeList with zeros up to the number of normal levels, so later indexing by level
    /// stays in range. It relies on InitPlayerData and InitLevelData having run. A list that is
    /// already long enough is left as is.
    /// </summary>
    public void Init()
    {
        Debug.Log(selfData.UserGroup);
        if (selfData.LevelGradeList.Count < GetTotalLevelCount())
        {
            int max = GetTotalLevelCount();
            int min = selfData.LevelGradeList.Count;
            for (int i = 0; i < max - min; i++)
            {
                selfData.LevelGradeList.Add(0);
            }
        }

        Debug.Log("UserGroup+1:" + (selfData.UserGroup + 1));
    }


    /// <summary>
    /// 玩家被分的组
    /// </summary>
    /// <returns></returns>
    public int GetUserGroup()
    {
        return SelfData.UserGroup;
    }

    /// <summary>
    /// Must run before InitPlayerData, which copies the group and device id computed here.
    /// </summary>
    public void InitGameData()
    {
        LoadEngineCfg();
    }
    /// <summary>
    /// 读可读路径数据
    /// </summary>
    public void InitPlayerData()
    {
        // Overwrites the saved group and id with the values from InitGameData, saving after each
        // change; an unchanged value causes no write.
        LoadUserDataList();
        if (selfData.UserGroup != _numOfVerKinds)
        {
            selfData.UserGroup = _numOfVerKinds;
            SaveUserDataList();
        }
        if (selfData.ID != _uuid)
        {
            selfData.ID = _uuid;
            SaveUserDataList();
        }
    }


    /// <summary>
    /// 对得到的String进行utf8解码
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    private string UTF8String(string input)
    {
        // Round-trips the text through UTF-8 bytes before JSON parsing.
        UTF8Encoding utf8 = new UTF8Encoding();
        return utf8.GetString(utf8.GetBytes(input));
    }

    /// <summary>
    /// 加载关卡数据，放在可读路径中
    /// </summary>
    bool hasInitLevelData;

    /// <summary>
    /// Picks the level file by user group through SelfData, so in replay the replay copy's group
    /// decides.
    /// </summary>
    public string LevelDataBytePath
    {
        get
        {
            if (GetUserGroup() == 1)
            {
                return levelDataPathByte[1];
            }
            else if (GetUserGroup() == 2)
            {
                return levelDataPathByte[2];
            }
            return levelDataPathByte[0];
        }
    }


    public void InitLevelData()
    {
        // Only the first call loads. Later calls keep the tables from the path chosen then, even
        // if the user group changes.
        if (hasInitLevelData)
        {
            return;
        }

        byte[] Bytelvdata = DataManager.LoadByteFile(LevelDataBytePath);

        levelsData = AW.Protobuf.UnityProtobuf.deserializeProtoObj<AW.Protobuf.AllLevelData>(Bytelvdata);

        hasInitLevelData = true;
    }

    /// <summary>
    /// 初始化武器数据
    /// </summary>
    public void InitWeaponData()
    {
        // There is no guard here: each call reloads and replaces weaponData.
        string wpdata = DataManager.LoadFile(weaponDataPath);
        Debug.Log("InitWeaponData " + weaponDataPath);
        weaponData = JsonUtility.FromJson<AllWeaponData>(UTF8String(wpdata));
    }

    /// <summary>
    /// 初始化敌人数据
    /// </summary>
    public void InitEnemyData()
    {
        // Takes the enemy list from the loaded level tables, so InitLevelData must have run first.
        enemyData = levelsData.Enemys;
    }

    #region 通过路径文件和正确编号读取数据
    /// <summary>
    /// Gets a level's wave's item.
    /// </summary>
    /// <param name="level">Level.</param>
    /// <param name="wave">Wave.</param>
    /// <param name="index">Index.</param>
    public AW.Protobuf.ItemData GetItemData(int level, int wave, int index)
    {
        // All three indices are 1-based and are read from normal levels only, whatever
        // isChoosingSpecialLevel says. A value above the count logs and returns null.
        if (level > levelsData.Levels.Count)
        {
            OBTETIA_Debug.LogError("level count out of line!");
            return null;
        }
        if (wave > levelsData.Levels[level - 1].Waves.Count)
        {
            OBTETIA_Debug.LogError("wave count out of line!");
            return null;
        }
        if (index > levelsData.Levels[level - 1].Waves[wave - 1].Items.Count)
        {
            OBTETIA_Debug.LogError("item count out of line!");
            return null;
        }
        return levelsData.Levels[level - 1].Waves[wave - 1].Items[index - 1];
    }

    /// <summary>
    /// 得到波段数据
    /// </summary>
    /// <param name="level"></param>
    /// <param name="wave"></param>
    /// <returns></returns>
    public AW.Protobuf.WaveData GetWaveData(int level, int wave)
    {
        // Special levels and normal levels are separate tables. The flag set by SetCurrChooseLevel
        // picks one, and level and wave are 1-based.
        if (isChoosingSpecialLevel)
        {
            if (level > levelsData.SpecialLevels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return null;
            }
            if (wave > levelsData.SpecialLevels[level - 1].Waves.Count)
            {
                OBTETIA_Debug.LogError("wave count out of line!");
                return null;
            }
            return levelsData.SpecialLevels[level - 1].Waves[wave - 1];
        }
        else
        {
            if (level > levelsData.Levels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return null;
            }
            if (wave > levelsData.Levels[level - 1].Waves.Count)
            {
                OBTETIA_Debug.LogError("wave count out of line!");
                return null;
            }
            return levelsData.Levels[level - 1].Waves[wave - 1];
        }

    }

    /// <summary>
    /// 得到关卡的数据
    /// </summary>
    /// <returns></returns>
    public AW.Protobuf.LevelData CurrLevelData
    {
        get
        {
            // Indexes without the range checks that GetLevelData makes.
            if (isChoosingSpecialLevel)
            {
                return levelsData.SpecialLevels[currChooseLevel - 1];
            }
            else
            {
                return levelsData.Levels[currChooseLevel - 1];
            }
        }
    }

    /// <summary>
    /// 得到关卡的数据
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public AW.Protobuf.LevelData GetLevelData(int level = -1)
    {
        // -1 means the current level, so level -1 cannot be requested by number here.
        if (level == -1)
        {
            level = currChooseLevel;
        }
        if (isChoosingSpecialLevel)
        {
            if (level > levelsData.SpecialLevels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return null;
            }
            return levelsData.SpecialLevels[level - 1];
        }
        else
        {
            if (level > levelsData.Levels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return null;
            }
            return levelsData.Levels[level - 1];
        }
    }

    /// <summary>
    /// 得到总关卡数量
    /// </summary>
    /// <returns></returns>
    public int GetTotalLevelCount()
    {
        // Counts normal levels only; special levels are not included.
        return levelsData.Levels.Count;
    }

    /// <summary>
    /// 得到当前关卡的总波数
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetTotalWaveCount(int level)
    {
        if (isChoosingSpecialLevel)
        {
            if (level > levelsData.SpecialLevels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return 0;
            }
            return levelsData.SpecialLevels[level - 1].Waves.Count;
        }
        else
        {
            if (level > levelsData.Levels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return 0;
            }
            return levelsData.Levels[level - 1].Waves.Count;
        }
    }

    /// <summary>
    /// 得到关卡的幸存者列表
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public List<SurvivorData> GetSurvivorData(int level)
    {
        // An out-of-range level gives a new empty list; in range, the table's own list is
        // returned.
        if (isChoosingSpecialLevel)
        {
            if (level > levelsData.SpecialLevels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return new List<SurvivorData>();
            }
            return levelsData.SpecialLevels[level - 1].Survivors;
        }
        else
        {
            if (level > levelsData.Levels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return new List<SurvivorData>();
            }
            return levelsData.Levels[level - 1].Survivors;
        }
    }

    /// <summary>
    /// 得到总道具数量
    /// </summary>
    /// <param name="level"></param>
    /// <param name="wave"></param>
    /// <returns></returns>
    public int GetItemCount(int level, int wave)
    {
        // Like GetItemData, this reads normal levels only, and it returns 0 when out of range.
        if (level > levelsData.Levels.Count)
        {
            OBTETIA_Debug.LogError("level count out of line!");
            return 0;
        }
        if (wave > levelsData.Levels[level - 1].Waves.Count)
        {
            OBTETIA_Debug.LogError("wave count out of line!");
            return 0;
        }
        return levelsData.Levels[level - 1].Waves[wave - 1].Items.Count;
    }

    /// <summary>
    /// 得到武器数据
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public WeaponData GetWeaponData(int index)
    {
        // index is 1-based; above the count it logs and returns null.
        if (index > weaponData.Weapons.Count)
        {
            OBTETIA_Debug.LogError("weapon index out of line!");
            return null;
        }
        return weaponData.Weapons[index - 1];
    }

    /// <summary>
    /// 得到武器数据
    /// </summary>
    /// <returns></returns>
    public AllWeaponData GetAllWeaponData()
    {
        return weaponData;
    }

    /// <summary>
    /// 得到武器数据
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public WeaponData GetWeaponDatazByID(int ID,out int index)
    {
        // Linear search by weapon ID, where index receives the 0-based position. When nothing
        // matches, index is 0 and the first weapon is returned.
        for(int i=0;i<weaponData.Weapons.Count;i++)
        {
            if(weaponData.Weapons[i].ID==ID)
            {
                index = i;
                return weaponData.Weapons[i];
            }
        }
        index = 0;
        return weaponData.Weapons[0];
    }

    /// <summary>
    /// 得到敌人数据
    /// </summary>
    /// <returns></returns>
    public List<EnemyData> GetEnemyData()
    {
        return enemyData;
    }
    #endregion
    #region 道具开关
    /// <summary>
    /// 查询道具开关状态
    /// </summary>
    /// <param name="ID">ID.被开启的道具在list中的编号</param>
    public bool PropActiveSet(int ID)
    {
        // ID is a 0-based index into the current level's PropActive flags; past the end it logs
        // and returns false.
        if (ID >= CurrLevelData.PropActive.Count)
        {
            Debug.Log("get prop active error! at ID:" + ID);
            return false;
        }
        return CurrLevelData.PropActive[ID];
    }
    #endregion

#region 存储/读取通用存档
/// <summary>
/// 将游戏存档存储在持久路径下
/// </summary>
    public void SaveUserDataList()
    {
        // Writes indented JSON over the save file. Most setters call this, so their changes reach
        // disk at once.
        string jsonString = JsonUtility.ToJson(selfData, true);
        File.WriteAllText(Application.persistentDataPath+"/"+backupsPath, jsonString, Encoding.UTF8);
    }

/// <summary>
/// 读取持久路径下的游戏存档
/// </summary>
    private void LoadUserDataList()
    {
        string userData = DataManager.LoadSelfFile(backupsPath);
        // An empty result from DataManager.LoadSelfFile is taken as no save, and the data starts
        // from defaults.
        if (userData == String.Empty)
        {
            selfData = new PlayerData();
        }
        else
        {
            selfData = JsonUtility.FromJson<PlayerData>(UTF8String(userData));
        }
    }
#endregion
}
