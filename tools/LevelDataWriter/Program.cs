// Writes StreamingAssets/levelDataB_XM (AllLevelData through UnitySerialize).
// Usage: dotnet run --project tools/LevelDataWriter -- 001_VELVEREN/Assets/StreamingAssets/levelDataB_XM
using System.IO;
using AW.Protobuf;

class Program
{
    static LevelData Level(int n, float hpRate, params int[][] waves)
    {
        LevelData level = new LevelData { LevelName = "Level" + n, SceneID = n.ToString(), ABID = "A",
            TimeBeforeStart = 1, TimeAfterEnd = 2, DistanceCount = 1, LevelHPRate = hpRate, ExtraCouns = 50 * n };
        level.Survivors.Add(new SurvivorData { routeIndex = 0, startIndex = 0, endIndex = 1, type = 0 });
        foreach (int[] types in waves)
        {
            WaveData wave = new WaveData { needWait = true };
            foreach (int type in types)
            {
                wave.Items.Add(new ItemData { type = type, routeIndex = 0, startIndex = 0, timeToNext = 2 });
                level.LevelTotalEnemyCount++;
            }
            level.Waves.Add(wave);
        }
        return level;
    }

    static void Main(string[] args)
    {
        AllLevelData all = new AllLevelData();
        all.Levels.Add(Level(1, 1f, new[] { 1, 1, 1 }));
        all.Levels.Add(Level(2, 1.2f, new[] { 1, 1, 1 }, new[] { 1, 2, 1 }));
        all.Levels.Add(Level(3, 1.5f, new[] { 1, 2, 1 }, new[] { 2, 1, 2, 2 }));
        all.Enemys.Add(new EnemyData { type = 1, MaxHp = 30, MinSpeed = 0.8f, MaxSpeed = 1.2f, BaseSpeed = 1, Attack = 1, LeftArmHP = 10, RightArmHP = 10 });
        all.Enemys.Add(new EnemyData { type = 2, MaxHp = 60, MinSpeed = 0.6f, MaxSpeed = 1f, BaseSpeed = 1, Attack = 2, LeftArmHP = 20, RightArmHP = 20 });
        using (FileStream fs = File.Create(args[0]))
        {
            new UnitySerialize().Serialize(fs, all);
        }
    }
}
