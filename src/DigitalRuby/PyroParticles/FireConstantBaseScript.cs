/*
 * Adds a looping sound to FireBaseScript. Awake builds the LoopingAudioSource, and Start, Update
 * and Stop drive it alongside the base logic.
 */
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public class FireConstantBaseScript : FireBaseScript
    {
        [HideInInspector]
        public LoopingAudioSource LoopingAudioSource;

        protected override void Awake()
        {
            base.Awake();

            LoopingAudioSource = new LoopingAudioSource(this, AudioSource, StartTime, StopTime);
            // A Duration of a billion seconds makes the effect last practically forever.
            Duration = 1000000000.0f;
        }

        protected override void Update()
        {
            base.Update();

            LoopingAudioSource.Update();
        }

        protected override void Start()
        {
            base.Start();

            LoopingAudioSource.Play();
        }

        public override void Stop()
        {
            LoopingAudioSource.Stop();
            base.Stop();
        }
    }


}
