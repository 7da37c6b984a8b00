/*
 * Stores one line of text as an ordered list of items with an offset and height, and works out its
 * width and lowest edge from the items' rectangles. AddItem allows an empty-text placeholder only
 * while the line holds nothing else, and MoveByXY shifts every item's rectangle and text position
 * together.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.TextReference
{
	internal class TextLineData
	{
		public int OffsetX { get; set; }

		public int OffsetY { get; set; }

		public int Height { get; set; }

		public List<TextItemData> Items
		{
			get
			{
				return this.items;
			}
		}

		/// <summary>
		/// Assumes items run left to right: the last Right minus the first Left, so items spanning
		/// 10..40 and 50..90 give 80.
		/// </summary>
		public int Width
		{
			get
			{
				int result;
				if (this.items.Count == 0)
				{
					result = 0;
				}
				else
				{
					result = this.items.Last<TextItemData>().Rect.Right - this.items.First<TextItemData>().Rect.Left;
				}
				return result;
			}
		}

		public int Bottom
		{
			get
			{
				int result;
				if (this.items.Count == 0)
				{
					// With no items, the bottom is derived from the line's offset and height
					// instead.
					result = this.OffsetY - this.Height;
				}
				else
				{
					result = this.items.Select((TextItemData i) => i.Rect.Bottom).Min<int>();
				}
				return result;
			}
		}

		public override string ToString()
		{
			return string.Join<TextItemData>("", this.items);
		}

		public void AddItem(TextItemData item)
		{
			// An empty item is kept only as the first item, and a real item replaces a lone empty
			// placeholder.
			if (string.IsNullOrEmpty(item.Text))
			{
				if (this.items.Count == 0)
				{
					this.items.Add(item);
				}
			}
			else
			{
				if (this.items.Count == 1 && string.IsNullOrEmpty(this.items[0].Text))
				{
					this.items.RemoveAt(0);
				}
				this.items.Add(item);
			}
		}

		public void AddItem(string text, TextItemData item)
		{
			this.AddItem(text, item.SchHandle, item.CrossProbe, item.IsOnlyText, item.Error, item.ObjectId);
		}

		private void AddItem(string text, string schHandle, string crossProbe, bool simpleText, bool error, RT_Workspace.TWorkspaceObjectId objectId)
		{
			this.AddItem(new TextItemData(text, schHandle, crossProbe, simpleText, error, objectId));
		}

		public void AddEmptyItem()
		{
			this.AddItem(new TextItemData(string.Empty, string.Empty, null, true, false, default(RT_Workspace.TWorkspaceObjectId)));
		}

		/// <summary>
		/// Unlike AddItem, this inserts directly and does not apply the placeholder rule.
		/// </summary>
		public void InsertItem(TextItemData item, int index)
		{
			this.items.Insert(index, item);
		}

		public TextItemData RemoveItem(int index)
		{
			TextItemData result = this.items[index];
			this.items.RemoveAt(index);
			return result;
		}

		public void MoveByXY(int dx, int dy)
		{
			foreach (TextItemData textItemData in this.items)
			{
				// dx is added to X, but dy is subtracted from Top, Bottom and Y.
				textItemData.Rect = new rt_basic.TRect
				{
					Bottom = textItemData.Rect.Bottom - dy,
					Left = textItemData.Rect.Left + dx,
					Right = textItemData.Rect.Right + dx,
					Top = textItemData.Rect.Top - dy
				};
				textItemData.TextPos = new Basic.TPoint
				{
					X = textItemData.TextPos.X + dx,
					Y = textItemData.TextPos.Y - dy
				};
			}
		}

		private readonly List<TextItemData> items = new List<TextItemData>();
	}
}
