/*
 * Starts every AudioSource on its object through the shared audio manager once the GameManager
 * singleton exists. It checks in Start and then every frame until it has run, and it unregisters
 * the sources on destroy.
 */
using UnityEngine;

public class AudioPart:MonoBehaviour
{
    AudioSource[] audioSources;
    bool hasInit = false;

    void Start()
    {
        CheckInit();        
    }

    void CheckInit() {
        if (hasInit == false && UnityAllScenesSingleton<GameManager>.GetInstance() != null) {
            Init();
        }
    }

    public void Init(){
        hasInit=true;
        audioSources=GetComponents<AudioSource>();
        foreach (var audioSource in audioSources) {
            MyAudioManager.Instance.AddGlobalAudioSource(audioSource);
            // Scales by the manager's current volume, so each source's own volume acts as a
            // fraction of it.
            audioSource.volume*= MyAudioManager.Instance.GetCurrVolume();
            audioSource.Play();
        }
    }

    void Update()
    {
        CheckInit();
    }

    private void OnDestroy() {
        if (audioSources == null) {
            return;
        }
        foreach (var audioSource in audioSources) {
            MyAudioManager.Instance.RemoveGlobalAudioSource(audioSource);
        }

    }
}
