/*
 * Declares which values of a schematic port take part in comparison. The base group registration
 * runs first, then the port's size, alignment, border, style, naming, I/O and harness types,
 * auto-size and text color are each registered under a name with a getter lambda.
 */
using System;
using System.Collections.Generic;

using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Sch.FontManagement;


namespace Melnotro.Comparison.Sch.Comparer
{
	internal class SchPortComparer : SchParametrizedGroupComparer<Rt_Schematic.ISch_Port>
	{
		#region #### .ctor ###########################################################################

		/// <summary>
		///   Creates a new instance of the <see cref="SchPortComparer" /> class.
		/// </summary>
		/// <param name="schComparer">The schematic comparer the port comparer acts on.</param>
		public SchPortComparer(SchComparer schComparer)
			: base(schComparer)
		{
			//nop
		}

		#endregion

		#region #### overrides ########################################################################

		protected override void RegisterProperties()
		{
			// Runs the inherited registration first, so the parametrized group properties are kept
			// alongside the port ones.
			base.RegisterProperties();

			this.RegisterProperty("Width", obj => obj.GetState_Width());
			this.RegisterProperty("Height", obj => obj.GetState_Height());
			this.RegisterProperty("Alignment", obj => obj.GetState_Alignment());
			this.RegisterProperty("BorderWidth", obj => obj.GetState_BorderWidth());
			this.RegisterProperty("Style", obj => obj.GetState_Style());
			this.RegisterProperty("Name", obj => obj.GetState_Name());
			this.RegisterProperty("IOType", obj => obj.GetState_IOType());
			this.RegisterProperty("HarnessType", obj => obj.GetState_HarnessType());
			this.RegisterProperty("AutoSize", obj => obj.GetState_AutoSize());
			this.RegisterProperty("TextColor", obj => obj.GetState_TextColor());
			// The getter turns the stored font id into a font through FontManager, so the font
			// itself is compared rather than the raw id. The second lambda hands over
			// this.FontComparer to compare the fonts.
			this.RegisterProperty("Font", obj => FontManager.GetFont(obj.GetState_FontId()), obj => this.FontComparer);
		}

		#endregion
	}
}
