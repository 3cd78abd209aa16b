/*
 * Loops background songs on one AudioSource and plays voice clips on a second. Start takes the
 * first two AudioSources found in the children: index 0 for music, index 1 for voice. Update
 * starts the next song round-robin once the current one stops, and plays queued voice clips one at
 * a time in the order they were added. The PlayVoiceByName overloads either queue a clip, cut in
 * immediately, or play only when idle. StopMusicOrVoice clears the play flags, and Update then
 * stops the matching player.
 */
using System.Collections.Generic;

using UnityEngine;

public class musicPlaylist : MonoBehaviour
{
    public static musicPlaylist instance;
    private AudioSource _player;
    private int _songCounter;
    private int _numberOfSongs;
    /// <summary>
    /// Set when a song starts and cleared once the player goes quiet, so the following Update
    /// starts the next song.
    /// </summary>
    private bool _songPlaying;

    public AudioClip[] songs;
    public AudioClip[] voiceClipArray;
    private AudioSource _voicePlayer;
    public bool playMusic = true;
    public bool playVoice = true;

    private List<AudioClip> _voiceClipsToPlay = new List<AudioClip>();
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        AudioSource[] audios = transform.GetComponentsInChildren<AudioSource>();
        _player = audios[0];
        _voicePlayer = audios[1];
        _numberOfSongs = songs.Length;
        // Keeps the app updating, and so the playlist advancing, while it is out of focus.
        Application.runInBackground = true;
    }

    private void Update()
    {
        if(playMusic)
        {
            if(!_songPlaying)
            {
                _player.clip = songs[_songCounter];
                _player.Play();
                // The index wraps: with 3 songs the order is 0, 1, 2, 0, and so on. It is not
                // reset when music is turned off, so playback resumes with the next song.
                _songCounter++;
                if(_songCounter>=_numberOfSongs)
                    _songCounter = 0;
                _songPlaying = true;
            }
            else
            {
                if(!_player.isPlaying)
                    _songPlaying = false;
            }
        }
        else
        {
            if(_player.isPlaying)
                _player.Stop();
        }

        if(playVoice)
        {
            if(_voiceClipsToPlay.Count > 0)
            {
                // A queued clip waits until the voice player is idle, including while a cut-in
                // clip plays.
                if(!_voicePlayer.isPlaying)
                {
                    _voicePlayer.clip = _voiceClipsToPlay[0];
                    _voicePlayer.Play();
                    _voiceClipsToPlay.RemoveAt(0);
                }
            }
        }
        else
        {
            if(_voicePlayer.isPlaying)
                _voicePlayer.Stop();
        }
    }

    /// <summary>
    /// With isRunTime false, the clip is queued behind the others. With true, it replaces whatever
    /// voice is playing at once, or is dropped if voice is off. A name that is not found yields a
    /// null clip.
    /// </summary>
    public void PlayVoiceByName(string voiceName, bool isRunTime)
    {
        if(!isRunTime)
        {
            _voiceClipsToPlay.Add(GetVoiceClip(voiceName));

        }
        else
        {
            if(playVoice)
            {
                _voicePlayer.clip = GetVoiceClip(voiceName);
                _voicePlayer.Play();
            }
        }
    }

    /// <summary>
    /// Dropped entirely if voice is off or a voice clip is already playing; it is not queued.
    /// </summary>
    public void PlayVoiceByName(string voiceName)
    {
        if(playVoice && !_voicePlayer.isPlaying)
        {
            _voicePlayer.clip = GetVoiceClip(voiceName);
            _voicePlayer.Play();
        }
    }

    /// <summary>
    /// Linear search by clip name; returns the first match, or null.
    /// </summary>
    private AudioClip GetVoiceClip(string voiceName)
    {
        for(var i = 0; i<voiceClipArray.Length; i++)
        {
            if(voiceClipArray[i].name == voiceName)
            {
                return voiceClipArray[i];
            }
        }
        return null;
    }

    /// <summary>
    /// mType 0 stops music and any other value stops voice. Nothing here turns either flag back on.
    /// </summary>
    public void StopMusicOrVoice(bool allStop, int mType)
    {
        if(allStop)
        {
            playMusic = false;
            playVoice = false;
        }
        else
        {
            if(mType == 0)
            {
                playMusic = false;
            }
            else
            {
                playVoice = false;
            }
        }
    }
}
