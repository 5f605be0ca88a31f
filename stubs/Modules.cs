// Stand-in for the Unity engine's modules that src/ calls: scene loading, navigation, UI, video and TextMeshPro.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene's builder runs at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its object straight toward its destination at speed units a second.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3? target;
        public float speed = 3.5f;
        public float angularSpeed = 120;
        public Vector3 destination => target ?? transform.position;

        public bool SetDestination(Vector3 position)
        {
            target = position;
            return true;
        }

        void Update()
        {
            var way = destination - transform.position;
            var step = speed * Time.deltaTime;
            transform.position = way.magnitude <= step ? destination : transform.position + way.normalized * step;
        }
    }
}

namespace UnityEngine.UI
{
    public class RawImage : Behaviour
    {
        public Texture texture;
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }

    public enum VideoAudioOutputMode { None, AudioSource, Direct }

    public class VideoClip : Object
    {
        public double length { get; internal set; }
    }

    /// <summary>Plays a clip for its length; no picture is decoded.</summary>
    public class VideoPlayer : Behaviour
    {
        double? startTime;
        public bool playOnAwake = true;
        public VideoSource source;
        public VideoAudioOutputMode audioOutputMode;
        public VideoClip clip;
        public bool isPrepared { get; private set; }
        public Texture texture { get; private set; }
        public double time => startTime.HasValue ? Engine.time - startTime.Value : 0;
        public bool isPlaying => startTime.HasValue && clip is not null && time < clip.length;

        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
        }

        public void Prepare()
        {
            isPrepared = clip is not null;
            texture = isPrepared ? new Texture { name = clip.name } : null;
        }

        public void Play() => startTime = Engine.time;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
    }
}
