/*
 * Declares a COM interface, derived only from IUnknown, for getting, setting and deleting an
 * object's cross-reference state as BSTR strings, plus a hidden-by-default flag kept per unit
 * system.
 */
using System.Runtime.InteropServices;

namespace SCHInterfaces
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("89427843-7F45-47E3-8939-D7CFDFCB40B2")]
	public interface ISchCrossReferenceObject
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetState_CrossRef();

		void SetState_CrossRef([MarshalAs(UnmanagedType.BStr)] string argValue);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetState_CrossRefObjectsInfo();

		void DeleteCrossRef();

		/// <summary>
		/// The flag crosses COM as a one-byte value rather than a four-byte BOOL, so native callers
		/// must match that size.
		/// </summary>
		void SetState_DefaultCrossRefHidden(Rt_Schematic.TUnitSystem argUnitSystem, [MarshalAs(UnmanagedType.I1)] bool argValue);

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetState_DefaultCrossRefHidden(Rt_Schematic.TUnitSystem argUnitSystem);
	}


}
