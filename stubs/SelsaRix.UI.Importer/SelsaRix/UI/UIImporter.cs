// Stand-in for the SelsaRix UI library's SelsaRix.UI.UIImporter: no screen here, so the progress goes
// to the console and the outcome to UIHelper's messages.
using System;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.Serializer;

namespace SelsaRix.UI
{
    public class UIImporter : SelsaRix.Importer.Importer
    {
        public UIImporter(uint hwnd, ConfigurationModel configuration, SerializerContext serializerContext, EntityExtractorDelegat extractorHandler)
            : base(configuration, serializerContext, extractorHandler)
        {
            OnStateChanged += state => Console.WriteLine($"{state.Progress}% {state.Message}");
        }

        public override bool Import()
        {
            var result = base.Import();
            UIHelper.ShowMessage(State.Message, result ? EMessageBoxIcon.Information : EMessageBoxIcon.Error);
            return result;
        }
    }
}
