using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

/// <summary>
/// A single fact. isVideo picks whether movieContent or image is shown.
/// </summary>
public struct CreativeData {
	public int id;
    public string title;
    public string description;
    public bool isVideo;
    public Sprite image;
    public VideoClip movieContent;
}

public class SetFactScript : MonoBehaviour {

    public Image factImage;
    public RawImage factMovie;
    public Text factDescription;
    public Text factTitle;

    private VideoPlayer videoPlayer;
    private VideoSource videoSource;
    private VideoClip videoToPlay;
    private AspectRatioFitter aspectRatioFitter;
    private AudioSource audioSource;

    public void NextFact () {
        // Storage is reloaded so the next creative is picked from current data.
        LocalStorage.LoadData();

        // get next creative
        CreativeData data = LocalStorage.languageDataCreative.GetNextCreative(LocalStorage.data.selectedLanguageIndex);
        
        // The previous clip and its audio are stopped and removed before new ones are added.
        if (videoPlayer != null) {
            StopAllCoroutines();
            videoPlayer.Stop();
            Destroy(videoPlayer);
            videoPlayer = null;
        }

        if (audioSource != null) {
            audioSource.Stop();
            Destroy(audioSource);
            audioSource = null;
        }
        
        if (data.isVideo){
            factMovie.enabled = true;
            factImage.enabled = false;
            videoToPlay = data.movieContent;
            // The coroutine runs up to its first yield right away, so videoPlayer and audioSource
            // are set before this returns and the next call can stop them.
            StartCoroutine(playVideo());
        }
        else {
            // Assert that only video or image exists at any time by disabling others
            factMovie.enabled = false;
            factImage.enabled = true;
            // overrideSprite shows the picture without replacing the Image's own sprite.
            factImage.overrideSprite = data.image;
        }

        // update
        factTitle.text = data.title;
        factDescription.text = data.description;



        // save the data
        LocalStorage.IncreasePlayCount();
        LocalStorage.SaveData(LocalStorage.data);
	}

    IEnumerator playVideo() {
        videoPlayer = gameObject.AddComponent<VideoPlayer>();
        audioSource = gameObject.AddComponent<AudioSource>();
        videoPlayer.playOnAwake = true;
        audioSource.playOnAwake = true;
        videoPlayer.source = VideoSource.VideoClip;
        videoPlayer.isLooping = true;
        // Routing the sound through an AudioSource lets it be stopped along with the clip.
        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;

        //Set Audio Output to AudioSource
        //Assign the Audio from Video to AudioSource to be played
        videoPlayer.EnableAudioTrack(0, true);
        videoPlayer.SetTargetAudioSource(0, audioSource);

        
        videoPlayer.clip = videoToPlay;
        // Preparing is asynchronous. The clip size and texture are read only after isPrepared, one
        // frame per check.
        videoPlayer.Prepare();

        // Wait for the video to be prepared, this could take some time
        while (videoPlayer.isPrepared == false) {
            yield return null;
        }


        // Keeps the clip's shape, e.g. 1920x1080 gives 1.78.
        aspectRatioFitter.aspectRatio = (float)videoToPlay.width / videoToPlay.height;
        factMovie.texture = videoPlayer.texture;
        videoPlayer.Play();
        audioSource.Play();
    }

        // Use this for initialization
        void Start () {
        if (factMovie != null) {
            aspectRatioFitter = factMovie.gameObject.GetComponent<AspectRatioFitter>();
        }
        LocalStorage.LoadData();

        string currentScene = SceneManager.GetActiveScene().name;
        // Random order is built only on the login scene, so other scenes continue the same
        // sequence.
        if ( currentScene == "LoginScene") {
            LocalStorage.languageDataCreative.GenerateRandomIndexes();
        }
	}

    // Update is called once per frame
    void Update () {
		
	}
}
