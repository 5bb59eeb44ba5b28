/*
 * Hands out D through getD and writes incoming numbers into D.num___.
 */
using System;

public partial class asi_logice : lorvenor.asi.asiobj {
    private int gcount___;

    public override object getD() {
        return D;
    }
    public override void setexternals___(uint num) { D.num___ = num; return; }

}
