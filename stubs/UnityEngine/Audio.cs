// Stand-in for Unity's engine (UnityEngine): AudioClip, AudioSource (timing only, no sound) and Animator (state names only).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        double start = double.NaN;
        internal override void ResetEngineState() { start = double.NaN; }

        public void Play() { PlayDelayed(0); }
        public void PlayDelayed(float delay) { start = Engine.time + delay; }
        public void Stop() { start = double.NaN; }
        public bool isPlaying
        {
            get
            {
                return !double.IsNaN(start) && clip != null && Engine.time >= start && Engine.time < start + clip.length;
            }
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        string state = "";
        public void Play(string stateName) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(state); }
        /// <summary>
        /// A clip is picked only when its name equals the played state name; Unity instead returns
        /// the clip assigned to the current state, whatever either one is called.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer)
        {
            if (runtimeAnimatorController != null)
                foreach (var c in runtimeAnimatorController.animationClips)
                    if (c != null && c.name == state) return new[] { new AnimatorClipInfo(c) };
            return new AnimatorClipInfo[0];
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return state != "" && (name == state || name == "Base Layer." + state); }
    }

    public struct AnimatorClipInfo
    {
        internal AnimatorClipInfo(AnimationClip clip) { this.clip = clip; }
        public AnimationClip clip { get; }
    }
}
