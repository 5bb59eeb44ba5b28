// Property ids, mouse events and drawing flags of the pneumatic detector; the values are those that its
// hydraulic twin asi_dethydr writes as literals (property ids 0-9, 0x4FFFFFFF, 0x50000000, 0x55667788 -> 0xC0000019).
public partial class asi_detpneu
{
    static class _config_
    {
        public const int PROP_LARGEUR = 0, PROP_HAUTEUR = 1, PROP_SELECTIONNE = 2, PROP_SELF = 3, PROP_ROTATION = 4,
            PROP_POSITIONX = 5, PROP_POSITIONY = 6, PROP_REFERENCE = 7, PROP_DESIGNATION = 8, PROP_FOURNISSEUR = 9,
            PROP_SELECTIONNABLE = 10, PROP_PLEASEREDRAW = 0x4FFFFFFF, PROP_ISMODEL = 0x50000000, PROP_VALDALORPROPERTIES = 0x55667788;
        // mouseevent___ codes as asi.loop sends them
        public const int MOUSE_LCLICKUP = 1, MOUSE_LCLICKDOWN = 2, MOUSE_LDBLCLK = 5;
        public const uint VALDALOR_OUTPUTBUTTON = 0x19, YPROPERTIE_1EVENT = 0x40000000, YPROPERTIE_EVENT = 0x80000000;
        // setconf___ result bits
        public const int SP___CHANGED = 1, SP___MODELCHANGE = 2;
    }

    enum Align : uint { LEFT = 0, CENTER = 1, RIGHT = 2, VCENTER = 4 }

    enum Background { TRANSPARENT = 0 }
}
