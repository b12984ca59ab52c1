using UnityEngine;

public class GroundAudio : MonoBehaviour {

    public AudioClip groundAudio;
    AudioSource groundAudioSource;
    public float groundAudioVolume = 1.0f;
    public float groundAudioPitchFactor;
    public float maxDistance = 30.0f;

	// Use this for initialization
	void Start () {
        // Created with volume 0 and looping; FixedUpdate sets volume and pitch each step so the
        // sound follows the public fields.
        groundAudioSource = CreateAudioSource(groundAudio, true, true, this.transform.position);
    }

    void FixedUpdate()
    {
        // Volume and pitch are refreshed in both branches; only play state depends on the sound
        // setting.
        if (GameConfig.GameSoundOpen) {
            groundAudioSource.volume = groundAudioVolume;
            groundAudioSource.pitch = groundAudioPitchFactor;
            if (!groundAudioSource.isPlaying){
                groundAudioSource.Play ();
            }
        }else{
            groundAudioSource.volume = groundAudioVolume;
            groundAudioSource.pitch = groundAudioPitchFactor;
            if (groundAudioSource.isPlaying){
                groundAudioSource.Stop ();
            }
        }
    }

    //helper function to create an audio source, set its parameters, and make it play.
    //this is a much more compact (and easier!) way of doing things than
    //adding and editing AudioSources using the inspector.

    AudioSource CreateAudioSource(AudioClip clip, bool loop, bool playImmediately, Vector3 position)
    {
        AudioSource newAudioSource = this.gameObject.AddComponent<AudioSource>();

        //set the properties of the source
        newAudioSource.clip = clip;
        newAudioSource.playOnAwake = false;
        newAudioSource.maxDistance = maxDistance;
        newAudioSource.rolloffMode = AudioRolloffMode.Linear;
        // Fully 3D, fading linearly to silence at maxDistance, 30 units by default.
        newAudioSource.spatialBlend = 1;

        if (loop)
        {
            // Looping sources start silent so playing immediately makes no burst before
            // FixedUpdate sets the volume.
            newAudioSource.volume = 0;
            newAudioSource.loop = true;
        }
        else
            newAudioSource.loop = false;

        if (playImmediately)
            newAudioSource.Play();

        return newAudioSource;
    }
}
