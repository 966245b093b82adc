/*
 * Fires a beat event at an interval derived from the current track's tempo, cycling through a
 * four-step pattern of quarter, half, quarter and full. ChangeSong and ChangeTempoByIndex set the
 * tempo and reset the timer. Update adds frame time and raises OnBeatTick with the beat type and a
 * running count each time the interval is reached.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BeatEventArgs : EventArgs
{
    private readonly BeatType beatType;
    private readonly int beatCounter;

    public BeatEventArgs(BeatType beatType, int beatCounter)
    {
        this.beatType = beatType;
        this.beatCounter = beatCounter;
    }

    public BeatType BeatType { get { return beatType; } }

    public int BeatCounter { get { return beatCounter; } }
}

public class RhythmManager : MonoBehaviour {

    // Singleton pattern
    public static RhythmManager instance;

    public delegate void Beat(BeatEventArgs e);
    public static event Beat OnBeatTick;

    public int BeatCounter
    {
        get { return beatCounter; }
    }

    /// <summary>
    /// The beat counter modulo 4 picks the type. Counts 0, 1, 2, 3 give Quarter, Half, Quarter,
    /// Full, and count 4 starts over with Quarter.
    /// </summary>
    static readonly BeatType[] beatOrder = { BeatType.Quarter, BeatType.Half, BeatType.Quarter, BeatType.Full };

    int beatCounter;
    float timer = 0;

    [HideInInspector]
    public float tempoBPM;

    [HideInInspector]
    public float timePerBeat;

    [HideInInspector]
    public TrackRewardObject currentTrack;

    [HideInInspector]
    public BGMType currentBGMType;

    BeatType currentBeat;

    void Awake () {
        instance = this;
	}
	
	// Update is called once per frame
	void Update () {
        // At most one tick fires per frame. Subtracting the interval instead of zeroing the timer
        // carries the overshoot into the next beat.
        if (timer >= timePerBeat)
        {
            timer -= timePerBeat;

            currentBeat = beatOrder[beatCounter % beatOrder.Length];

            if (OnBeatTick != null)
            {
                OnBeatTick(new BeatEventArgs(currentBeat, beatCounter));
            }

            beatCounter++;
        }

        timer += Time.deltaTime;
    }

    public void ChangeSong(TrackRewardObject _track, bool _shield = false)
    {
        // The switch happens only when there is no track yet, or the wanted BGM type differs from
        // the playing one. Shield mode compares against the track's shield BGM type.
        if (currentTrack == null || (!_shield && currentBGMType != _track.bgmType) || _shield && currentBGMType != _track.shieldBgmType)
        {
            currentTrack = _track;


            tempoBPM = currentTrack.bpm[0];
            if (!_shield)
            {
                currentBGMType = _track.bgmType;
            }
            else
            {
                currentBGMType = _track.shieldBgmType;
            }

            // The new clip starts at the current playback time, so switching keeps the song
            // position.
            float time = AudioManager.instance.BGMAudioSource.time;
            AudioManager.instance.PlayAudioClip(currentBGMType, 1f, 1, time);

            timer = 0;
            // The interval is 30 / BPM seconds, half a beat. For example, 120 BPM gives 0.25 s per
            // tick.
            timePerBeat = 30 / tempoBPM;
        }

    }

    public void ChangeTempoByIndex(int index)
    {
        // An index past the end is clamped to the last tempo. For example, index 5 on a
        // three-entry list uses bpm[2].
        if (index >= currentTrack.bpm.Length)
        {
            index = currentTrack.bpm.Length - 1;
        }

        tempoBPM = currentTrack.bpm[index];

        timer = 0;
        timePerBeat = 30 / tempoBPM;
    }
}
