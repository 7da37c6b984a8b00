using System;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// A font name as a property value: two wrappers of one name are equal whatever its case, so a
    /// set of installed fonts can be asked whether it holds a name.
    /// </summary>
    public sealed class FontNameWrapper : BaseWrapper<object>, IEquatable<FontNameWrapper>
    {
        public FontNameWrapper(string fontName)
            : base((object)fontName, fontName)
        {
        }

        public string FontName => WrappedObject as string ?? string.Empty;

        public bool Equals(FontNameWrapper other) => other != null && string.Equals(FontName, other.FontName, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => Equals(obj as FontNameWrapper);

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(FontName);

        public override string ToString() => FontName;
    }
}
