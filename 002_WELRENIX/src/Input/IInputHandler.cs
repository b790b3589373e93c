/*
 * Defines the player command verbs and two toggleable WELRENIX objects: a command handler that
 * reports whether actions are in progress, and an input handler whose input can be blocked.
 */
using WELRENIX.Main;

namespace WELRENIX.Input
{
    public enum CommandType
    {
        None,
        Use,
        Examine,
        Speak,
        Take,
        Open,
        Close,
        Go,
        Hit,
        Eat,
        // The debug windows' name for the Go command.
        Movement = Go
    }

    public interface ICommandHandler : IWelrenixObject
    {
        bool ActionsInProgress { get; }
    }

    public interface IInputHandler : IWelrenixObject
    {
        bool InputBlocked { get; set; }
    }
}
