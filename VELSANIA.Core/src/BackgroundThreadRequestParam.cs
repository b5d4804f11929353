/*
 * Collects the API commands of one background request in insertion order and sums up their
 * results. Error, state and first error data are read from each command's Result, and
 * CancelCommands reaches every command. BaseEventArgs carries such a state and error to event
 * handlers, and BaseDataParser is an empty base for answer parsers. Machine.LoadSession fills one
 * through SessionLoading and runs its commands in order.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Data;
using Common.System;
using VELSANIA.Core.Error;

namespace VELSANIA.Core
{
    /// <summary>
    /// The commands of one background request, kept in the order they were added, and their
    /// outcome.
    /// </summary>
    public class BackgroundThreadRequestParam
    {
        public OrderedDictionary<string, APICommand> Commands { get; } = new OrderedDictionary<string, APICommand>();

        public object Extra { get; set; }

        /// <summary>Adds the command, or replaces the one of the same name in its place.</summary>
        public void AddCommand(RefreshType refreshType, string name, APICommand command)
        {
            Commands[name] = command;
        }

        public bool HasError()
        {
            return Commands.Values.Any(c => c.Result.Error != null);
        }

        /// <summary>
        /// Cancellation outranks errors: one cancelled command makes the whole request Cancelled
        /// even if others failed. With no commands at all the result is Succeeded, and
        /// FailedOverRetryCount is never returned.
        /// </summary>
        public ResultState GetState()
        {
            if (Commands.Values.Any(c => c.Result.IsCancelled))
            {
                return ResultState.Cancelled;
            }
            return HasError() ? ResultState.Failed : ResultState.Succeeded;
        }

        public ErrorData GetErrorData()
        {
            // Returns the error of the earliest command, in insertion order, that has one, or null
            // when none has.
            return Commands.Values.Select(c => c.Result.Error).FirstOrDefault(e => e != null);
        }

        public void CancelCommands()
        {
            foreach (var command in Commands.Values)
            {
                command.Cancel();
            }
        }
    }

    public class BaseEventArgs : System.EventArgs
    {
        public BaseEventArgs(object userState)
        {
            UserState = userState;
        }

        public object UserState { get; private set; }

        public ResultState State { get; set; }

        public ErrorData ErrData { get; set; }

        public bool IsSuccess
        {
            get { return State == ResultState.Succeeded; }
        }

        public bool IsCancelled
        {
            get { return State == ResultState.Cancelled; }
        }

        /// <summary>
        /// Also true when State is Succeeded but ErrData is set, so an error object alone marks the
        /// result as failed.
        /// </summary>
        public bool HasError
        {
            get { return State == ResultState.Failed || State == ResultState.FailedOverRetryCount || ErrData != null; }
        }
    }

    /// <summary>The base of the parsers of server answers.</summary>
    public abstract class BaseDataParser
    {
    }
}
