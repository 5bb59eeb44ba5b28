/*
 * Declares the per-instance record D, which every other asi_light method reads and writes, and the
 * unmanaged pointer it is copied to. datas uses sequential layout, 8-byte packing and fixed
 * 512-element text arrays, so its field order and sizes define the block that dllinit___ allocates
 * and validatedata___ copies. Reordering or resizing a field changes that block.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using RuntimeInspectorNamespace;
using TMPro;
using SimpleFileBrowser;
using static lorvenor.asi;

public partial class asi_light:lorvenor.asi.asiobj
{
	[StructLayout(LayoutKind.Sequential,Pack=8)] public class datas
	{
		public int etat___;
		public uint selectionne___;
		public int posx___;
		public int posy___;
		public uint rotation___;
		public uint largeur___;
		public uint hauteur___;
		public int etat1___;
		public int etat2___;
		public uint color___;
		[MarshalAs(UnmanagedType.ByValArray,SizeConst=512)]
		public char[] desi___;
		[MarshalAs(UnmanagedType.ByValArray,SizeConst=512)]
		public char[] ref___;
		[MarshalAs(UnmanagedType.ByValArray,SizeConst=512)]
		public char[] fourni___;
		public uint model___;
		public double fetat1___;
		[MarshalAs(UnmanagedType.ByValArray,SizeConst=512)]
		public char[] symbol___;
		public uint instance___;
		public uint num___;
		public int lastlightstate___;
		public int lightstate___;
		public float resistance___;
		public float intensity___;
		public uint intensitywritetime___;
		public uint lasttimeon___;
		public float capacitor___;
		public float inductor___;
		public bool notfirstrun___;
		public uint firstruntime___;
		public int hstat___;
		public int counstat0___;
		public int counstat1___;
		public int pleaseredraw___;
	}
	public datas D=new datas();
	public override object getD()
	{
		return D;
	}
	class properties
	{
	};
	/// <summary>
	/// Eleven models, numbered 0 to 10 in the drawing code.
	/// </summary>
	public const int NMODELS=11;
	IntPtr  acodata;
	uint custcolors;
}
