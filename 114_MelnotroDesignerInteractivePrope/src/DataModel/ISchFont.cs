#region

using System;
using Melnotro.Designer.InteractiveProperties.Common;
#endregion


namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Font.
    /// </summary>
    public interface ISchFont
    {
        /// <summary>
        /// Font property name.
        /// </summary>
        string FontPropertyName{get;}

        /// <summary>
        /// Font.
        /// </summary>
        SchFontWrapper Font{get;}

        /// <summary>
        /// Font ID.
        /// </summary>
        /// <returns>Font ID.</returns>
        Int32 GetFontId();
        /// <summary>
        /// Font ID. Does not notify changed property.
        /// </summary>
        /// <param name="fontId">New font Id.</param>
        void SetFontId(Int32 fontId);
        /// <summary>
        /// Text color.
        /// </summary>
        /// <returns>Text color.</returns>
        UInt32 GetTextColor();
        /// <summary>
        /// Text color.
        /// </summary>
        /// <param name="textColor">New text color.</param>
        void SetTextColor(UInt32 textColor);
    }

    /// <summary>
    /// Font editor supporting justification.
    /// </summary>
    public interface IFontWrapperEditor
    {
        /// <summary>
        /// Font.
        /// </summary>
        SchFontWrapper Font {get;}

        /// <summary>
        /// Justification.
        /// </summary>
        TextJustification TextJustification {get;set;}
    }
}
