/*
 * Holds the contents of a level file as plain message classes. AllLevelData lists the levels, the
 * special levels and the enemy stats, and each LevelData lists its waves of ItemData spawn entries
 * and its survivors. ItemData can be copied with Clone. The trailing numbers are the field numbers
 * that UnitySerialize reads and writes, so changing or reusing one stops existing files from
 * reading back as before.
 */
using System.Collections.Generic;

namespace AW.Protobuf
{
    // Level file messages (StreamingAssets/levelDataB_XM*), read and written by UnitySerialize.
    public class AllLevelData
    {
        /// <summary>
        /// The initialisers give every new object empty lists rather than null.
        /// </summary>
        public List<LevelData> Levels = new List<LevelData>();                 // 1
        public List<LevelData> SpecialLevels = new List<LevelData>();          // 2
        public List<EnemyData> Enemys = new List<EnemyData>();                 // 3
    }

    public class LevelData
    {
        public string LevelName;                                               // 1
        public List<WaveData> Waves = new List<WaveData>();                    // 2
        public List<SurvivorData> Survivors = new List<SurvivorData>();        // 3
        public string Ambient;                                                 // 4
        public string SceneID;                                                 // 5
        public string ABID;                                                    // 6
        public List<string> LevelEvent = new List<string>();                   // 7
        public float TimeBeforeStart;                                          // 8
        public float TimeAfterEnd;                                             // 9
        public float DistanceCount;                                            // 10
        public List<bool> PropActive = new List<bool>();                       // 11
        public int LevelTotalEnemyCount;                                       // 12
        public int LevelType;                                                  // 13
        public float LevelHPRate;                                              // 14
        public int ExtraCouns;                                                 // 15
    }

    public class EnemyData
    {
        public int MaxHp;                                                      // 1
        public float MaxSpeed;                                                 // 2
        public float MinSpeed;                                                 // 3
        public float Attack;                                                   // 4
        public int type;                                                       // 5
        public float BaseSpeed;                                                // 6
        public float LeftArmHP;                                                // 7
        public float RightArmHP;                                               // 8
    }

    public class WaveData
    {
        public List<ItemData> Items = new List<ItemData>();                    // 1
        public bool needWait;                                                  // 2
    }

    public class ItemData
    {
        public int routeIndex;                                                 // 1
        public int startIndex;                                                 // 2
        public float timeToNext;                                               // 3
        public int type;                                                       // 4
        public int totalCount;                                                 // 5
        public float baseInvoke;                                               // 6
        public float addFloat;                                                 // 7
        public float minusFloat;                                               // 8
        public int routeID;                                                    // 9
        public int startLayer;                                                 // 10
        public int propID;                                                     // 11
        public int needWait;                                                   // 12
        /// <summary>
        /// ZombieAbominationNazi takes this as the seconds of counted game time before it leaves
        /// the level, and zero or less means it never leaves.
        /// </summary>
        public float LimitTime;                                                // 13
        public float ArriveTime;                                               // 14

        /// <summary>
        /// MemberwiseClone copies each field, and because every field here is an int or a float,
        /// the copy shares nothing with the item it came from; callers must cast the object result
        /// back to ItemData.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class SurvivorData
    {
        public int routeIndex;                                                 // 1
        public int startIndex;                                                 // 2
        public int endIndex;                                                   // 3
        public int type;                                                       // 4
    }

    /// <summary>
    /// The values run from 0 to 4 in declared order, so inserting or reordering members changes the
    /// number each status maps to.
    /// </summary>
    public enum LevelStatus
    {
        LevelState_start,
        LevelState_finish,
        LevelState_fail,
        LevelState_quit,
        LevelState_retry
    }
}
