/*
 * Collects SPICE text from the document's NSX text frames, adjusts it and writes it between begin
 * and end comment lines. Lines are read once in the constructor, so the document's state at
 * construction is what gets written, and Generate writes nothing when no line was found. Non-empty
 * lines are written as text blocks and blank lines as empty lines.
 */
using System;
using System.Collections.Generic;
using BrivoMex.Common.DocumentViews.Helpers;
using EDP;

namespace NetlistGenerator.Generators
{
    public class SpiceBlocksGenerator : GeneratorBase
    {
        private readonly List<string> spiceLines;

        public SpiceBlocksGenerator(IDocument document, bool duplicateSpicePrefixes)
        {
            spiceLines = GetSpiceLines(document, duplicateSpicePrefixes);
        }

        protected override void Generate()
        {
            if (spiceLines.Count == 0)
                return;

            GenerateHeader();
            GenerateSpiceBlocks();
            GenerateTrailer();
        }

        private List<string> GetSpiceLines(IDocument document, bool duplicateSpicePrefixes)
        {
            var spiceLines = new List<string>();
            // A null document simply yields no lines.
            if (document == null)
                return spiceLines;
            var textFrameCount = document.DM_TextFrameCount();
            for (var i = 0; i < textFrameCount; i++)
            {
                var textFrame = IDocumentHelper.DM_TextFrames(document, i);
                var spiceBlock = GetSingleSpiceBlock(textFrame);
                if (string.IsNullOrEmpty(spiceBlock)) continue;

                var fixedSpiceLines = GetFixedSpiceLines(spiceBlock, duplicateSpicePrefixes);
                spiceLines.AddRange(fixedSpiceLines);
            }
            return spiceLines;
        }

        private string GetSingleSpiceBlock(ITextFrame textFrame)
        {
            var text = textFrame?.DM_Text();
            // Frames that are not NSX blocks give null and are skipped by the caller.
            return !NsxUtils.IsNsxBlock(text) ? 
                null : 
                NsxUtils.GetNsxText(text);
        }

        private List<string> GetFixedSpiceLines(string spiceBlock, bool duplicateSpicePrefixes)
        {
            var subckt = 0;
            var spiceLines = new List<string>();
            // Splitting on Environment.NewLine keeps blank lines as empty strings, which later
            // become empty output lines.
            var lines = spiceBlock.Split(new []{ Environment.NewLine }, StringSplitOptions.None);
            foreach (var line in lines)
            {
                var spiceLine = line.Trim();
                if (!string.IsNullOrEmpty(spiceLine))
                {
                    // Skip fixes of lines inside .subckt definition
                    var firstChar = spiceLine[0];
                    // The counter tracks .subckt nesting depth; an .ends at depth 0 is ignored so
                    // the depth never goes negative.
                    if (spiceLine.StartsWith(".subckt", StringComparison.OrdinalIgnoreCase))
                    {
                        subckt++;
                    }
                    else if (spiceLine.StartsWith(".ends", StringComparison.OrdinalIgnoreCase))
                    {
                        if (subckt > 0)
                            subckt--;
                    }
                    else if (duplicateSpicePrefixes && char.IsLetter(firstChar) && subckt == 0)
                    {
                        // Only top-level lines starting with a letter are prefixed: "R1 1 2 1k"
                        // becomes "RR1 1 2 1k", while comment and dot-command lines stay
                        // unchanged.
                        spiceLine = $"{firstChar}{spiceLine}";
                    }
                }
                spiceLines.Add(spiceLine);
            }

            // Each still-open .subckt gets its own forced .ends after two warning comments, so two
            // unclosed definitions add two .ends lines.
            if (subckt > 0)
            {
                spiceLines.Add("* Not closed subcircuit in NSX block found");
                spiceLines.Add("* Force .ends directive");
                for (; subckt > 0; subckt--)
                    spiceLines.Add(".ends");
            }

            return spiceLines;
        }

        private void GenerateSpiceBlocks()
        {
            foreach (var spiceLine in spiceLines)
            {
                if (!string.IsNullOrEmpty(spiceLine))
                    AddTextBlock(spiceLine);
                else
                    AddEmptyLine();
            }
        }

        private void GenerateHeader()
        {
            AddTextBlock("*Begin NSX text frames");
        }

        private void GenerateTrailer()
        {
            AddTextBlock("*End of NSX text frames");
        }
    }
}
