/*
 * Accepts actions to schedule, and IsEmpty reports whether any are pending.
 */
using System;

namespace Melnotro.Comments.Contracts.Services
{
    public interface ICurrentContextActionScheduler
    {
        bool IsEmpty { get; }

        void Schedule(Action action);
    }
}
