/*
 * Numeric ids and flags for the input component; several share their values with list.PROPERTIES
 * and with the property ids that initvaldalorelec reads.
 */
namespace lorvenor.egtk
{
	// constants of the input component asi.asi_inpu (src/lorvenor/asi_inpu.cs)
	public static class egtk
	{
		public const uint ALIGN_LEFT = 0;
		public const uint ALIGN_MIDDLE = 4;
		public const int EVT_MOUSEUP = 1;
		public const int CONFS_ALIAS = 2;
		/// <summary>
		/// Values 0 to 2 and 4 to 6 equal WIDTH, HEIGHT, ISSELECTED, ANGLE, POSX and POSY in
		/// list.PROPERTIES.
		/// </summary>
		public const int CONF_LARGEUR___ = 0;
		public const int CONF_HAUTEUR___ = 1;
		public const int CONF_SELECTIONNE___ = 2;
		public const int CONF_COLOR1___ = 3;
		public const int CONF_ROTATION___ = 4;
		public const int CONF_POSX___ = 5;
		public const int CONF_POSY___ = 6;
		public const int CONF_REF___ = 7;
		public const int CONF_DESI___ = 8;
		public const int CONF_FOURNI___ = 9;
		public const int CONF_RETURN_VALUE = 0x400;
		public const int CONF_PLEASEREDRAW___ = 0x4FFFFFFF;
		/// <summary>
		/// initvaldalorelec reads property 0x50000000 as a part's model.
		/// </summary>
		public const int CONF_MODEL___ = 0x50000000;
		public const int CONF_TIME___ = 0x50000001;
		public const int CONF_MASK___ = 0x55667788;
	}
}
