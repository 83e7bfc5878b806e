/*
 * Turns each shot report into hit, headshot and combo statistics on GameManager, and plays the
 * matching kill sounds. GetShoot is the only entry point: the part hit and a kill flag decide
 * which counters move, and every call ends by raising GameManager's maxComboCount if the current
 * combo has passed it.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

    private static ScoreManager _Instance;
    public static ScoreManager Instance {
        get {
            if (_Instance == null) {
                Debug.LogError("ScoreManager havent init!!");
                return null;
            }

            return _Instance;
        }
    }

    // member variable
    public int ComboCount {
        get {
            return _comboCount;            
        }
    }

    private int _comboCount = 0;
    private bool _hasFirstShoot;
    private AudioSource _audioSource;

    void Awake() {
        _Instance = this;
        _audioSource = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start () {
	
	}
	
    /// <summary>
    /// isDeath is read as 1 = kill, 0 = hit without kill, and -1 = combo break. Any other value
    /// changes only the headshot count. Example: kill, kill, then -1 gives combo 1, 2, 0 and leaves
    /// maxComboCount at least 2.
    /// </summary>
    public void GetShoot(EnemyPart part, int isDeath)
    {
        if (part == EnemyPart.HEAD)
        {
            // Counted for every head hit, whether or not it kills.
            UnityAllScenesSingleton<GameManager>.Instance.headShotCount++;
        }
        // Resolve the headding
        if (part == EnemyPart.HEAD && isDeath == 1)
        {
            // The headshot sound plays 0.1 s later, so it lands after the kill sound started
            // further down in this call.
            StartCoroutine(OBTETIA.Util.DelayToInvoke.DelayToInvokeDo(() =>
            {
                MyAudioManager.Instance.Play(
                    AudioName.GetAudioByIndex(AudioName.HeadDing,1), 
                    _audioSource.transform, 
                    1f * MyAudioManager.Instance.GetCurrVolume(), 
                    false, false);
            },0.1f));
        }

        // Resolve the combo
        if (part == EnemyPart.NONE)
        {
            _comboCount = 0;
        }
        else if (isDeath == 1)
        {
            UnityAllScenesSingleton<GameManager>.Instance.hitCount++;
            _comboCount++;
            UnityAllScenesSingleton<GameManager>.Instance.TotalHitEnemyCount++;
            // The first kill of this manager's lifetime plays the first-kill sound; later kills
            // pick a multikill clip indexed by the current combo.
            if (!_hasFirstShoot)
            {
                MyAudioManager.Instance.Play(AudioName.FIrstKill, _audioSource, 0.6f);
                _hasFirstShoot = true;
            }
            else
            {
                MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.Multikill_CT,_comboCount), _audioSource, 0.6f);
            }
        }
        else if (isDeath == 0)
        {
            UnityAllScenesSingleton<GameManager>.Instance.hitCount++;
        }
        else if (isDeath == -1)
        {
            _comboCount = 0;
        }

        if (UnityAllScenesSingleton<GameManager>.Instance.maxComboCount < _comboCount)
        {
            UnityAllScenesSingleton<GameManager>.Instance.maxComboCount = _comboCount;
        }
    }


}
