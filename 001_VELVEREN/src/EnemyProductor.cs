/*
 * Runs a spawner that feeds enemies of ProductType into EnemyManager. Init registers it and works
 * on a clone of its item, so the type can be changed without touching the given data. While
 * unpaused, each Update either spawns the next enemy when the countdown runs out or, once
 * totalCount are made, waits until all of them are dead or destroyed. It then reports one death to
 * EnemyManager and GameManager, only once, because _isDeath stops later updates.
 */
using System.Collections.Generic;
using AW.Protobuf;
using UnityEngine;

/// <summary>
/// a spawner (ItemData.type above 100): makes totalCount enemies of ProductType on its item's route, one every
/// baseInvoke (-minusFloat..+addFloat) seconds; they count as one enemy of the wave, dead once all of them are
/// </summary>
public class EnemyProductor : MonoBehaviour
{
    public EnemyType ProductType;
    private ItemData _data;
    private EnemyData _enemyData;
    private List<EnemyBase> _products = new List<EnemyBase>();
    private float _timer;
    private bool _isDeath;

    public void Init(ItemData data, EnemyData enemyData, bool isInWave, int typeSet, int baseOrderCount)
    {
        EnemyManager.Instance.Add(this);
        _data = data.Clone() as ItemData;
        _data.type = (int)ProductType;
        _enemyData = enemyData;
        // The last EnemyData whose type matches ProductType replaces the passed enemyData; with no
        // match the passed one stays.
        foreach (EnemyData ed in GameDataManager.Instance.GetEnemyData())
        {
            if (ed.type == _data.type)
            {
                _enemyData = ed;
            }
        }
        // Zero makes the first enemy appear on the first unpaused Update.
        _timer = 0;
    }

    void Update()
    {
        if (_isDeath || GameUIManager.Instance.isPause)
        {
            return;
        }
        if (_products.Count < _data.totalCount)
        {
            _timer -= Time.deltaTime;
            if (_timer <= 0)
            {
                // With baseInvoke 3, minusFloat 1 and addFloat 2, the next delay falls between 2
                // and 5 seconds.
                _timer = _data.baseInvoke + Random.Range(-_data.minusFloat, _data.addFloat);
                EnemyManager.Instance.ProductEnemy(_data, _enemyData);
                // The new enemy is taken as the last entry of EnemyManager's list, so this relies
                // on ProductEnemy leaving it at index EnemyCount - 1.
                EnemyBase enemy = EnemyManager.Instance.GetEnemyByIndex(EnemyManager.Instance.EnemyCount - 1);
                enemy.IsDe = true;
                _products.Add(enemy);
            }
        }
        else if (_products.TrueForAll(e => e == null || e.IsDeath))
        {
            _isDeath = true;
            EnemyManager.Instance.SpecialEnemyDeath();
            GameManager.Instance.EnemyDeath();
        }
    }
}
