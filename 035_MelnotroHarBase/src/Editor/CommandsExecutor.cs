/*
 * Front end for editing: it owns one ModelEditHandler built from the data provider and runs each
 * command against it, so edits pile up as pending changes. StoreChanges and the filtered, typed
 * change query pass straight through, and the provider sees the edits only once StoreChanges is
 * called.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.Design.Interfaces;
using Melnotro.Har.Base.Editor.Commands;
using Melnotro.Har.Base.Utils;
using System.Collections.Generic;
using RT_SchDataModel;
using System;

namespace Melnotro.Har.Base.Editor
{
    public class CommandsExecutor
    {
        private ModelEditHandler ModelEditHandler { get; }

        public CommandsExecutor(IDataProvider dataProvider)
        {
            this.ModelEditHandler = new ModelEditHandler(dataProvider);
        }

        public void ExecuteCommand(Command command)
        {
            command.Execute(this.ModelEditHandler);
        }

        public void StoreChanges()
        {
            this.ModelEditHandler.StoreChanges();
        }

        public IEnumerable<ChangeData<T>> GetChanges<T>(Func<ChangeData<PlaceableObject>, bool> isChangeValid) where T : PlaceableObject
        {
            return this.ModelEditHandler.GetChanges<T>(isChangeValid);
        }
    }
}
