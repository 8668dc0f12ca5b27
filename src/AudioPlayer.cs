using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    public AudioSource clip;
    // Start is called before the first frame update
    void Start()
    {
        // Playback starts once, when this object starts.
        clip.Play();
    }
}
