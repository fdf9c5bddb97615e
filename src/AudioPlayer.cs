/*
 * Plays one audio source from an inspector-filled list by index, and does nothing when the index
 * is past the end.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    public List<AudioSource> AudioList;

    public void PlayAsByIndex(int index)
    {
        if(AudioList.Count >= index+1)
            AudioList[index].Play();
    }
}
