/*
 * Disconnects a sheet symbol, either from all of its blankets and then through PartBaseDisconnect,
 * or from one given blanket only. Each released blanket gets a BlanketDisconnect that carries this
 * symbol's id.
 */
using Melnotro.Sch.Core.Editor;

using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity
{
    public class SheetSymbolDisconnect : PartBaseDisconnect
    {
        private readonly Layer2Id blanketId;

        public SheetSymbolDisconnect(Layer2Id sheetSymbolId) : this(sheetSymbolId, Layer2Id.Empty) { }

        public SheetSymbolDisconnect(Layer2Id sheetSymbolId, Layer2Id blanketId) : base(sheetSymbolId)
        {
            this.blanketId = blanketId;
        }

        public override void Execute(ModelEditHandler editHandler)
        {
            if (editHandler.GetObject(ObjectId) is Design.SheetSymbol sheetSymbol)
            {
                // An empty blanket id, as the one-argument constructor sets, means a full
                // disconnect; only this branch runs the base part disconnect.
                if (blanketId == Layer2Id.Empty)
                {
                    foreach (Layer2Id connectedBlanketId in sheetSymbol.DisconnectBlankets())
                    {
                        new BlanketDisconnect(connectedBlanketId, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty, this.ObjectId).Execute(editHandler);
                    }

                    base.Execute(editHandler);
                }
                else if (blanketId != Layer2Id.Empty)
                {
                    // BlanketDisconnect runs only when the symbol actually held that blanket.
                    if (sheetSymbol.DisconnectBlanket(blanketId))
                    {
                        new BlanketDisconnect(blanketId, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty, this.ObjectId).Execute(editHandler);
                    }
                }
            }
        }
    }
}
