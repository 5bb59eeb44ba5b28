// Model, valve-position and drive codes of the hydraulic valve. The values are those that its pneumatic
// twin (asi_valvepneu) and this valve's literal cases (asi_valvehydr.DrawDrive1.cs, .ConnexionsPropertiesMouseData.cs, asiproperties) use.
internal partial class asi_valvehydr : lorvenor.asi.asiobj
{
    public enum TYPE { lv31 = 0, lv32 = 1, lv12 = 2, lv34 = 3, lv35 = 4, lv221 = 5, lv222 = 6, lv241 = 7, lv223 = 8 }

    public enum VALVEMODE
    {
        LVCLOSED = 0, LVOPENED = 1, LVCHANGED = 2, LVCHANGED2 = 3, ANTIREFLUX = 5, FLUXCONTROL = 6, FREQCONTROL = 7,
        LV23PAI = 0, LV23PBI = 1, LV23CLOSED = 2, LV23ORBTA = 3, LV23ORBATB = 4, LV23ORB21 = 5, LV23ORB22 = 6,
        LV23ORA21 = 7, LV23ORA22 = 8, LV23ORB23 = 9, LV23ORA23 = 10,
        LV24A2AOB = 1, LV24B2BOA = 2, LV24B1COA = 3, LV24C1DOB = 4, LV24A3TB4A2 = 5, LV24PAA3 = 6, LV24PBB3 = 7,
        LV24PAA4 = 8, LV24C2OD31 = 9, LV24ORA2 = 10, LV24A2OB31 = 11, LV24B2OA32 = 12, LV24C1OD31 = 13,
        LV24A2C4HALFP = 14, LV24P2T4 = 15, LV24C4ORB41 = 16, LV24PAA3SENS2 = 17, LV24PAA3SENS3 = 18
    }

    // drive symbols: proportional (1-3) and on/off (1-19), as drawdrive1 draws them
    enum ValveHydraulique
    {
        HYDRVp = 1, HYDRVdp = 2, HYDRVdps = 3,
        HYDRVv11 = 1, HYDRVt11 = 2, HYDRVrnr = 3, HYDRVd4 = 4, HYDRVv32m = 5, HYDRVrdp = 6, HYDRVrdps = 7, HYDRVnp = 8,
        HYDRVnr = 9, HYDRVpnr = 10, HYDRVdr = 11, HYDRVr4 = 12, HYDRVdrp = 13, HYDRVv32 = 14, HYDRVtt32 = 15,
        HYDRVtt31 = 16, HYDRVpr = 17, HYDRVv11m = 18, HYDRVt11m = 19
    }

    // the POINT argument of MoveToEx_ in asi_valvehydr.DrawAnimateRunValve2Con3Con4Con.cs (always null, ignored)
    static class asi { public static class cs { public class Point32 { } } }
}
