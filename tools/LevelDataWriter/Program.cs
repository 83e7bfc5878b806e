// Writes StreamingAssets' level files, one a user group (GameDataManager.levelDataPathByte: levelDataB_XM, levelDataB_XM2,
// levelDataB_XM3), each AllLevelData through UnitySerialize: the same three levels with the group's ABID (A, B, C).
// Usage: dotnet run --project tools/LevelDataWriter -- 001_VELVEREN/Assets/StreamingAssets
using System.IO;
using AW.Protobuf;

/// <summary>
/// Builds an AllLevelData for each entry of GameDataManager.levelDataPathByte and fills it with
/// three levels from Level and two enemy definitions. It then serialises it with UnitySerialize
/// into that entry's file under the folder passed as the first argument.
/// </summary>
class Program
{
    static LevelData Level(int n, string abid, float hpRate, params int[][] waves)
    {
        // SceneID is the level number as text, and ExtraCouns grows by 50 for each level, so level
        // 3 gets "3" and 150.
        LevelData level = new LevelData { LevelName = "Level" + n, SceneID = n.ToString(), ABID = abid,
            TimeBeforeStart = 1, TimeAfterEnd = 2, DistanceCount = 1, LevelHPRate = hpRate, ExtraCouns = 50 * n };
        level.Survivors.Add(new SurvivorData { routeIndex = 0, startIndex = 0, endIndex = 1, type = 0 });
        foreach (int[] types in waves)
        {
            WaveData wave = new WaveData { needWait = true };
            foreach (int type in types)
            {
                wave.Items.Add(new ItemData { type = type, routeIndex = 0, startIndex = 0, timeToNext = 2 });
                // The enemy count is kept in step with the items added, so level 3, with waves of
                // 3 and 4 items, ends at 7.
                level.LevelTotalEnemyCount++;
            }
            level.Waves.Add(wave);
        }
        return level;
    }

    static void Main(string[] args)
    {
        for (int group = 0; group < GameDataManager.levelDataPathByte.Length; group++)
        {
            // The group index picks the letter: 0 gives "A" and 2 gives "C".
            string abid = ((char)('A' + group)).ToString();
            AllLevelData all = new AllLevelData();
            all.Levels.Add(Level(1, abid, 1f, new[] { 1, 1, 1 }));
            all.Levels.Add(Level(2, abid, 1.2f, new[] { 1, 1, 1 }, new[] { 1, 2, 1 }));
            all.Levels.Add(Level(3, abid, 1.5f, new[] { 1, 2, 1 }, new[] { 2, 1, 2, 2 }));
            all.Enemys.Add(new EnemyData { type = 1, MaxHp = 30, MinSpeed = 0.8f, MaxSpeed = 1.2f, BaseSpeed = 1, Attack = 1, LeftArmHP = 10, RightArmHP = 10 });
            all.Enemys.Add(new EnemyData { type = 2, MaxHp = 60, MinSpeed = 0.6f, MaxSpeed = 1f, BaseSpeed = 1, Attack = 2, LeftArmHP = 20, RightArmHP = 20 });
            // File.Create overwrites any existing file, and args[0] must be supplied or the
            // indexing throws.
            using (FileStream fs = File.Create(Path.Combine(args[0], GameDataManager.levelDataPathByte[group])))
            {
                new UnitySerialize().Serialize(fs, all);
            }
        }
    }
}
