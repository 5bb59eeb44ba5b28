/*
 * Exposes the model choice and the monitored readout: getconf___ reports the current model out of
 * NMODELS, setconf___ switches it, and getmonitoringvariables___ lists one variable for models 3
 * and 6 only.
 */
using System.Collections.Generic;

public partial class asi_light
{
	public override object getconf___(out uint model,out int nmodel)
	{
		properties P=new properties();
		model=D.model___;
		nmodel=NMODELS;
		return P;
	}
    public override int setconf___(uint model, object P)
    {
		int result=0;
		// 0xffffffff leaves the model alone; a change sets redraw bits 0 to 3 and returns 2.
		if ((model!=0xffffffff)&&(D.model___!=model))
		{
			D.pleaseredraw___|=15;
			D.model___=model;
			result|=2;
		}
		return result;
	}
	public override void getmonitoringvariables___(ref List<monotoringvariable> mvs)
	{
		mvs=new List<monotoringvariable>();
		if (D.model___==3)
		{
			monotoringvariable a=new monotoringvariable();
			a.name="Voltage";
			a.unitname="V";
			a.techno=(int)lorvenor.asi.technotype.performance;
			a.coef=1;
			mvs.Add(a);
		}
		if (D.model___==6)
		{
			monotoringvariable a=new monotoringvariable();
			a.name="Intensity";
			a.unitname="A";
			a.techno=(int)lorvenor.asi.technotype.performance;
			a.coef=1;
			mvs.Add(a);
		}
	}
}
