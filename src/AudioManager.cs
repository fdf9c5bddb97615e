/*
 * Holds the game's sound sources as a singleton that survives scene loads. Callers reach it
 * through Instance, check that it exists, and play a source directly.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;

    public AudioSource[] beatenAss;
    public AudioSource[] punchAss;
    public AudioSource[] clickAss;
    public AudioSource[] bgmAss;

    public AudioSource avoidAs;
    public AudioSource coinAs;
    public AudioSource gameoverAs;
    public AudioSource rasingAs;
    public AudioSource wrongAs;
    public AudioSource fightAs;
    public AudioSource feverAs;
    public AudioSource LastPunchAs;
    public AudioSource clappingAs;
    public AudioSource reviveAs;
    public AudioSource rankAs;
    public AudioSource reinforceAs;

    public AudioSource failAs;
    public AudioSource successAs;
    public AudioSource readyAs;
    public AudioSource beepAs;

    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        // A later copy, such as one made when a scene reloads, destroys itself, so the first
        // instance and its sources stay in use.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    private void Start()
    {
        // Marks the object so it and its sources are not unloaded when a new scene loads.
        DontDestroyOnLoad(gameObject);
    }
}
