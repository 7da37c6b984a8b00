// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.IEditingService: edits of the constraints document (undoable transactions).
using System;
using System.Linq.Expressions;
using Melnotro.Infrastructure.Commands.Implementation;

namespace Melnotro.ConstraintsManager.Abstractions
{
    public interface IEditingService
    {
        /// <summary>Runs the action as one undoable step; a nested call joins the running transaction.</summary>
        void DoInTransaction(Action action);

        /// <summary>Sets the member the expression names, as a step of the running transaction.</summary>
        void SetProperty<T, TValue>(T obj, TValue value, Expression<Func<T, TValue>> member);

        /// <summary>Sets a member that holds a reference the document does not own.</summary>
        void SetWeakProperty<T, TValue>(T obj, TValue value, Expression<Func<T, TValue>> member);

        /// <summary>Runs the action once the running transaction commits.</summary>
        void ExecuteOnCommit<T>(T obj, Action<T> action);

        /// <summary>Runs the action as an undoable step whose undo runs undoAction.</summary>
        void ExecuteWeakAction<T>(T obj, Action<T> action, Action<T> undoAction);

        IDocumentContext DocumentContext { get; }

        /// <summary>Takes back the last transaction; Redo makes it again.</summary>
        void Undo();

        void Redo();

        bool CanUndo { get; }

        bool CanRedo { get; }
    }
}
