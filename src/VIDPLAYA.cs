using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class VIDPLAYA : MonoBehaviour
{
    public RawImage image;
    public VideoClip videoToPlay;

    private VideoPlayer videoPlayer;
    private VideoSource videoSource;

    private AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        // Keeps the video playing when the window loses focus.
        Application.runInBackground = true;
        StartCoroutine(playVideo());
    }

    IEnumerator playVideo()
    {
        videoPlayer = gameObject.AddComponent<VideoPlayer>(); //Add VideoPlayer to the GameObject
        audioSource = gameObject.AddComponent<AudioSource>();  //Add AudioSource

        videoPlayer.playOnAwake = false; //We want to play our video via a script, not instant, so we disable this
        audioSource.playOnAwake = false;
        audioSource.Pause(); //We want the audio to pause at first, so we do this

        videoPlayer.source = VideoSource.VideoClip;  //We want to play from video clip not from url

        // Audio routing and the track must be set before Prepare.
        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource; //We want to play back audio through a speaker

        videoPlayer.EnableAudioTrack(0, true);

        videoPlayer.SetTargetAudioSource(0, audioSource);   //Set Audio Output to AudioSource	

        videoPlayer.clip = videoToPlay; //This is a reference to your video your player is going to play

        videoPlayer.Prepare();  //Make sure the video player is prepared before you start drawing videos to the buffer

        // Checks once per frame until the clip is prepared; the texture is only assigned after
        // this.
        while (!videoPlayer.isPrepared)
        {
            yield return null;
        }

        Debug.Log("Done Preparing Video");

        image.texture = videoPlayer.texture; //Assign the Texture from the VideoPlayer to the RawImage.

        videoPlayer.Play(); //start playing images to the video buffer
        // Audio starts right after the video, so sync is only rough.
        audioSource.Play(); //Start audio play back so it syncs up roughly with the image

        Debug.Log("Playing Video");

        // isPlaying turns false when the clip ends, and then the main menu loads.
        while (videoPlayer.isPlaying)
        {
            Debug.LogWarning("Video Time: " + Mathf.FloorToInt((float)videoPlayer.time));

            yield return null;
        }

        Debug.Log("Done Playing Video");

        SceneManager.LoadScene("MainMenu");
    }

    void Update()
    {
    }
}
