/*
 * Replaces font names on PCB objects using a map from old font name to new font name.
 * SubstituteFontsForAll brackets its work on the current board between PreProcess_Clustered and
 * PostProcess_Clustered. It first walks every text and dimension object on all layers, renaming
 * fonts on dimensions and on texts that stand alone. It only records the union index of a text
 * that belongs to a union. It then renames the font each recorded drill table or layer stack table
 * union uses. SubstituteFonts applies the same kind of map to data objects that are already
 * grouped by old font, and GetObjectsWithUnavailableFonts picks out TrueType data objects whose
 * font is not installed.
 */
using Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

using PCBInterfaces;
using RT_PCB;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers
{
    public static class FontsSubstitutionHelper
    {
        public static void SubstituteFontsForAll(Dictionary<string, string> substitutions)
        {
            var serverProxy = (IPCB_ServerInterface) (object) DXP.GlobalVars.Client.GetServerModuleByName("PCB");
            // PostProcess_Clustered sits in the finally below, so the clustered session is closed
            // even when an update throws.
            serverProxy.PreProcess_Clustered();
            var board = serverProxy.GetCurrentPCBBoard();
            try
            {
                // Texts must be scanned first, because only that pass finds which unions contain
                // texts that need a new font.
                UpdateTextsAndDimensionsCollectUnions(substitutions, board, out var unionsToUpdate);
                UpdateUnions(substitutions, board, unionsToUpdate);
            }
            finally
            {
                serverProxy.PostProcess_Clustered();
            }
        }

        /// <summary>
        /// Updates dimensions and standalone texts in place and returns, through unionsToUpdate,
        /// the union indices of matching texts that belong to a union.
        /// </summary>
        private static void UpdateTextsAndDimensionsCollectUnions(Dictionary<string, string> substitutions, IPCB_Board board, out HashSet<int> unionsToUpdate)
        {
            var boardIterator = board.BoardIterator_Create();
            // The set is created before the try so the out parameter is assigned even if the
            // iteration fails.
            unionsToUpdate = new HashSet<int>();

            try
            {
                boardIterator.AddFilter_ObjectSet(
                    new TObjectSet(TObjectId.eTextObject, TObjectId.eDimensionObject));
                boardIterator.AddFilter_AllLayers();
                boardIterator.AddFilter_Method(TIterationMethod.eProcessAll);

                var primitive = boardIterator.FirstPCBObject();
                while (primitive != null)
                {
                    // Advancing the iterator in this finally lets each continue below move on to
                    // the next object; without it a continue would revisit the same primitive
                    // forever.
                    try
                    {
                        // A dimension is renamed only when its current font name is a key in the
                        // map; the lookup uses the dictionary's own comparer.
                        if (primitive is IPCB_Dimension dimension && substitutions.TryGetValue(dimension.GetState_FontName(), out var substituteFont))
                        {
                            // BeginModify and EndModify bracket the change, and EndModify runs in
                            // a finally so it is always paired with BeginModify.
                            dimension.BeginModify();
                            try
                            {
                                dimension.SetState_FontName(substituteFont);
                            }
                            finally
                            {
                                dimension.EndModify();
                            }

                            continue;
                        }

                        if (primitive is IPCB_Text text && substitutions.TryGetValue(text.GetState_FontName(), out var substituteFont1))
                        {
                            var unionIndex = text.GetState_UnionIndex();
                            // A non-zero union index means the text is part of a union, so it is
                            // left unchanged here and handled through its union in UpdateUnions.
                            if (unionIndex != 0)
                            {
                                // The HashSet keeps one entry per union, so a union holding
                                // several matching texts is updated once.
                                unionsToUpdate.Add(unionIndex);
                                continue;
                            }

                            text.BeginModify();
                            try
                            {
                                text.SetState_FontName(substituteFont1);
                            }
                            finally
                            {
                                text.EndModify();
                            }
                            continue;
                        }
                    }
                    finally
                    {
                        primitive = boardIterator.NextPCBObject();
                    }
                }
            }
            finally
            {
                // Destroying the iterator in finally releases it even when a modification throws.
                board.BoardIterator_Destroy(ref boardIterator);
            }
        }

        /// <summary>
        /// For each recorded union, the union's own font is looked up in the map, not the font of
        /// the text that caused the union to be recorded.
        /// </summary>
        private static void UpdateUnions(Dictionary<string, string> substitutions, IPCB_Board board, HashSet<int> unionsToUpdate)
        {
            var unionManager = (IPCB_BoardUnionManager)board;
            foreach (var unionIndex in unionsToUpdate)
            {
                var union = unionManager?.GetSmartUnionByIndex(unionIndex);
                // A missing union is skipped, so unions later in the set are still updated.
                if (union == null) continue;
                var unionType = union.GetState_UnionType();
                // Only drill table and layer stack unions are changed; a union of any other type
                // is passed over.
                switch (unionType)
                {
                    case TSmartUnionObjectType.eSmartUnion_DrillTable:
                    {
                        var unionDT = (IPCB_DrillTableSU)union;
                        if (!substitutions.TryGetValue(unionDT.GetState_UseFont().GetState_FontName(),
                                out var substituteFontDT)) break;
                        unionDT.BeginModify();
                        try
                        {
                            unionDT.GetState_UseFont().SetState_FontName(substituteFontDT);
                        }
                        finally
                        {
                            unionDT.EndModify();
                            // Invalidate follows EndModify inside the finally, so the union is
                            // marked for redraw even if setting the font throws.
                            unionDT.Invalidate();
                        }
                        break;
                    }
                    case TSmartUnionObjectType.eSmartUnion_LayerStack:
                    {
                        var unionLS = (IPCB_LayerStackTable)union;
                        if (!substitutions.TryGetValue(unionLS.GetState_UseFont().GetState_FontName(),
                                out var substituteFontLS)) break;
                        unionLS.BeginModify();
                        try
                        {
                            unionLS.GetState_UseFont().SetState_FontName(substituteFontLS);
                        }
                        finally
                        {
                            unionLS.EndModify();
                            unionLS.Invalidate();
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// For each old-to-new pair, sets FontNameStr on every data object listed under that old
        /// font; each key in substitutionFonts must also be a key in oldFontsLookup, or the indexer
        /// throws.
        /// </summary>
        public static void SubstituteFonts(Dictionary<string, string> substitutionFonts, Dictionary<string, List<ITextDataObject>> oldFontsLookup)
        {
            // The as cast means a missing PCB server leaves serverProxy null, and the font names
            // are still set, only without the clustered bracket.
            var serverProxy = DXP.GlobalVars.Client.GetServerModuleByName("PCB") as IPCB_ServerInterface;
            serverProxy?.PreProcess_Clustered();
            try
            {
                foreach (var substitution in substitutionFonts)
                {
                    oldFontsLookup[substitution.Key].ForEach(o =>
                    {
                        o.FontNameStr = substitution.Value;
                    });
                }
            }
            finally
            {
                serverProxy?.PostProcess_Clustered();
            }
        }

        /// <summary>
        /// This is an iterator, so the installed font set is built only when enumeration starts; a
        /// null input then yields nothing.
        /// </summary>
        public static IEnumerable<IPcbTextDataObject> GetObjectsWithUnavailableFonts(IEnumerable<IPcbTextDataObject> dataObjects)
        {
            var installedFonts = new HashSet<FontNameWrapper>(FontNameWrapperHelper.GetInstalledFonts());
            if (dataObjects == null) yield break;

            foreach (var dataObject in dataObjects)
            {
                // Only TrueType objects are reported, and a font counts as available when
                // FontNameWrapper equality finds it in the installed set.
                if (dataObject.IsTrueTypeFont && !installedFonts.Contains(dataObject.FontName))
                    yield return dataObject;
            }
        }
    }
}
