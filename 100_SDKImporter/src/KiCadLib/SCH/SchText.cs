/*
 * Represents text items on a schematic (notes, local, global and hierarchical labels). Static
 * helpers turn version 5 file tokens into a text type, pin shape or orientation, and an instance
 * method sets the type from a version 6 keyword. Empty or unknown tokens fall back to plain text,
 * Unspecified shape or Right orientation instead of failing.
 */
using SDKImporter;
using SDKImporter.Common.Tokenize;
using System;
using System.Linq;
using System.Xml.Serialization;


namespace KiCadLib.SCH
{
    class SchText : SchTextBase
    {
        #region Constructor & Destructor

        public SchText()
        {
            Type = TextType.Text;
        }
        #endregion

        #region public properties

        public TextType Type { get; set; }
        public enum TextType { Text, Label, GlobalLabel, HierLabel };
        #endregion

        #region static methods
        // from V5 schematic file
        public static TextType TextTypeFromV5Token(string token) 
        {
            // Notes, empty and unknown tokens all give plain Text.
            if (string.IsNullOrEmpty(token)) return TextType.Text;

            switch(token)
            {
                case "Notes" : return TextType.Text;
                case "Label": return TextType.Label;
                case "GLabel": return TextType.GlobalLabel;
                case "HLabel": return TextType.HierLabel;
                default:
                    return TextType.Text;
            }
        }

        // from V5 shape token
        public static PinShape PinShapeFromV5TextToken(string token)
        {
            // Only the four exact, case-sensitive words map to a shape; UnSpc, empty or any other
            // token gives Unspecified.
            if (string.IsNullOrEmpty(token)) return PinShape.Unspecified;

            switch (token)
            {
                case "Input": return PinShape.Input;
                case "Output": return PinShape.Output;
                case "BiDi": return PinShape.Bidirectional;
                case "3State": return PinShape.TriState;

                case "UnSpc":
                default:
                    return PinShape.Unspecified;
            }
        }

        /// <summary>
        /// Maps 0 to 3 counterclockwise starting from Right, so 1 gives Up and 3 gives Down; any
        /// other value falls back to Right.
        /// </summary>
        public static Orientation PinOrienFromV5IntToken(int value)
        {
            switch (value)
            {
                case 0: return Orientation.Right;
                case 1: return Orientation.Up;
                case 2: return Orientation.Left;
                case 3: return Orientation.Down;
                default:
                    return Orientation.Right;
            }
        }
        #endregion

        #region public methods
        //Return false if unknown text type token
        public bool SetTextTypeFromV6Token(string token)
        {
            // An empty token returns false and leaves Type unchanged, while an unknown keyword
            // resets Type to Text and also returns false.
            if (string.IsNullOrEmpty(token)) return false;

            switch (token)
            {
                case "text":
                    Type = TextType.Text;
                    return true;

                case "label":
                    Type = TextType.Label;
                    return true;

                case "global_label":
                    Type = TextType.GlobalLabel;
                    return true;

                case "hierarchical_label":
                    Type = TextType.HierLabel;
                    return true;

                default:
                    Type = TextType.Text;
                    return false;
            }
        }
        #endregion
    }
}
