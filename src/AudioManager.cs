/*
 * Keeps a single AudioManager alive across scene loads and plays all game audio from it by string
 * key. Music goes through one shared AudioSource, so starting a track replaces whatever was
 * playing. Sound effects each get a temporary GameObject with its own AudioSource, which a
 * coroutine on this manager destroys once the clip's length has passed. DoMusicTransition is a
 * coroutine that callers must run with StartCoroutine; it fades out, swaps the track through
 * StopMusic and PlayMusic, then fades back in.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    // Singleton para el Audio Manager
    private static AudioManager instance;

    /// <summary>
    /// musicSource is the only source music uses; PlayMusic swaps its clip and DoMusicTransition
    /// drives its volume.
    /// </summary>
    [Header("Music Sources")]
    [SerializeField] public AudioSource musicSource;

    [Header("Music")]
    [SerializeField] public AudioClip mainMenuMusic;
    [SerializeField] public AudioClip roundMenuMusic;
    [SerializeField] public AudioClip tenseRoundMenuMusic;

    [Header("Card Sounds")]
    [SerializeField] public AudioClip shootCardSound;
    [SerializeField] public AudioClip shieldCardSound;
    [SerializeField] public AudioClip reloadCardSound;
    [SerializeField] public AudioClip pickCardSound;
    [SerializeField] public AudioClip dropCardSound;
    [SerializeField] public AudioClip revealCardSound;
    [SerializeField] public AudioClip healCardSound;
    [SerializeField] public AudioClip lootCardSound;
    [SerializeField] public AudioClip doubleShootCardSound;

    [Header("UI Sounds")]
    [SerializeField] public AudioClip hoverMouseSound;
    [SerializeField] public AudioClip clickMouseSound;
    [SerializeField] public AudioClip transitionSound;
    [SerializeField] public AudioClip gameWonSound;
    [SerializeField] public AudioClip gameLostSound;
    [SerializeField] public AudioClip oponentKillSound;

    // Instancia del Audio Manager para reutilizarla en otros scripts (PATRÓN SINGLETON)
    public static AudioManager Instance 
    {
        // Stays null until some AudioManager's Awake has run, and callers such as CardManager
        // dereference it directly.
        get { return instance; } 
    }

    private void Awake() // El audio manager no se destruye al cambiar de escena
    {
        // Singleton del AudioManager. Impide que se duplique
        if (instance != null && instance != this)
        {
            // A second copy, for example from reloading a scene that contains one, destroys its
            // whole GameObject and returns before touching instance, so the first manager keeps
            // playing.
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
            // Surviving scene loads lets music continue and lets pending cleanup coroutines, which
            // run on this component, finish.
            DontDestroyOnLoad(this.gameObject);
        }
    }


    /*
    * Play Audioclips as soundeffects in a separate gameobject
    */
    public void PlaySoundEffect(string soundClip)
    {
        AudioClip SOUND = null;

        // Keys must match the field names exactly, including case. An unknown key leaves SOUND
        // null, as does a known key whose clip is unassigned, and either way nothing plays.
        switch (soundClip)
        {
            case "shootCardSound":
                SOUND = shootCardSound;
                break;
            case "shieldCardSound":
                SOUND = shieldCardSound;
                break;
            case "reloadCardSound":
                SOUND = reloadCardSound;
                break;
            case "pickCardSound":
                SOUND = pickCardSound;
                break;
            case "dropCardSound":
                SOUND = dropCardSound;
                break;
            case "revealCardSound":
                SOUND = revealCardSound;
                break;

            case "hoverMouseSound":
                SOUND = hoverMouseSound;
                break;
            case "clickMouseSound":
                SOUND = clickMouseSound;
                break;
            case "transitionSound":
                SOUND = transitionSound;
                break;
            case "healCardSound":
                SOUND = healCardSound;
                break;
            case "lootCardSound":
                SOUND = lootCardSound;
                break;
            case "doubleShootCardSound":
                SOUND = doubleShootCardSound;
                break;
            case "gameWonSound":
                SOUND = gameWonSound;
                break;

            case "gameLostSound":
                SOUND = gameLostSound;
                break;

            case "oponentKillSound":
                SOUND = oponentKillSound;
                break;
        }
    
        if (SOUND != null)
        {
            // Each effect gets its own source, so overlapping effects don't cut each other or the
            // music off.
            GenerateAudioSource(SOUND);
        }
    }

    /**
     * Plays Music with smooth transitions
     */
    public void PlayMusic(string musicClip)
    {
        AudioClip MUSIC = null;
        // Every track loops except the main menu music, which plays once.
        bool LOOP = true;

        switch (musicClip)
        {
            case "mainMenuMusic":
                MUSIC = mainMenuMusic;
                LOOP = false;
                break;
            case "roundMenuMusic":
                MUSIC = roundMenuMusic;
                break;
            case "tenseRoundMenuMusic":
                MUSIC = tenseRoundMenuMusic;
                break;
        }
    
        // An unknown key leaves the current music untouched.
        if (MUSIC != null)
        {
            musicSource.clip = MUSIC;
            musicSource.loop = LOOP;
            musicSource.Play();
        }
    }

    public void StopMusic()
    {
        if(musicSource.isPlaying)
            musicSource.Stop();
    }

    /**
     * A transition with transitions for the songs 
     */
    public System.Collections.IEnumerator DoMusicTransition(string clipToPlay)
    {
        // musicSource.clip must already be set because its name is read here. The clip's asset
        // name is compared with the key, so the fade is skipped only when the asset is named like
        // its key.
        if(musicSource.clip.name != clipToPlay)
        {
            // Each half of the fade lasts 0.5 s, so a full swap takes about one second.
            float transitionTime = .5f;
            float elapsedTime = 0f;
            while (elapsedTime < transitionTime)
            {
                elapsedTime += Time.deltaTime;
                // At 0.25 s, Lerp(1, 0, 0.5) gives a volume of 0.5. Ratios above 1 clamp to 0 on
                // the overshooting last frame.
                musicSource.volume = Mathf.Lerp(1f, 0f, elapsedTime / transitionTime);
                yield return null;
            }
            // The loop exits on the first frame past 0.5 s, so this pins the volume to exactly 0.
            musicSource.volume = 0f;

            StopMusic();
            // PlayMusic leaves the volume alone, so the new track starts silent and fades in
            // below. An unknown key leaves the music stopped.
            PlayMusic(clipToPlay);

            elapsedTime = 0f;
            while (elapsedTime < transitionTime)
            {
                elapsedTime += Time.deltaTime;
                musicSource.volume = Mathf.Lerp(0f, 1f, elapsedTime / transitionTime);
                yield return null;
            }
            // The fade always ends at full volume 1.
            musicSource.volume = 1f;
        }
        

    }

    private void GenerateAudioSource(AudioClip toPlay)
    {
        GameObject tempObject = new GameObject("TMPAudioObject");
        AudioSource tempPlayer = tempObject.AddComponent<AudioSource>();
        tempPlayer.clip = toPlay;
        tempPlayer.loop = false;
        // A spatialBlend of 0 plays the sound fully 2D, so the temporary object's position has no
        // effect on loudness.
        tempPlayer.spatialBlend = 0f;
        tempPlayer.Play();

        // The timed destroy runs as a coroutine on this manager, not on the temporary object.
        StartCoroutine(CheckAudioCompletion(tempObject, tempPlayer.clip.length));
    }

    private System.Collections.IEnumerator CheckAudioCompletion(GameObject audioObject, float clipLength)
    {
        // WaitForSeconds counts scaled game time, so a lower Time.timeScale stretches the wait.
        yield return new WaitForSeconds(clipLength);

        // Destroying the GameObject removes its AudioSource with it.
        Destroy(audioObject);
    }
}
