/*
 * Keeps one persistent sound object that holds a pool of ten effect AudioSources and one looping
 * background-music AudioSource. PlayEffectWave only queues a clip. Update drains that queue each
 * frame and hands each clip to the first idle pooled source through a coroutine that plays the
 * clip and then clears it. Background music is loaded by name from Resources and tracked by name.
 * Instance finds or creates the component and runs Init, which adds the listener and all the
 * sources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    private const int miEffectWaveAudioSourceCount = 10;

    private static SoundManager sInstance;
    private static GameObject sGameObject;


    public AudioSource[] maEffectWaveAudioSource = null;
    private Queue<AudioClip> mAudioClipPlayQueue = new Queue<AudioClip>();
    public float mfEffectWaveVolume = 0.5f;
    public bool mbEffectWaveMute = false;

    private AudioSource mBGMAudioSource = null;
    public float mfBGMVolume = 0.5f;
    private string mCurBGMAudioClipName = null;
    public bool mbBGMMute = false;


    /// <summary>
    /// Init runs only while sInstance is still null, whether the component was found in the scene
    /// or newly created.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (!sInstance)
            {
                // Check if an instance already exists.
                sInstance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
                if (sInstance)
                {
                    sInstance.Init();
                }
            }

            if (!sInstance)
            {
                sGameObject = new GameObject("SoundManager Instance");
                sInstance = sGameObject.AddComponent<SoundManager>();
                sInstance.Init();
            }

            return sInstance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Clearing the statics lets a later Instance call start over instead of keeping the old
    /// object.
    /// </summary>
    void OnApplicationQuit()
    {
        sInstance = null;
        sGameObject = null;
    }

    public void Init()
    {
        gameObject.AddComponent<AudioListener>();

        maEffectWaveAudioSource = new AudioSource[miEffectWaveAudioSourceCount];

        for (int i = 0; i < miEffectWaveAudioSourceCount; i++)
        {
            AudioSource oAudioSource = gameObject.AddComponent<AudioSource>();
            oAudioSource.rolloffMode = AudioRolloffMode.Linear;
            maEffectWaveAudioSource[i] = oAudioSource;
        }

        mBGMAudioSource = gameObject.AddComponent<AudioSource>();
        mBGMAudioSource.rolloffMode = AudioRolloffMode.Linear;

        mCurBGMAudioClipName = string.Empty;
    }

    /// <summary>
    /// Returns the first pooled source that is not playing, or null when all ten are busy.
    /// </summary>
    private AudioSource GetEnableEffectWaveAudioSource()
    {
        for (int i = 0; i < maEffectWaveAudioSource.Length; i++)
        {
            if (maEffectWaveAudioSource[i].isPlaying == false)
            {
                return maEffectWaveAudioSource[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Pitch follows Time.timeScale at the moment playback starts. Volume is also read only once
    /// here, so a later change to mfEffectWaveVolume does not affect a clip that is already
    /// playing.
    /// </summary>
    private IEnumerator PlayEffectWaveCoroutine(AudioSource oAudioSource, AudioClip oAudioClip)
    {
        oAudioSource.pitch = Time.timeScale;
        oAudioSource.clip = oAudioClip;
        oAudioSource.volume = mfEffectWaveVolume;
        oAudioSource.Play();
        while (oAudioSource.isPlaying)
        {
            yield return null;
        }

        oAudioSource.clip = null;
    }

    /// <summary>
    /// A clip already waiting in the queue is not added again, so repeated requests for one clip
    /// before the next Update play it once.
    /// </summary>
    public void PlayEffectWave(AudioClip oAudioClip)
    {
        if (mbEffectWaveMute)
            return;


        AudioClip[] aAudioClipArray = mAudioClipPlayQueue.ToArray();
        for (int i = 0; i < aAudioClipArray.Length; i++)
        {
            if (aAudioClipArray[i] == oAudioClip)
            {
                return;
            }
        }
        mAudioClipPlayQueue.Enqueue(oAudioClip);
    }

    /// <summary>
    /// A request for the BGM name already current is ignored and does not restart the music. When
    /// muted, the music still starts but at volume 0, so unmuting can raise it.
    /// </summary>
    public void PlayBGM(string AudioClipName)
    {
        if (mCurBGMAudioClipName == AudioClipName)
            return;

        if (mBGMAudioSource.isPlaying == true)
        {
            mBGMAudioSource.Stop();
        }

        AudioClip oAudioClip = Resources.Load<AudioClip>("Sound/BGM/" + AudioClipName);

        mBGMAudioSource.pitch = Time.timeScale;
        mBGMAudioSource.clip = oAudioClip;
        mBGMAudioSource.loop = true;
        if (mbBGMMute)
        {
            mBGMAudioSource.volume = 0;
        }
        else
        {
            mBGMAudioSource.volume = mfBGMVolume;
        }
        mBGMAudioSource.Play();
        mCurBGMAudioClipName = AudioClipName;
    }

    public void StopBGM()
    {
        mBGMAudioSource.Stop();
        // Clearing the name lets the next PlayBGM of the same clip start it again.
        mCurBGMAudioClipName = string.Empty;
    }

    public void ChanageBGMVolume(float fBGMVolume)
    {
        mfBGMVolume = fBGMVolume;

        mBGMAudioSource.volume = fBGMVolume;
    }

    /// <summary>
    /// Only a playing source has its volume changed. A stopped source picks up the mute flag on the
    /// next PlayBGM.
    /// </summary>
    public void SetBGMMute(bool bBGMMute)
    {
        mbBGMMute = bBGMMute;

        if (bBGMMute)
        {
            if (mBGMAudioSource.isPlaying == true)
            {
                mBGMAudioSource.volume = 0;
            }
        }
        else
        {
            if (mBGMAudioSource.isPlaying == true)
            {
                mBGMAudioSource.volume = mfBGMVolume;
            }
        }
    }

    /// <summary>
    /// While muted, draining stops and queued clips stay for a later frame. A clip is dequeued even
    /// when no source is free, so it is dropped. StartCoroutine runs the coroutine up to its first
    /// yield at once, so the chosen source is already playing before the next search.
    /// </summary>
    void Update()
    {
        while (mAudioClipPlayQueue.Count > 0)
        {
            if (mbEffectWaveMute)
            {
                return;
            }


            AudioSource oAudioSource = GetEnableEffectWaveAudioSource();


            AudioClip oAudioClip = mAudioClipPlayQueue.Dequeue();
            if (oAudioSource != null)
            {
                StartCoroutine(PlayEffectWaveCoroutine(oAudioSource, oAudioClip));
            }
        }
    }
}
