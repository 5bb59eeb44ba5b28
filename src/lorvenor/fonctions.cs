namespace lorvenor
{
    // constants of the vertical pneumatic link (src/asi_linkvpneu.cs), valued as its twin src/asi_linkhpneu.cs writes them
    public static class list
    {
        public enum PROPERTIES
        {
            WIDTH = 0, HEIGHT = 1, ISSELECTED = 2, PLEASESAVE = 3, ANGLE = 4, POSX = 5, POSY = 6,
            USECUSTOMCOLOR = 10, CUSTOMCOLOR1 = 11, CUSTOMCOLOR2 = 12, CUSTOMCOLOR3 = 13, LINESTYLE = 14,
            INTENSITY = 514, PLEASEREDRAW = 0x4FFFFFFF, STATE = 0x60000000
        }
    }

    public static class fonctions
    {
        public const int FUNCTIONOK = 1;
        public const int ERRORFUNCTION = 0;
    }

    public static class color
    {
        public enum TERNARYSTATES { UNKNOWN = -1, FALSE = 0, TRUE = 1 }
    }

    public static class draw
    {
        // draw2d.cook reason: 4 = horizontal tube section (asi_linkhpneu), 5 = vertical (as asi_linkvhydr)
        public enum TYPEMORPH { PLIERM1 = 5 }
    }
}
