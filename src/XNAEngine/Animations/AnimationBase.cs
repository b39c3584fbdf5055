/*
 * Serves as the abstract base for animations, holding their play, pause and loop flags. Subclasses
 * implement Update each frame and read these flags.
 */
namespace CysaTix.XNAEngine.Animations
{
    public abstract class AnimationBase
    {
        public bool IsLooping { get; set; }
        public bool IsPlaying { get; protected set; }
        public bool IsPaused { get; protected set; }
        public bool PlayOnClick { get; protected set; }

        public abstract void Update(RenderContext renderContext);

        public virtual void PlayAnimation()
        {
            // Resuming from a pause only clears IsPaused and leaves IsPlaying as it was.
            if(IsPaused)
            {
                IsPaused = false;
                return;
            }
            IsPlaying = true;
        }
        
        /// <summary>
        /// IsPaused is cleared too, so a later PlayAnimation starts the animation again.
        /// </summary>
        public virtual void StopAnimation()
        {
            IsPlaying = false;
            IsPaused = false;
        }
        
        /// <summary>
        /// IsPlaying is left set, so a paused animation reports both IsPlaying and IsPaused as
        /// true.
        /// </summary>
        public virtual void PauseAnimation()
        {
            IsPaused = true;
        }
    }
}
