/*
 * Carries a Git operation's outcome: the shared Success instance comes from the private
 * constructor, both public constructors build failures, and GetResultErrorCode turns either into
 * the host's result code.
 */
using System;
using DXP;

namespace Melnotro.Vcs.Git.Contracts
{
    /// <summary>The outcome of a Git operation: success, or the message that tells what failed.</summary>
    public class GitOperationResult
    {
        /// <summary>
        /// The only success result, because only the private constructor leaves IsSuccess at its
        /// true initializer.
        /// </summary>
        public static readonly GitOperationResult Success = new GitOperationResult();

        private GitOperationResult()
        {
            Message = string.Empty;
        }

        public GitOperationResult(string message)
        {
            Message = message ?? string.Empty;
            IsSuccess = false;
        }

        /// <summary>
        /// A null exception leaves Message empty and Exception null, yet the result is still a
        /// failure.
        /// </summary>
        public GitOperationResult(Exception exception) : this(exception?.Message)
        {
            Exception = exception;
        }

        public bool IsSuccess { get; } = true;

        public string Message { get; }

        public Exception Exception { get; }

        public int GetResultErrorCode()
        {
            return (int)(IsSuccess ? TVcsResult.tvcs_res_K_Ok : TVcsResult.tvcs_res_E_Fail);
        }
    }
}
