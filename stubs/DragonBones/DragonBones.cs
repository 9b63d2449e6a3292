// Stand-in for the DragonBones runtime for Unity (UnityArmatureComponent, Animation, Armature, EventObject).
// The art is missing: the host gives each armature placeholder clips (AnimationData) to play.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string FRAME_EVENT = "frameEvent";
        public const string COMPLETE = "complete";
        public string type;
        public string name;
    }

    /// <summary>Placeholder clip: its length in seconds, its own play count (0 = loops) and its frame events.</summary>
    public class AnimationData
    {
        public string name;
        public float duration;
        public int playTimes;
        public List<FrameEvent> events = new List<FrameEvent>();
    }

    public struct FrameEvent
    {
        public float time;
        public string name;
    }

    public class AnimationState
    {
        public string name;
    }

    public class Bone
    {
        public string name;
    }

    public class Armature
    {
        public Bone GetBone(string name) => new Bone { name = name };
    }

    /// <summary>Plays one clip: the playhead moves by the frame time × timeScale and passes the clip's frame events.</summary>
    public class Animation
    {
        public float timeScale = 1;
        internal UnityArmatureComponent owner;
        AnimationData clip;
        float time;
        int playTimes, played, playing;
        bool complete;

        /// <summary>Starts a clip from 0; playTimes -1 takes the clip's own count, 0 loops. A clip the data lacks plays nothing.</summary>
        public AnimationState Play(string animationName, int playTimes = -1)
        {
            AnimationData data = owner.animations.Find(a => a.name == animationName);
            if (data == null) return null;
            clip = data;
            time = 0;
            this.playTimes = playTimes < 0 ? data.playTimes : playTimes;
            played = 0;
            complete = false;
            playing++;
            return new AnimationState { name = animationName };
        }

        internal void Advance(float deltaTime)
        {
            if (clip == null || complete) return;
            int started = playing;
            float end = time + deltaTime * timeScale;
            if (end < time)
            {
                // Played backwards (walk_back): the playhead wraps and passes no events.
                time = clip.duration > 0 ? (end % clip.duration + clip.duration) % clip.duration : 0;
                return;
            }
            while (true)
            {
                bool last = end >= clip.duration;
                foreach (FrameEvent e in clip.events)
                    if (e.time >= time && (e.time < end || last && e.time <= clip.duration))
                    {
                        owner.Dispatch(EventObject.FRAME_EVENT, e.name);
                        if (playing != started) return;
                    }
                if (!last)
                {
                    time = end;
                    return;
                }
                played++;
                if (playTimes > 0 && played >= playTimes || clip.duration <= 0)
                {
                    complete = true;
                    time = clip.duration;
                    owner.Dispatch(EventObject.COMPLETE, clip.name);
                    return;
                }
                end -= clip.duration;
                time = 0;
            }
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public const string FRAME_EVENT = EventObject.FRAME_EVENT;

        /// <summary>The clip played at Start, as the inspector gives it.</summary>
        public string animationName = "";
        public List<AnimationData> animations = new List<AnimationData>();
        public readonly Animation animation = new Animation();
        public readonly Armature armature = new Armature();
        public int sortingOrder;

        [System.NonSerialized] readonly Dictionary<string, List<ListenerDelegate<EventObject>>> listeners = new Dictionary<string, List<ListenerDelegate<EventObject>>>();

        public UnityArmatureComponent() => animation.owner = this;

        void Start()
        {
            if (!string.IsNullOrEmpty(animationName)) animation.Play(animationName);
        }

        void Update() => animation.Advance(Time.deltaTime);

        internal void Dispatch(string type, string name)
        {
            if (!listeners.TryGetValue(type, out var list)) return;
            var eventObject = new EventObject { type = type, name = name };
            foreach (ListenerDelegate<EventObject> listener in list.ToArray())
            {
                try { listener(type, eventObject); }
                catch (System.Exception e) { Host.Log(e); }
            }
        }

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (!listeners.TryGetValue(type, out var list)) listeners[type] = list = new List<ListenerDelegate<EventObject>>();
            list.Add(listener);
        }
    }
}
