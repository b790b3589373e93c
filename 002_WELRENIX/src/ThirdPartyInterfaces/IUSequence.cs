/*
 * Sequence contract: it plays, pauses and stops, reports Playing and Order, and calls registered
 * handlers with itself and a USequencerEventType.
 */
using WELRENIX.Main;

namespace WELRENIX.ThirdPartyInterfaces
{
    /// <summary>
    /// The upper-case members share values with the mixed-case ones, so both spellings compare
    /// equal and cannot both be switch case labels.
    /// </summary>
    public enum USequencerEventType
    {
        Started,
        Paused,
        Stopped,
        Finished,
        // The spellings the game scripts use.
        STARTED = Started, PAUSED = Paused, STOPPED = Stopped, FINISHED = Finished
    }

    //this is the signature for our Notification Handlers
    public delegate void USequencerEventDelegate(IUSequence sequence, USequencerEventType notification);

    public interface IUSequence : IWelrenixObject
    {
        void AddNotificationHandler(USequencerEventDelegate handler);
        void RemoveNotificationHandler(USequencerEventDelegate handler);

        int Order { get; }

        bool Playing { get; }

        void Play();
        void Pause();
        void Stop();
    }
}
