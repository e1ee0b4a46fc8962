/*
 * Shows a dress item only while its PlayerPrefs key holds a nonzero value, checked on every
 * enable, and initialises its localization module at start.
 */
using UnityEngine;

public class Dress_item : MonoBehaviour
{
    public Localization_module localization_module;
    public string pprefs_key;

    void OnEnable()
    {
        if (PlayerPrefs.GetInt(pprefs_key) == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    // Use this for initialization
    void Start ()
    {
        localization_module.Initialization();
    }
}
