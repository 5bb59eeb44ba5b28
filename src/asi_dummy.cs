/*
 * Defines a placeholder component that draws nothing, has no pins and ignores the mouse. Its only
 * state is position, rotation, selection and redraw bits in D. dllinit___ copies D into an
 * unmanaged block, and validatedata___ moves it in either direction afterwards. Its draw calls
 * only clear their redraw bit.
 */
using lorvenor;
using System;
using System.Runtime.InteropServices;

public class asi_dummy : asi.asiobj
{
	public asi_dummy()
	{
	}
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public class datas
	{
		public int posx___;

		public int posy___;

		/// <summary>
		/// Unlike the diode, rotation___ is a signed int here, so setproperties___ stores it
		/// without converting.
		/// </summary>
		public int rotation___;

		public uint selectionne___;

		public int pleaseredraw___;
	}

	public datas D = new datas();

	private IntPtr acodata;

	public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
	{
		D.pleaseredraw___ &= 254;
	}

	public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
	{
		D.pleaseredraw___ &= 253;
	}

	public override void animate___()
	{
	}

	public override int getproperties___(int propertie, ref object value)
	{
		// Codes 0 and 1 return 0, so no width or height is reported. Code 3 always reports 3.
		switch (propertie)
		{
		case 0:
			return 0;
		case 1:
			return 0;
		case 2:
			value = D.selectionne___;
			return 1;
		case 3:
			value = 3;
			return 1;
		case 4:
			value = D.rotation___;
			return 1;
		case 5:
			value = D.posx___;
			return 1;
		case 6:
			value = D.posy___;
			return 1;
		default:
			return 0;
		}
	}

	public override int setproperties___(int propertie, object value)
	{
		switch (propertie)
		{
		// The default branch handles code 1342177279; every other unknown code falls through to
		// return 0.
		default:
			if (propertie == 1342177279)
			{
				D.pleaseredraw___ = (int)value;
				return 1;
			}
			break;
		case 0:
			return 0;
		case 1:
			return 0;
		case 2:
			// Unboxes an int and converts it to uint, so -1 becomes uint.MaxValue.
			D.selectionne___ = (uint)(int)value;
			return 1;
		case 3:
			return 0;
		case 4:
			D.rotation___ = (int)value;
			return 1;
		case 5:
			D.posx___ = (int)value;
			return 1;
		case 6:
			D.posy___ = (int)value;
			return 1;
		}
		return 0;
	}

	public override void init___()
	{
		D.pleaseredraw___ |= 1;
		D.selectionne___ = 0u;
	}

	public override void mouseevent___(int _event, int zone)
	{
	}

	/// <summary>
	/// After loading, only a static redraw is requested; the selection is left as loaded.
	/// </summary>
	public override void afterloadinit___()
	{
		D.pleaseredraw___ |= 1;
	}

	public override IntPtr dllinit___(asi asi, ref uint datasize)
	{
		gasi = asi;
		datasize = (uint)Marshal.SizeOf((object)D);
		IntPtr intPtr = Marshal.AllocHGlobal((int)datasize);
		Marshal.StructureToPtr((object)D, intPtr, fDeleteOld: false);
		acodata = intPtr;
		// Selection is cleared after the copy, so the block keeps whatever value D held at copy
		// time.
		D.selectionne___ = 0u;
		return intPtr;
	}

	public override void validatedata___(bool read)
	{
		if (read)
		{
			Marshal.StructureToPtr((object)D, acodata, fDeleteOld: false);
		}
		else
		{
			Marshal.PtrToStructure(acodata, (object)D);
		}
	}
}
