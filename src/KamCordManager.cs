/*
 * Wraps Everyplay video recording in a singleton. Each start method begins recording, sets the
 * started flag and stamps the start time. Each stop method ends recording only while that flag is
 * set, then attaches level and game-mode metadata; the regular stop also attaches the score. Pause
 * uses the same flag, while resume checks Everyplay's own paused state instead. Awake runs before
 * Start, so RegisterCallbacks is called before SetMetaData.
 */
using UnityEngine;
using System;

public class KamCordManager : Singleton<KamCordManager>
{
    #region VARIABLES
    /// <summary>
    /// Internal so other classes can read it; only StopRecording sets it true, and only
    /// StartBonusRoundRecording resets it to false.
    /// </summary>
    internal bool firstVideoRecorded = false;
    /// <summary>
    /// Local clock time of the last start, which both stop methods subtract from the current time.
    /// </summary>
    private System.DateTime recordingStartedAt;
    /// <summary>
    /// Set by either start method and cleared by either stop; stop and pause calls do nothing while it is false.
    /// </summary>
    private bool _isRecordingStart = false;
    #endregion
    #region REGISTER_CALLBACKS
    void Awake()
    {
        RegisterCallbacks();
    }

    void RegisterCallbacks()
    {
    }
    #endregion
    #region UNITY_FUNCTIONS
    void Start()
    {
        SetMetaData();
    }

    void Update()
    {
    }
    #endregion
    #region MANAGEMENT_FUNCTIONS
    public void StartRecording()
    {
        Everyplay.StartRecording();
        
        // Setting the flag enables the stop and pause methods; calling a start again while
        // recording only restamps the time.
        _isRecordingStart = true;

        recordingStartedAt = System.DateTime.Now;
    }

    public void StartBonusRoundRecording()
    {
        Everyplay.StartRecording();

        _isRecordingStart = true;

        // Cleared here, and StopBonusRoundRecording leaves it false, so it stays false after a
        // bonus round until a regular StopRecording runs.
        firstVideoRecorded = false;

        recordingStartedAt = System.DateTime.Now;
    }

    public void StopBonusRoundRecording()
    {
        // A repeated stop, or a stop with no earlier start, does nothing because the flag is
        // already false.
        if (_isRecordingStart)
        {
            Everyplay.StopRecording();
            _isRecordingStart = false;
            // Elapsed seconds as a double; for example, a start 45 seconds earlier gives 45.0.
            double length = (System.DateTime.Now - recordingStartedAt).TotalSeconds;

            // Metadata is set only after recording has stopped; unlike StopRecording, this path
            // adds no score.
            Everyplay.SetMetadata("Level", GlobalUtility.currentLevel);
            Everyplay.SetMetadata("Game Mode", GlobalUtility.gameMode);
        }
    }

    public void StopRecording()
    {
        if (_isRecordingStart)
        {
            Everyplay.StopRecording();
            _isRecordingStart = false;
            double length = (System.DateTime.Now - recordingStartedAt).TotalSeconds;

            firstVideoRecorded = true;

            Everyplay.SetMetadata("Level", GlobalUtility.currentLevel);
            Everyplay.SetMetadata("Game Mode", GlobalUtility.gameMode);
            // Reads the score through the GameManager singleton, so GameManager.Instance must
            // exist when this runs.
            Everyplay.SetMetadata("score", GameManager.Instance.TotalPoints);
        }
    }

    public void PauseRecording()
    {
        if (_isRecordingStart)
        {
            Everyplay.PauseRecording();
        }
    }

    public void ResumeRecording()
    {
        // Unlike PauseRecording, this ignores the started flag and relies only on Everyplay
        // reporting a paused state.
        if (Everyplay.IsPaused())
        {
            Everyplay.ResumeRecording();
        }
    }

    public void ShowRecordedVideo()
    {
        // Plays whatever recording Everyplay holds last, without checking the started flag.
        Everyplay.PlayLastRecording();
    }
    #endregion
    #region OTHER_FUNCTIONS
    void SetMetaData()
    {
    }
    #endregion
    #region CALLBACK FUNTIONS
    void MyKamcordDidStartRecording()
    {
    }

    void MyKamcordDidStopRecording()
    {
    }

    void MyKamcordViewDidAppear()
    {
    }

    void MyKamcordViewWillDisappear()
    {
    }

    void MyKamcordViewDidDisappear()
    {
    }

    void MyKamcordViewDidNotAppear()
    {
    }

    void MyKamcordWatchViewDidAppear()
    {
    }

    void MyKamcordWatchViewWillDisappear()
    {
    }

    void MyKamcordWatchViewDidDisappear()
    {
    }

    void MyVideoThumbnailReadyAtFilePath(string filepath)
    {
    }

    void MyShareButtonPressed()
    {
    }

    void MyVideoWillBeginUploading(string videoID,string url)
    {
    }

    void MyVideoUploadProgressed(string videoID,float progress)
    {
    }

    void MyVideoFinishedUploading(string videoID,bool success)
    {
    }

    void MyVideoSharedToFacebook(string videoID,bool success)
    {
    }

    void MyVideoSharedToTwitter(string videoID,bool success)
    {
    }

    void MyVideoSharedToYoutube(string videoID,bool success)
    {
    }

    void MySnapshotReadyAtFilePath(string filepath)
    {
    }

    void MyPushNotifCallToActionButtonPressed()
    {
    }

    void MyAdjustAndroidWhitelist()
    {
    }

    void MyIsEnabledChanged(bool enabled)
    {
    }
    #endregion
}
