/*
 * Fills one level button: shows its number, shows the lock while the level is locked and the
 * complete mark when hasShow is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
    public Text LevelText;
    public GameObject Lock;
    public GameObject Complete;

    public void Init(bool hasShow, bool hasUnlock, int levelNumber)
    {
        LevelText.text = levelNumber.ToString();
        Lock.SetActive(!hasUnlock);
        Complete.SetActive(hasShow);
    }
}
