/*
 * Holds a fixed table of chapter records built in code, each with a picture name, stage height,
 * three star score thresholds, a headline message and prelude and body music names. Every public
 * lookup on ChapterInfosManager first calls LoadConfigIfNeeds, which fills both the list and an
 * id-keyed dictionary on first use. Because the table lives in static fields, every instance,
 * including the one GetInstance creates lazily, reads the same data.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterInfo
{
    public int Id;
    public string PicName;
    public float StageHeight;
    /// <summary>
    /// Lowest star threshold; chapter 1 uses 2800, 3800 and 4800 for the three stars.
    /// </summary>
    public int Star1;
    public string Message;
    /// <summary>
    /// In the table this mostly grows with StageHeight, for example 2.1 at height 55 for chapter 1
    /// and 10.5 at 3775 for chapter 12, but chapter 13 uses 9.
    /// </summary>
    public float HeightOfOerCat;
    public int Star2;
    public int Star3;
    public string Prelude;
    public string BodyMusic;

    public ChapterInfo()
    {

    }

    /// <summary>
    /// Argument order is id, picture, stage height, star1, message, height, star2, star3, prelude,
    /// body music. Star thresholds rise with each star.
    /// </summary>
    public ChapterInfo(int id, string picName, float stageHeight, int star1, string message, float heightOfOerCat, int star2, int star3, string prelude, string bodyMusic)
    {
        Id = id;
        PicName = picName;
        StageHeight = stageHeight;
        Star1 = star1;
        Message = message;
        HeightOfOerCat = heightOfOerCat;
        Star2 = star2;
        Star3 = star3;
        Prelude = prelude;
        BodyMusic = bodyMusic;

    }
}

public class ChapterInfosManager
{
    private static Dictionary<int, ChapterInfo> _configDict;

    private static ChapterInfosManager instance;

    public ChapterInfosManager ()
    {
    }

    /// <summary>
    /// A null list is the only sign that the table has not been built; the dictionary is filled in
    /// the same call, so it exists whenever the list does.
    /// </summary>
    private static List<ChapterInfo> _configList = null;

    public static ChapterInfosManager GetInstance ()
    {
        // Created on the first call; later calls return that same object.
        if (instance == null) {
            instance = new ChapterInfosManager ();
        }
        return instance;
    }

    public ChapterInfo GetConfigByID (int id)
    {
        LoadConfigIfNeeds ();
        // An id missing from the table throws KeyNotFoundException.
        return _configDict [id];
    }

    public List<ChapterInfo> GetAllConfigs ()
    {
        LoadConfigIfNeeds ();
        // Returns the shared static list itself, not a copy, so a caller that changes it changes
        // what every later lookup sees.
        return _configList;
    }

    public int GetNumOfConfigs ()
    {
        LoadConfigIfNeeds ();
        // With the current table this is 13.
        return _configList.Count;
    }

    /// <summary>
    /// The table is built once and shared by all instances through static fields.
    /// </summary>
    private void LoadConfigIfNeeds ()
    {
        if (_configList == null) {
            LoadConfig ();
        }
    }

    private void LoadConfig ()
    {
        // List order is the order GetAllConfigs returns, which is not id order: chapter 1 comes
        // last.
        _configList = new List<ChapterInfo> {
            new ChapterInfo (2, "Artemis", 77, 3400, "神经头条：希腊有了新神庙，以后的希腊神话里应该加入精神病庙了。", 2.35f, 4300, 5400, "SightSpot", "SightSpot"),
            new ChapterInfo (3, "Liberty", 93, 4100, "神经头条：自由女神像昨晚被一群精神病袭击，疑似外星人手笔，五角大楼暂未表态。", 2.35f, 5400, 6700, "General_1", "General_1"),
            new ChapterInfo (4, "Khufu_Pyramid", 137, 5600, "神经头条：埃及人民不再膜拜金字塔，改拜精神病塔。", 2.5f, 7500, 9400, "Pyramid", "Pyramid"),
            new ChapterInfo (5, "Chunhua_Hospital220", 220, 8100, "神经头条：世界最大精神病院建成，高达220米。", 2.75f, 11000, 13700, "Hospital", "Hospital"),
            new ChapterInfo (6, "Eiffel_Tower", 324, 10100, "神经头条：法国旅游局表示，今年游客除埃菲尔铁塔外，还可以参观精神病塔。", 3.25f, 13500, 16900, "Eiffel_Tower", "Eiffel_Tower"),
            new ChapterInfo (7, "Empire_Building", 449, 13700, "神经头条：北京遇上西雅图2，今晨在精神病塔上取景，取代帝国大厦。", 3.3f, 18300, 22900, "General_2", "General_2"),
            new ChapterInfo (8, "Taibei101", 508, 15500, "神经头条：精神病攻占台湾--最高的建筑--台北101大厦。", 3.3f, 20700, 25900, "General_1", "General_1"),
            new ChapterInfo (9, "Corcovado", 747, 19800, "神经头条：神经的子民向神发起挑战，终于超越了耶稣山成为新地标。", 3.8f, 26600, 33200, "Temple", "Temple"),
            new ChapterInfo (10, "Dubai_Building", 828, 21900, "神经头条：今年去迪拜要住精神病大厦，迪拜大厦什么的弱爆了。", 3.8f, 29200, 36500, "General_2", "General_2"),
            new ChapterInfo (11, "Chunhua_Medical_Center", 1990, 30100, "神经头条：世界最大精神病医疗中心建成，面积相当于10个日本国.", 6.65f, 40100, 50100, "Hospital", "Hospital"),
            new ChapterInfo (12, "Fujiyama", 3775, 36100, "神经头条：富士山再也不能代表日本，取而代之的是精神病山！", 10.5f, 48200, 60300, "Fujiyama", "Fujiyama"),
            new ChapterInfo (13, "Moon", 4500, 50100, "神经头条：地球已经不能满足精神病们！他们攻占了月球！对！月球！", 9, 66600, 83300, "Endless", "Endless"),


            new ChapterInfo (1, "Pisa", 55, 2800, "神经头条：一群神经病今早攻占了比萨斜塔，现在黑手党们都改信精神病了。", 2.1f, 3800, 4800, "Temple", "Temple")};

        // Ids must be unique; a duplicate id would make Add throw.
        _configDict = new Dictionary<int, ChapterInfo> ();
        foreach (ChapterInfo info in _configList) {
            // Keyed by Id, so GetConfigByID(1) finds the Pisa entry even though it sits last in
            // the list.
            _configDict.Add (info.Id, info);
        }
    }
}
