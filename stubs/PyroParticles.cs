// Stand-in for the rest of the Pyro Particles asset (DigitalRuby.PyroParticles): the fire effect's
// base, its looping sound, and the projectile that takes the collisions its child forwards. No
// particles are drawn; the effects keep their timing and sound.
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public interface ICollisionHandler
    {
        void HandleCollision(GameObject obj, Collision collision);
    }

    /// <summary>An effect that stops itself past Duration; once stopped it is gone StopTime later.</summary>
    public class FireBaseScript : MonoBehaviour
    {
        float startedAt;
        bool stopping;

        public AudioSource AudioSource;
        public float StartTime;
        public float StopTime;
        public float Duration;

        protected virtual void Awake()
        {
        }

        protected virtual void Start() => startedAt = Time.time;

        protected virtual void Update()
        {
            if (!stopping && Time.time - startedAt > Duration)
            {
                Stop();
            }
        }

        public virtual void Stop()
        {
            stopping = true;
            Destroy(gameObject, StopTime);
        }
    }

    /// <summary>Plays a sound that fades in over the start time and fades out over the stop time.</summary>
    public class LoopingAudioSource
    {
        readonly AudioSource source;
        readonly float startTime, stopTime, volume;
        float from, to, fadeStart, fadeTime;
        bool fading;

        public LoopingAudioSource(MonoBehaviour script, AudioSource audioSource, float startTime, float stopTime)
        {
            source = audioSource;
            this.startTime = startTime;
            this.stopTime = stopTime;
            volume = audioSource.volume;
        }

        public void Play()
        {
            source.volume = 0;
            source.Play();
            Fade(volume, startTime);
        }

        public void Stop() => Fade(0, stopTime);

        public void Update()
        {
            if (fading)
            {
                fading = Time.time < fadeStart + fadeTime;
                source.volume = fading ? Mathf.Lerp(from, to, (Time.time - fadeStart) / fadeTime) : to;
                if (!fading && to == 0)
                {
                    source.Stop();
                }
            }
        }

        void Fade(float target, float seconds)
        {
            from = source.volume;
            to = target;
            fadeStart = Time.time;
            fadeTime = seconds;
            fading = true;
        }
    }

    /// <summary>Hands itself to the FireCollisionForwardScript below it and stops at its first hit.</summary>
    public class FireProjectileScript : FireBaseScript, ICollisionHandler
    {
        protected override void Start()
        {
            base.Start();
            GetComponentInChildren<FireCollisionForwardScript>().CollisionHandler = this;
        }

        public void HandleCollision(GameObject obj, Collision collision) => Stop();
    }
}
