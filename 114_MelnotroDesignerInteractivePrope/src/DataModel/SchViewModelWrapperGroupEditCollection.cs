/*
 * Adds shared font editing to a group-edit collection of schematic wrappers. When the selection
 * changes, the first selected item that edits a font provides the collection's Font, and the
 * collection subscribes to that font's change event. A font change is then copied to every wrapper
 * inside every selected font-editing item within one BeginUpdate/EndUpdate pass. Afterwards the
 * font's defined state is recomputed from all of those wrappers' fonts. The subscription is
 * removed again before the selection is cleared or the collection is cleaned up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Common.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
	public class SchViewModelWrapperGroupEditCollection<T> : ViewModelWrapperGroupEditCollection<T> where T : class, IWrapperGroupEdit<T>
	{
		private SchFontWrapper font;

		public SchViewModelWrapperGroupEditCollection(IEnumerable<IDataObject> dataObjects) : base(dataObjects)
		{
		}

		public SchViewModelWrapperGroupEditCollection(IEnumerable<IDataObject> dataObjects, IEnumerable<T> items)
			: base(dataObjects, items)
		{
		}

		public SchViewModelWrapperGroupEditCollection(IEnumerable<IDataObject> dataObjects, IEnumerable<T> items, IViewModel viewModel)
			: base(dataObjects, items, viewModel)
		{
		}

		public SchViewModelWrapperGroupEditCollection(IEnumerable<IDataObject> dataObjects, IViewModel viewModel) : base(dataObjects, viewModel)
		{
		}

		public SchFontWrapper Font
		{
			get { return font; }
		}

		protected override void SelectionChanged()
		{
			base.SelectionChanged();
			SubscribeFontEditor();
		}
		private void UpdateFontDefinedValue()
		{
			if (font == null)
				return;
			var selectedItems = GetSelectedFontEditWrappers();
			if (selectedItems.Any())
			{
				// Passes the fonts of all selected font-editing wrappers so the font can work out
				// which of its values they share; items that are not font editors add null to that
				// sequence.
				font.SetDefinedValue(null, selectedItems.Select(item => (item as IFontWrapperEditor)?.Font));
			}
		}

		private void FontPropertyChanged(object sender, WrapperPropertyChangedEventArgs e)
		{
			// The updates for all selected wrappers are grouped between BeginUpdate and
			// EndUpdate(false), and the defined value is recomputed only after every wrapper has
			// the new font setting.
			BeginUpdate();

			foreach (var wrapper in GetSelectedFontEditWrappers())
			{
				foreach (var item in wrapper.Wrappers)
				{
					// Copies the changed property, named by e.PropertyName, from the edited font
					// to each inner wrapper's font.
					SchFontWrapper.SetWrapperFont(e.PropertyName, (ISchFont)item, (SchFontWrapper)sender, (wrapper as IFontWrapperEditor)?.Font);
				}
			}

			EndUpdate(false);
			UpdateFontDefinedValue();
		}

		protected virtual void NotifyAllPropertiesChanged()
		{
			OnPropertyChanged(new PropertyChangedEventArgs("Font"));
		}

		private List<T> GetSelectedFontEditWrappers()
		{
			// Flattens each selected item's Wrappers and keeps only those that edit fonts, so a
			// group item contributes all of its members.
			return SelectedItems.SelectMany(item => item.Wrappers.Where(i => i is IFontWrapperEditor)).ToList();
		}

		protected override void Cleanup(bool disposing)
		{
			// Detaching runs before the base cleanup, while SelectedItems still lists the items
			// whose fonts hold this handler.
			UnsubscribeFontEditor();
			base.Cleanup(disposing);
		}

		public override void ClearSelectedItems()
		{
			// Detaching first, because after the base call SelectedItems no longer lists the fonts
			// that need the handler removed.
			UnsubscribeFontEditor();
			base.ClearSelectedItems();
		}

		private void SubscribeFontEditor()
		{
			// Only the first selected item decides the collection's Font; if it is not a font
			// editor, Font becomes null.
			var fontEditor = SelectedItems.FirstOrDefault() as IFontWrapperEditor;
			font = fontEditor?.Font;

			if (fontEditor != null)
			{
				//Unsubscribe earlier if was selected changed
				UnsubscribeFontEditor();
			}
			// The handler is attached only when the first selected item is also in Items.
			if (font != null && Items.Contains((T)fontEditor))
			{
				font.WrapperPropertyChanged += FontPropertyChanged;
				//Set font is defined property true when select
				font.SetDefinedValue(true, new[] { font });
			}
			if (fontEditor != null)
			{
				UpdateFontDefinedValue();
				NotifyAllPropertiesChanged();
			}
		}

		private void UnsubscribeFontEditor()
		{
			foreach (var item in SelectedItems)
			{
				var wrapper = item as IFontWrapperEditor;
				if (wrapper?.Font != null)
				{
					wrapper.Font.WrapperPropertyChanged -= FontPropertyChanged;
				}
			}
		}
	}
}
