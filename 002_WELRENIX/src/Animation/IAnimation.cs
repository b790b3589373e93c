/*
 * Contract for an ID-identified object that plays named animations and stops them.
 */
namespace WELRENIX.Animation
{
    public interface IAnimation
    {
        string ID { get; }
        void Play(string animationToPlay);
        void Stop();
    }
}
