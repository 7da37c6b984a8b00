using System;

namespace Melnotro.Comments.Contracts.Services
{
    /// <summary>
    /// Type resolver for all Comments and LwTasks communications and integrations.
    /// </summary>
    public interface ICommentTypeResolver
    {
        /// <summary>
        /// Resolve type
        /// </summary>
        /// <typeparam name="TService">Interface</typeparam>
        /// <returns>Implementation of specific type inherited from interface passed</returns>
        TService Resolve<TService>();
    }
}
