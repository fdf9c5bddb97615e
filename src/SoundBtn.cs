/*
 * One of several volume buttons, each carrying its own volume value. A click saves and applies
 * that volume, plays a click sound and posts VolumeChange. Every listening button then shows its
 * outline only if it was the sender.
 */
using UnityEngine;
using UnityEngine.UI;
using AvoEx;

[RequireComponent(typeof(Button))]
public class SoundBtn : MonoBehaviour, IListener
{
    private Button btn;
    public GameObject outLineObj;
    public float volume = 1f;

    public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
    {
        outLineObj.SetActive(sender.Equals(this));
    }

    public float Volume
    {
        get { return EncryptPrefs.GetFloat("AudioVolume", 1f); }

        set
        {
            EncryptPrefs.SetFloat("AudioVolume", value);
            // Applies the button's own volume field, not value; VolumeControl, the only caller,
            // passes that same field.
            AudioListener.volume = volume;

            if (AudioManager.Instance) AudioManager.Instance.clickAss[1].Play();

            EventManager.Instance.EventPost(EVENT_TYPE.VolumeChange, this);
        }
    }

    private void Awake()
    {
        btn = GetComponent<Button>();

        // The outline starts on only for the button whose volume exactly equals the saved volume.
        outLineObj.SetActive(Volume.Equals(volume));
    }

    private void Start()
    {
        // Registering in Start means all buttons exist before any click can post an event.
        EventManager.Instance.AddListener(EVENT_TYPE.VolumeChange, this);

        btn.onClick.AddListener(VolumeControl);
    }

    private void VolumeControl()
    {
        Volume = volume;
    }
}
