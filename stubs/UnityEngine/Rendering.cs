// Stand-in for Unity's UnityEngine: drawing and animation, plain (sprites, line and particle renderers, Animator and
// Animation keep what they are told so it can be read back), and the screen settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder image; the host makes them by name.</summary>
    public sealed class Sprite : Object
    {
        Sprite() { }
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public class Renderer : Component
    {
        bool m_enabled = true;
        public bool enabled { get => m_enabled; set => m_enabled = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_positions = { Vector3.zero, Vector3.forward };

        public int positionCount
        {
            get => m_positions.Length;
            set => Array.Resize(ref m_positions, Math.Max(0, value));
        }

        public void SetPosition(int index, Vector3 position) => m_positions[index] = position;
        public Vector3 GetPosition(int index) => m_positions[index];
    }

    public sealed class ParticleSystem : Component
    {
        public void Play() { }
    }

    /// <summary>No state machine: parameters are kept; triggers are counted.</summary>
    public sealed class Animator : Behaviour
    {
        Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        [NonSerialized] Dictionary<string, int> m_triggers = new Dictionary<string, int>();

        public void SetBool(string name, bool value) => m_bools[name] = value;
        public void SetTrigger(string name) => m_triggers[name] = GetTrigger(name) + 1;
        /// <summary>How many times the trigger was set (stand-in read-back).</summary>
        public int GetTrigger(string name) => m_triggers.TryGetValue(name, out var n) ? n : 0;
    }

    public sealed class Animation : Behaviour
    {
        public bool Play(string animation) => true;
    }

    public sealed class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
