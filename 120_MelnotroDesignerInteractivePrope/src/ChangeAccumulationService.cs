/*
 * Collects pending property values and commands per view model, then writes them onto every data
 * object of that view model in one batch. Each view model gets its own stack, created lazily on
 * the first submit or cancel and keyed by property name or command key, so a later submission
 * under the same key replaces the earlier one. ApplyAccumulatedChanges brackets the work with
 * BeginUpdate/EndUpdate and per-object before/apply calls, sets properties by reflection, runs
 * commands, and then discards the stack. CancelAccumulatedChanges discards the stack without
 * applying anything.
 */
using System.Reflection;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    internal class AccumulatedChangesStack
    {
        #region Fields

        /// <summary>
        /// Property names and command keys share this key space, so a command whose key equals a
        /// property name overwrites that property's pending value, and the reverse also holds.
        /// </summary>
        private Dictionary<string, object> changes = new();

        #endregion

        #region Methods
        public void AddChange(string propertyName, object value)
        {
            changes[propertyName] = value;
        }

        public void AddChange(IAccumulableCommandDescriptor command)
        {
            changes[command.Key] = command;
        }

        /// <summary>
        /// This enumerates the live dictionary lazily, so changing the stack while iterating it
        /// throws.
        /// </summary>
        public IEnumerable<KeyValuePair<string, object>> Changes => changes.Select(c => c);

        public void CancelChange(string propertyName)
        {
            changes.Remove(propertyName);
        }

        #endregion
    }

    internal class ChangeAccumulationService : IChangeAccumulationService
    {
        #region Fields

        private readonly Dictionary<IViewModel, AccumulatedChangesStack> changeStacks = new();

        #endregion

        #region Methods

        /// <summary>
        /// An empty stack is created and registered on first use, so even a cancel leaves an empty
        /// entry behind. For that reason HasAccumulatedChanges checks for content, not just for
        /// presence.
        /// </summary>
        AccumulatedChangesStack GetChangesStack(IViewModel viewModel)
        {
            if (!changeStacks.TryGetValue(viewModel, out var stacked))
            {
                stacked = new AccumulatedChangesStack();
                changeStacks.Add(viewModel, stacked);
            }

            return stacked;
        }

        public void CancelChange(IViewModel viewModel, string propertyName)
        {
            GetChangesStack(viewModel).CancelChange(propertyName);
        }

        public void SubmitChange(IViewModel viewModel, string propertyName, object value)
        {
            GetChangesStack(viewModel).AddChange(propertyName, value);
        }

        public void SubmitChange(IViewModel viewModel, IAccumulableCommandDescriptor commandDescriptor)
        {
            GetChangesStack(viewModel).AddChange(commandDescriptor);
        }

        public void ApplyAccumulatedChanges(IViewModel viewModel)
        {
            if (!changeStacks.TryGetValue(viewModel, out var changesStack))
            {
                return;
            }

            viewModel.BeginUpdate();
            try
            {
                // Every pending change is replayed on each data object in turn, commands included.
                // The finally blocks make sure ApplyCumulativeChanges and EndUpdate(true) still
                // run when a change throws.
                foreach (var dataObject in viewModel.DataObjects)
                {
                    dataObject.BeforeApplyCumulativeChanges();
                    try
                    {
                        var type = dataObject.GetType();
                        foreach (var change in changesStack.Changes)
                        {
                            var propertyName = change.Key;
                            var changeValue = change.Value;

                            var command = changeValue as IAccumulableCommandDescriptor;
                            if (command == null) // property
                            {
                                var propertyInfo = type.GetProperty(propertyName);

                                if (propertyInfo == null)
                                {
                                    // An unknown property aborts the whole apply. Because the
                                    // exception skips the Remove at the end, the pending changes
                                    // stay stored.
                                    throw new PropertyNotFoundException(propertyName, type.Name);
                                }

                                // The converter receives the pending value together with the
                                // object's current value, so the written value can depend on each
                                // object's own state.
                                var propertyValueConverter = viewModel.GetPostprocessValueConverter(propertyInfo.Name);
                                if (propertyValueConverter != null)
                                {
                                    var value = propertyInfo.GetValue(dataObject);
                                    changeValue = propertyValueConverter.Convert(changeValue, value);
                                }

                                if (changeValue is ISmartNumericValue smartNumeric)
                                {
                                    // A calculated smart value is first given the object's current
                                    // value as its parameter, so Compute yields a per-object
                                    // result. A non-calculated one is computed without that
                                    // parameter.
                                    if (smartNumeric.IsCalculated)
                                    {
                                        smartNumeric.SetNumericParam(propertyInfo.GetValue(dataObject));
                                    }
                                    propertyInfo.SetValue(dataObject, smartNumeric.Compute());
                                }
                                else
                                {
                                    propertyInfo.SetValue(dataObject, changeValue);
                                }
                            }
                            else // command
                            {
                                dataObject.ExecuteAccumulableCommand(command);
                            }
                        }
                    }
                    finally
                    {
                        dataObject.ApplyCumulativeChanges();
                    }
                }
            }
            finally
            {
                viewModel.EndUpdate(true);
            }

            // This is reached only when no change threw. Dropping the stack keeps the same changes
            // from being applied twice.
            changeStacks.Remove(viewModel);
        }

        public void CancelAccumulatedChanges(IViewModel viewModel)
        {
            changeStacks.Remove(viewModel);
        }

        public bool HasAccumulatedChanges(IViewModel viewModel)
        {
            return changeStacks.ContainsKey(viewModel) &&
                changeStacks[viewModel].Changes.Any();
        }

        public object GetAccumulatedPropertyValue(IViewModel viewModel, string propertyName)
        {
            if (!changeStacks.TryGetValue(viewModel, out var changesStack))
            {
                return null;
            }

            // With no matching key, FirstOrDefault returns a default pair whose Value is null, so
            // a missing entry and a stored null look the same. HasAccumulatedPropertyValue tells
            // the two apart.
            return changesStack.Changes.FirstOrDefault(c => c.Key == propertyName).Value;
        }


        public bool HasAccumulatedPropertyValue(IViewModel viewModel, string propertyName)
        {
            if (!changeStacks.TryGetValue(viewModel, out var changesStack))
            {
                return false;
            }

            return changesStack.Changes.Any(c => c.Key == propertyName);
        }


        #endregion
    }
}
