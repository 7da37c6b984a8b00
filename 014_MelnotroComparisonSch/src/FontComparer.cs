/*
 * Defines how two Font values are compared inside the schematic comparer. A font's display text
 * and name come from its FontName, and its kind is the fixed label "Font". Its seven attributes
 * are registered as comparable properties. It supplies no handle, unique id or matching methods
 * and returns null for each.
 */
using System.Collections.Generic;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Implementation;
using Melnotro.Comparison.Contracts.Matching;
using Melnotro.Comparison.Sch.FontManagement;

namespace Melnotro.Comparison.Sch
{
	internal class FontComparer : ObjectComparer<Font>
	{
		public FontComparer(SchComparer schComparer)
			: base(schComparer)
		{
		}

		protected override string GetDisplayText(Font obj)
		{
			return "Font " + obj.FontName;
		}

		protected override string GetName(Font obj)
		{
			return obj.FontName;
		}

		protected override string GetHandle(Font obj)
		{
			return null;
		}

		protected override string GetKind(Font obj)
		{
			return "Font";
		}

		protected override string GetUniqueId(Font obj)
		{
			return null;
		}

		protected override IEnumerable<MatchingMethodsProvider<Font>.MatchingMethod> GetMatchingMethods()
		{
			return null;
		}

		protected override void RegisterProperties()
		{
			// The base class registers its properties first. Then each font attribute is added
			// under its own label, with a lambda that reads the value from the Font.
			base.RegisterProperties();

			RegisterProperty<int>("Size", obj => obj.Size);
			RegisterProperty<int>("Rotation", obj => obj.Rotation);
			RegisterProperty<bool>("Underline", obj => obj.Underline);
			RegisterProperty<bool>("Italic", obj => obj.Italic);
			RegisterProperty<bool>("Bold", obj => obj.Bold);
			RegisterProperty<bool>("StrikeOut", obj => obj.Strikeout);
			RegisterProperty<string>("FontName", obj => obj.FontName);
		}
	}
}
