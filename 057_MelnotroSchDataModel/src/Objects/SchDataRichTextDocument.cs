/*
 * A rectangle that also carries a byte array of document data and a show-border flag. Data passes
 * in and out either as a managed array, kept by reference, or through unmanaged memory, copied in
 * both directions with Marshal.
 */
using System;
using System.Runtime.InteropServices;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	public class SchDataRichTextDocument : SchDataRectangle, ISchDataRichTextDocument, ISchDataRectangle, ISchDataGraphicalObject,
	                                       ISchDataContainer, ISchDataObject, ISchDataDataProvider
	{
		public SchDataRichTextDocument(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
			data = new byte[0];
		}

		public byte[] GetData()
		{
			return data;
		}

		/// <summary>
		/// Allocates a fresh unmanaged block of data.Length bytes and copies the array into it; the
		/// caller owns the block and must release it with Marshal.FreeHGlobal.
		/// </summary>
		public void GetData(out IntPtr argData, out int argSize)
		{
			argSize = data.Length;
			argData = Marshal.AllocHGlobal(argSize);
			Marshal.Copy(data, 0, argData, argSize);
		}

		public bool GetShowBorder()
		{
			return showBorder;
		}

		public void SetData(byte[] value)
		{
			data = value;
		}

		/// <summary>
		/// Replaces the data with a new array of argSize bytes read from argData; the caller's
		/// memory is not kept.
		/// </summary>
		public void SetData(IntPtr argData, int argSize)
		{
			data = new byte[argSize];
			Marshal.Copy(argData, data, 0, argSize);
		}

		public void SetShowBorder(bool argValue)
		{
			showBorder = argValue;
		}

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is not ISchDataRichTextDocument schDataRichTextDocument)
			{
				return;
			}

			schDataRichTextDocument.SetShowBorder(showBorder);
		}

		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			showBorder = true;
			SetIsSolid(true);
			SetTransparent(false);
			SetColor(SchDataColorPreferences.Instance.GetBoxBorder());
			SetAreaColor(SchDataColorPreferences.Instance.GetSheetArea());
		}

		private byte[] data;

		private bool showBorder;
	}
}
