// Stands in for UnityEngine's playing components: AudioSource, Animator, Animation, LineRenderer, CanvasGroup.
// Nothing is heard or drawn; each remembers what it was told to play.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }

        // Stand-in: the name of the clip played last, and how many plays there were.
        public string lastPlayed { get; private set; }
        public int playCount { get; private set; }

        /// <summary>
        /// A disabled source still plays here; Unity only warns that a disabled AudioSource cannot
        /// play.
        /// </summary>
        public void Play()
        {
            if (m_Clip == null) return;
            lastPlayed = m_Clip.name;
            playCount++;
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake) Play();
        }
    }

    public sealed class Animator : Behaviour
    {
        // Stand-in: the trigger set last.
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name) => lastTrigger = name;
    }

    public sealed class Animation : Behaviour
    {
        // Stand-in: the clip played last.
        public string lastPlayed { get; private set; }

        /// <summary>
        /// Always true here, even for a name with no clip; Unity returns false when the clip cannot
        /// be played.
        /// </summary>
        public bool Play(string animation)
        {
            lastPlayed = animation;
            return true;
        }
    }

    public sealed class LineRenderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private float m_StartWidth = 1f;
        [SerializeField] private Vector3[] m_Positions = new Vector3[2];
        [SerializeField] private Color m_StartColor = Color.white;
        [SerializeField] private Color m_EndColor = Color.white;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public float startWidth { get => m_StartWidth; set => m_StartWidth = value; }

        public int positionCount
        {
            get => m_Positions.Length;
            set => System.Array.Resize(ref m_Positions, value);
        }

        public void SetPosition(int index, Vector3 position)
        {
            // An index out of range is dropped silently here; Unity logs an error.
            if (index >= 0 && index < m_Positions.Length) m_Positions[index] = position;
        }

        public void SetColors(Color start, Color end)
        {
            m_StartColor = start;
            m_EndColor = end;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }
}
