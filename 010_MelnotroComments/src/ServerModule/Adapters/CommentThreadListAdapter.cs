/*
 * Read-only, index-based list of thread adapters, built once from model threads. A null input
 * gives an empty list. Each thread is wrapped through CommentThreadAdapterFactory, which accepts
 * only CommentThreadGraphical and throws for any other type, so a single unsupported thread makes
 * the whole constructor fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rt_Comments.Interfaces;

using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Contracts.Model;

namespace Melnotro.Comments.ServerModule.Adapters
{
    class CommentThreadListAdapter : ICommentThreadList
    {
        private readonly ICommentThread[] threads;

        public CommentThreadListAdapter(IEnumerable<CommentThread> threads,
            IProjectInfo projectInfo, IUserManagerService userManagerService)
        {
            this.threads = threads?
                .Select(t => CommentThreadAdapterFactory(t, projectInfo, userManagerService))
                .ToArray() ?? new ICommentThread[0];
        }

        internal static ICommentThread CommentThreadAdapterFactory(CommentThread commentThread,
            IProjectInfo projectInfo, IUserManagerService userManagerService)
        {
            var commentThreadGraphical = commentThread as CommentThreadGraphical;
            if (commentThreadGraphical != null)
                return new CommentThreadGraphicalAdapter(commentThreadGraphical, projectInfo, userManagerService);

            throw new NotImplementedException("CommentThreadAdapterFactory");
        }

        public int GetCount()
        {
            return this.threads.Length;
        }

        public ICommentThread GetThread(int index)
        {
            // No range check is done here; the array throws IndexOutOfRangeException for indexes
            // outside 0 to GetCount() - 1.
            return this.threads[index];
        }
    }
}
