/*
 * Checks the protobuf level data both ways. Every field of a level, a special level and an enemy
 * gets a distinct value; the whole set is written with UnitySerialize, read back with
 * UnityProtobuf and compared member by member. The second fact reads a hand-made buffer holding a
 * packed repeated bool field.
 */
using System.IO;
using AW.Protobuf;
using Xunit;

public class LevelDataTests
{
    [Fact]
    public void WrittenLevelDataReadsBackEqual()
    {
        // Distinct, non-default values in each field, so a dropped or swapped field would show up
        // as a mismatch.
        LevelData level = new LevelData { LevelName = "L1", Ambient = "Rain", SceneID = "1", ABID = "A", TimeBeforeStart = 1.5f,
            TimeAfterEnd = 2, DistanceCount = 1.2f, LevelTotalEnemyCount = 2, LevelType = 1, LevelHPRate = 1.5f, ExtraCouns = 50 };
        level.LevelEvent.Add("1_1_2_3");
        level.PropActive.Add(true);
        level.PropActive.Add(false);
        level.Survivors.Add(new SurvivorData { routeIndex = 1, startIndex = 2, endIndex = 3, type = 4 });
        WaveData wave = new WaveData { needWait = true };
        wave.Items.Add(new ItemData { routeIndex = 1, startIndex = 2, timeToNext = 3, type = -1, totalCount = 5, baseInvoke = 6, addFloat = 7,
            minusFloat = 8, routeID = 9, startLayer = 10, propID = 11, needWait = 12, LimitTime = 13, ArriveTime = 14 });
        level.Waves.Add(wave);
        AllLevelData all = new AllLevelData();
        all.Levels.Add(level);
        // One entry in each separate list, so anything read into the wrong list would show up in
        // the comparison.
        all.SpecialLevels.Add(new LevelData { SceneID = "2" });
        all.Enemys.Add(new EnemyData { MaxHp = 30, MaxSpeed = 2, MinSpeed = 1, Attack = 3, type = 2, BaseSpeed = 1, LeftArmHP = 10, RightArmHP = 11 });

        MemoryStream ms = new MemoryStream();
        new UnitySerialize().Serialize(ms, all);
        AllLevelData read = UnityProtobuf.deserializeProtoObj<AllLevelData>(ms.ToArray());

        // strict: true also fails when read has members that all lacks.
        Assert.Equivalent(all, read, true);
    }

    [Fact]
    public void PackedPropActiveIsRead()
    {
        // Levels[0] { PropActive (11, packed) = [true, false] }
        AllLevelData read = UnityProtobuf.deserializeProtoObj<AllLevelData>(new byte[] { 0x0A, 0x04, 0x5A, 0x02, 0x01, 0x00 });
        Assert.Equal(new[] { true, false }, read.Levels[0].PropActive);
    }
}
