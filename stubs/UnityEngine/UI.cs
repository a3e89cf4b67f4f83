// Stand-in for Unity's UI (Text, Image, RawImage, Button), UnityEvent, the VideoPlayer, the
// SceneManager and Analytics. Nothing is drawn: components hold their state, a VideoPlayer plays a
// file frame by frame from engine time, a scene load finishes after a frame and events are printed.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite overrideSprite;
        public float fillAmount = 1;
        public void SetNativeSize()
        {
            if (overrideSprite) rectTransform.sizeDelta = new Vector2(overrideSprite.texture.width, overrideSprite.texture.height);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : Component
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        // Not serialized, so a clone starts with no listeners.
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}

namespace UnityEngine.Video
{
    /// <summary>
    /// Prepares an existing file and plays it from engine time. No frame is decoded: a file plays as
    /// 8 seconds at 30 frames a second. frame is an index, as in Unity, so the last playing frame
    /// reports frame == frameCount - 1.
    /// </summary>
    public class VideoPlayer : Component
    {
        const double frameRate = 30;
        public string url;
        public bool isPrepared { get; private set; }
        public ulong frameCount { get; private set; }
        public Texture texture { get; private set; }
        bool playing;
        float startTime;
        int endFrame = -1;

        public void Prepare()
        {
            isPrepared = File.Exists(url);
            if (!isPrepared) { Debug.LogError("VideoPlayer cannot open " + url); return; }
            frameCount = (ulong)(8 * frameRate);
            texture = new Texture();
        }

        public void Play()
        {
            if (!isPrepared) return;
            playing = true;
            startTime = Time.time;
            Debug.Log("VideoPlayer plays " + url);
        }

        public long frame { get { return playing ? System.Math.Min((long)((Time.time - startTime) * frameRate), (long)frameCount - 1) : -1; } }

        public bool isPlaying
        {
            get
            {
                if (!playing || frame < (long)frameCount - 1) return playing;
                if (endFrame < 0) endFrame = Time.frameCount;
                return Time.frameCount == endFrame;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) { return new AsyncOperation(sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return new AsyncOperation("#" + sceneBuildIndex); }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Debug.Log("Analytics event " + customEventName);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics event " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
