// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Interaction.DialogProcessContextEx: a question put to the user and the answer chosen.
using System;
using System.Collections.Generic;
using Melnotro.Infrastructure.Interactivity.Confirmation;

namespace Melnotro.LayerStackManager.Implementation.Interaction
{
    public class DialogProcessContextEx
    {
        public string DisplayName { get; set; }

        public string Description { get; set; }

        public IList<Tuple<DialogProcessResult, string>> AvailableDialogResults { get; } = new List<Tuple<DialogProcessResult, string>>();

        public DialogProcessResult Result { get; set; }
    }
}
