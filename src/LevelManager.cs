using UnityEngine;

/// <summary>
/// Holds each level's root object. Only the root of Preferences.Instance.Level stays active; level 1
/// is Levels[0].
/// </summary>
public class LevelManager : MonoBehaviour
{
    public GameObject[] Levels;

    void Start()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            Levels[i].SetActive(i == Preferences.Instance.Level - 1);
        }
    }
}
