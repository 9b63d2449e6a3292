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

    public class Animation
    {
        public float timeScale = 1;

        public AnimationState Play(string animationName, int playTimes = -1)
        {
            return null;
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

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (!listeners.TryGetValue(type, out var list)) listeners[type] = list = new List<ListenerDelegate<EventObject>>();
            list.Add(listener);
        }
    }
}
