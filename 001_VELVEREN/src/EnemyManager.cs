/*
 * Tracks the live enemies and enemy spawners of a level as a scene singleton. The data-driven
 * ProductEnemy picks a prefab by a type code and initialises the new component, and Add puts
 * enemies in a list and stamps their IDs. EnemyDeath and EnemyDeathByTimeLimit take enemies out
 * and count deaths. Outside replay, EnemyDeath also records each death with ReplayManager, and
 * SetEnemyDeath applies such a record to the enemy with that ID. Init must run after
 * GameDataManager has level data, because it sets the distance that Update uses to kill enemies
 * that stray too far from the camera.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTETIA.Util;
using AW.Protobuf;
public class EnemyManager : MonoBehaviour {
/// <summary> 單例類全局访问点 </summary>
	private static EnemyManager _Instance ;
	public GameObject [ ] ZombiePrefabs ;
	public GameObject [ ] ZombieProductorPrefabs ;
	public GameObject [ ] SpeicalProductPrefabs ;
/// <summary> 所有的敌人 </summary>
	private List < EnemyBase > _enemys ;
	private List < EnemyProductor > _enemyProductors ;
	[HideInInspector]
	public int LevelTotalEnemyCount ;
	[HideInInspector]
	public int TotalDeathEnemyCount ;
	private bool isInit = false ;
	/// <summary>
	/// Passed to every enemy and spawner that ProductEnemy initialises. It grows only for normal
	/// enemies and goes back to zero in ResetEnemyCountInWave.
	/// </summary>
	private int enemyCountInWave ;
	/// <summary>
	/// Set as DistanceCount * 10 * 1.73. With DistanceCount 2 it is 34.6, so Update kills enemies
	/// more than 69.2 from the camera.
	/// </summary>
	private float mapRate = 0.0f ;

	public static EnemyManager Instance {
		get {
			if ( _Instance == null ) {
				OBTETIA_Debug.LogWarning ( "EnemyManager havent init!!" ) ;
				return null ;
			}
			return _Instance ;
		}
	}

	public int EnemyCount {
		get {
			return _enemys.Count ;
		}
	}

	void Awake ( ) {
		_Instance = this ;
		_enemys = new List < EnemyBase > ( ) ;
		_enemyProductors = new List < EnemyProductor > ( ) ;
	}

	void Start ( ) {
	}

	/// <summary>
	/// The isInit guard makes only the first call reset the counters and compute mapRate.
	/// </summary>
	public void Init ( ) {
		if ( ! isInit ) {
			isInit = true ;
			TotalDeathEnemyCount = 0 ;
			enemyCountInWave = 0 ;
			mapRate = GameDataManager.Instance.GetLevelData ( - 1 ).DistanceCount * DataManager.BASECAMERASIZE * 1.73f ;
		}
	}

	/// <summary>
	/// Distance is measured in 2D, so the camera's z is ignored. Floater types are exempt, and the
	/// break ends the scan after one kill, so any other strays are handled on later frames.
	/// </summary>
	void Update ( ) {
		Vector3 cameraPos = Camera.main.transform.position ;
		for ( int i = 0 ;
		i < _enemys.Count	;
		i ++ ) {
			if ( Vector2.Distance ( _enemys [ i ].transform.position , cameraPos ) > mapRate * 2.0f ) {
				if ( _enemys [ i ]._type == EnemyType.FLOATER_ZOMBIE || _enemys [ i ]._type == EnemyType.BODYONLY_FLOAYER_ZOMBIE ) {
					continue ;
				}
				OBTETIA_Debug.LogError ( _enemys [ i ].name + " out of map!" ) ;
				_enemys [ i ].GetHit ( EnemyPart.HEAD , 1000000 , transform.position , Vector3.up , 1 , DamageType.buttle ) ;
				break ;
			}
		}
	}

	/// <summary>
	/// Each living, non-null enemy takes a head hit worth damgeBase times the level's LevelHPRate.
	/// </summary>
	public void SendDamageToAllEnemy ( float damgeBase , DamageType type ) {
		for ( int i = 0 ;
		i < _enemys.Count	;
		i ++ ) {
			if ( _enemys [ i ] != null && ! _enemys [ i ].IsDeath ) {
				_enemys [ i ].GetHit ( EnemyPart.HEAD , damgeBase * GameDataManager.Instance.GetLevelData ( - 1 ).LevelHPRate , _enemys [ i ].HeadShootPoint.position , - _enemys [ i ].HeadShootPoint.right , 1 , type ) ;
			}
		}
	}

	/// <summary>
	/// Destroys each spawner immediately, skipping destroyed entries, then empties the list.
	/// </summary>
	public void RemoveAllEnemyProductors ( ) {
		for ( int i = 0 ;
		i < _enemyProductors.Count	;
		i ++ ) {
			if ( _enemyProductors [ i ] != null ) {
				DestroyImmediate ( _enemyProductors [ i ].gameObject ) ;
			}
		}
		_enemyProductors.Clear ( ) ;
	}

	/// <summary>
	/// The type code picks the prefab array. Codes above 100 use ZombieProductorPrefabs[type -
	/// 101], so 102 gives index 1. Codes of -1 or lower use SpeicalProductPrefabs[-type - 1], so -3
	/// gives index 2. Every other code uses ZombiePrefabs[type - 1].
	/// </summary>
	public void ProductEnemy ( ItemData data , EnemyData enemyData ) {
		GameObject enemyGameObject = null ;
		bool isInWave = true ;
		/// 生成敌人的预制体不同
		if ( data.type > 100 ) {
			enemyGameObject = Instantiate ( ZombieProductorPrefabs [ data.type - 101 ] ) ;
			enemyGameObject.transform.parent = transform ;
			EnemyProductor enemyProductor = enemyGameObject.GetComponent < EnemyProductor > ( ) ;
			enemyProductor.Init ( data , enemyData , isInWave , 0 , enemyCountInWave ) ;
		}
		else if ( data.type <= - 1 ) {
			enemyGameObject = Instantiate ( SpeicalProductPrefabs [ - data.type - 1 ] ) ;
			Vector3 originalScale = enemyGameObject.transform.localScale ;
			enemyGameObject.transform.parent = transform ;
			// Type -1 is attached to a prop point. When UseSecondPoint is set, it goes under
			// SecondPoint if the owner of the linked point is dead or the point has no
			// EnemyAttackPoint, and under the prop point otherwise.
			if ( data.type == - 1 ) {
				PropPointer pointer = PropManager.Instance.GetPropPoint ( data.propID ) ;
				if ( pointer.UseSecondPoint ) {
					PropPointer deathPointer = PropManager.Instance.GetPropPoint ( pointer.ChangeWhenPointDeath ) ;
					if ( deathPointer != null ) {
						EnemyAttackPoint propPoint = deathPointer.GetComponent < EnemyAttackPoint > ( ) ;
						if ( propPoint != null ) {
							if ( propPoint.PropOwner.IsDeath ) {
								enemyGameObject.transform.parent = pointer.SecondPoint ;
							}
							else {
								enemyGameObject.transform.parent = pointer.transform ;
							}
						}
						else {
							enemyGameObject.transform.parent = pointer.SecondPoint ;
						}
					}
					else {
						Debug.LogError ( "sp setError！" ) ;
					}
				}
				else {
					enemyGameObject.transform.parent = pointer.transform ;
				}
				// Reparenting can change the scale, so the saved local scale is restored and the
				// object is placed at its parent's origin. The early return skips the enemy
				// counters.
				enemyGameObject.transform.localScale = originalScale ;
				enemyGameObject.transform.localPosition = new Vector3 ( 0 , 0 , 0 ) ;
				PoliceWagonArriving policeArriving = enemyGameObject.GetComponent < PoliceWagonArriving > ( ) ;
				policeArriving.Init ( data.routeID , data.startLayer ) ;
				return ;
			}
			else if ( data.type == - 3 || data.type == - 4 ) {
				EnemyStartPoint father = ( ( RoutePointManager.Instance.GetPoint ( RoutePointType.EnemyStartPoint , data.routeIndex ) ).GetComponent < EnemyStartPoint > ( ) ) as SpecialEnemyStartPoint ;
				if ( father != null ) {
					enemyGameObject.transform.position = ( ( SpecialEnemyStartPoint ) father ).GetRandomPos ( ) ;
				}
			}
		}
		else {
			enemyGameObject = Instantiate ( ZombiePrefabs [ data.type - 1 ] ) ;
			enemyGameObject.transform.parent = transform ;
			EnemyBase enemyBase = enemyGameObject.GetComponent < EnemyBase > ( ) ;
			enemyBase.Init ( data , enemyData , isInWave , 0 , enemyCountInWave ) ;
			// Only this branch advances the level and wave counts.
			LevelTotalEnemyCount ++ ;
			enemyCountInWave ++ ;
		}
	}

	/// <summary>
	/// Applies a recorded enemy state during replay. When isDeath is true it moves a living enemy
	/// to pos and kills it on the recorded part. Otherwise it moves the enemy and restores its
	/// health and shield values.
	/// </summary>
	public void SetEnemyDeath ( int id , EnemyHitType DeathType , Vector2 pos , bool isDeath , float hp , float shHp ) {
		EnemyBase target = FindEnemyByID ( id ) ;
		if ( isDeath ) {
			if ( target != null ) {
				if ( ! target.IsDeath ) {
					EnemyPart part = EnemyPart.BODY ;
					if ( DeathType == EnemyHitType.Head ) {
						part = EnemyPart.HEAD ;
					}
					else if ( DeathType == EnemyHitType.Balloon ) {
						part = EnemyPart.BALLOON ;
					}
					target.transform.position = pos ;
					// The damage is scaled by LevelHPRate so the hit stays lethal whatever the
					// level's health multiplier.
					target.GetHit ( part , 100000 * GameDataManager.Instance.GetLevelData ( - 1 ).LevelHPRate , target.HeadShootPoint.position , - target.HeadShootPoint.right , 1 , DamageType.buttle ) ;
				}
			}
		}
		else {
			if ( target != null ) {
				if ( ! target.IsDeath ) {
					target.transform.position = pos ;
					target.SetHpByReplay ( hp ) ;
					target.SetSheildByReplay ( shHp ) ;
				}
			}
		}
	}

	/// <summary>
	/// Linear search that returns the first enemy with a matching ID, or null if none matches.
	/// </summary>
	public EnemyBase FindEnemyByID ( int id ) {
		foreach ( EnemyBase e in _enemys ) {
			if ( e.ID == id ) {
				return e ;
			}
		}
		return null ;
	}

	/// <summary>
	/// Uses the first EnemyData whose type matches, or a fresh default EnemyData if none does. It
	/// returns the spawned EnemyBase and does not change either counter.
	/// </summary>
	public EnemyBase ProductEnemy ( EnemyType type , Vector3 position ) {
		GameObject enemyGameObject = null ;
		bool isInWave = true ;
		/// 生成敌人的预制体不同
		enemyGameObject = Instantiate ( ZombiePrefabs [ ( int ) type - 1 ] ) ;
		enemyGameObject.transform.parent = transform ;
		EnemyBase enemyBase = enemyGameObject.GetComponent < EnemyBase > ( ) ;
		EnemyData enemyData = new EnemyData ( ) ;
		List < EnemyData > enemyDatas = GameDataManager.Instance.GetEnemyData ( ) ;
		for ( int i = 0 ;
		i < enemyDatas.Count	;
		i ++ ) {
			if ( enemyDatas [ i ].type == ( int ) type ) {
				enemyData = enemyDatas [ i ] ;
				break ;
			}
		}
		enemyBase.Init ( position , enemyData , isInWave , 0 , enemyCountInWave ) ;
		return enemyGameObject.GetComponent < EnemyBase > ( ) ;
	}

	public void Add ( EnemyBase target ) {
		target.ID = LevelTotalEnemyCount ;
		_enemys.Add ( target ) ;
	}

	public void Add ( EnemyProductor target ) {
		_enemyProductors.Add ( target ) ;
	}

	public void SpecialEnemyDeath ( ) {
		TotalDeathEnemyCount ++ ;
	}

	/// <summary>
	/// Ignores enemies that are still alive or not in the list. With isDe true, the enemy is
	/// removed without counting a death or telling GameManager. Outside replay, ObjectDeath runs
	/// and the death is recorded for later playback through SetEnemyDeath.
	/// </summary>
	public void EnemyDeath ( EnemyBase target , bool isDe = false ) {
		if ( ! target.IsDeath ) {
			OBTETIA_Debug.LogWarning ( target.name + " is still alive!" ) ;
			return ;
		}
		if ( ! _enemys.Remove ( target ) ) {
			OBTETIA_Debug.LogWarning ( target.name + " is not in _enemys" ) ;
			return ;
		}
		if ( ! isDe ) {
			TotalDeathEnemyCount ++ ;
			GameManager.Instance.EnemyDeath ( ) ;
		}
		if ( ! GlobalManager.Instance.IsReplay ) {
			target.ObjectDeath ( ) ;
			ReplayManager.Instance.EnemyDeathRecord ( target.ID , target.FinalBehitPart , Tools.Vector3ToVector2 ( target.transform.position ) , true , 0.0f , 0.0f ) ;
		}
	}

	/// <summary>
	/// Unlike EnemyDeath, this does not check IsDeath, tell GameManager, or record for replay. It
	/// only removes the enemy and counts the death.
	/// </summary>
	public void EnemyDeathByTimeLimit ( EnemyBase target ) {
		if ( ! _enemys.Remove ( target ) ) {
			OBTETIA_Debug.LogError ( target.name + " is not in _enemys" ) ;
			return ;
		}
		TotalDeathEnemyCount ++ ;
	}

	public void ResetEnemyCountInWave ( ) {
		enemyCountInWave = 0 ;
	}

	/// <summary>
	/// Returns null for an empty list or an index outside 0 to Count - 1.
	/// </summary>
	public EnemyBase GetEnemyByIndex ( int index ) {
		if ( _enemys.Count == 0 ) {
			return null ;
		}
		EnemyBase target = null ;
		if ( index < _enemys.Count && index >= 0 ) {
			target = _enemys [ index ] ;
		}
		else {
			return null ;
		}
		return target ;
	}

/// <summary>
/// 根據指定的位置和範圍去找最近敵人
/// </summary>
	public EnemyBase FindNearlyEnemy ( Vector3 pos , float range ) {
		EnemyBase result = null ;
		// Starting at INFINITY (50000) means no enemy farther than that is picked, even with a
		// larger range. Ties keep the enemy that comes first in the list.
		float dis = DataManager.INFINITY ;
		foreach ( EnemyBase e in _enemys ) {
			float d = Vector2.Distance ( pos , e.transform.position ) ;
			if ( d < range && d < dis ) {
				dis = d ;
				result = e ;
			}
		}
		return result ;
	}

	/// <summary>
	/// Returns a new list on each call, holding every enemy strictly within range on the 2D plane.
	/// </summary>
	public List < EnemyBase > FindEnemys ( Vector3 pos , float range ) {
		List < EnemyBase > buff = new List < EnemyBase > ( ) ;
		foreach ( EnemyBase e in _enemys ) {
			if ( Vector2.Distance ( pos , e.transform.position ) < range ) {
				buff.Add ( e ) ;
			}
		}
		return buff ;
	}
}
