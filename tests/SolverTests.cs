using System;
using SharpCircuit;
using Xunit;

// The circuit rules the hydraulic and electric engines rest on.
public class SolverTests
{
    static void Step(Circuit c, double dt, int n = 1)
    {
        for (int i = 0; i < n; i++) { c.timeStep = dt; c.analyze(false); c.doTicks(false, 1); }
    }

    // A supply as the electric engine builds it: leadNeg to a ground, maxVoltage = -V puts +V on leadPos.
    static DCVoltageSource Supply(Circuit c, double v)
    {
        var s = c.Create<DCVoltageSource>();
        s.maxVoltage = -v;
        c.Connect(s.leadNeg, c.Create<Ground>().leadIn);
        return s;
    }

    [Fact]
    public void SeriesAndParallelResistorsDivideVoltageAndCurrent()
    {
        var c = new Circuit();
        var s = Supply(c, 10);
        var r1 = c.Create<Resistor>(); r1.resistance = 1000;
        var r2 = c.Create<Resistor>(); r2.resistance = 2000;
        var r3 = c.Create<Resistor>(); r3.resistance = 2000;
        c.Connect(s.leadPos, r1.leadIn);
        c.Connect(r1.leadOut, r2.leadIn);
        c.Connect(r1.leadOut, r3.leadIn);
        c.Connect(r2.leadIn, r3.leadIn);
        c.Connect(r2.leadOut, c.Create<Ground>().leadIn);
        c.Connect(r3.leadOut, c.Create<Ground>().leadIn);
        Step(c, 0.01);
        Assert.Equal(10, -s.getVoltageDelta(), 9);
        Assert.Equal(5e-3, r1.getCurrent(), 12);
        Assert.Equal(5, r1.getVoltageDelta(), 9);
        Assert.Equal(2.5e-3, r2.current, 12);
        Assert.Equal(new[] { 5.0, 0.0 }, new[] { Math.Round(r3.lead_volt[0], 9), r3.lead_volt[1] });
        Assert.Equal(5e-3, Math.Abs(s.current), 12);
    }

    [Fact]
    public void NearZeroAndNearInfiniteResistancesKeepTheirCurrents()
    {
        // 6 V over 1e-7 + 1 ohm, with a 1e8 ohm leak beside: both currents come out right.
        var c = new Circuit();
        var s = Supply(c, 6);
        var closed = c.Create<Resistor>(); closed.resistance = 1e-7;
        var load = c.Create<Resistor>(); load.resistance = 1;
        var leak = c.Create<Resistor>(); leak.resistance = 1e8;
        c.Connect(s.leadPos, closed.leadIn);
        c.Connect(closed.leadOut, load.leadIn);
        c.Connect(closed.leadOut, leak.leadIn);
        var g = c.Create<Ground>();
        c.Connect(load.leadOut, g.leadIn);
        c.Connect(leak.leadOut, g.leadIn);
        c.Connect(leak.leadOut, g.leadIn);
        Step(c, 0.01);
        Assert.Equal(6, load.current, 5);
        Assert.Equal(6e-8, leak.current, 13);
    }

    [Fact]
    public void SourcesDriveTheirLeadsWithTheEnginesSigns()
    {
        var c = new Circuit();
        // Logic output: leadPos grounded, maxVoltage 24 -> leadNeg at +24 V.
        var o = c.Create<DCVoltageSource>(); o.maxVoltage = 24;
        c.Connect(o.leadPos, c.Create<Ground>().leadIn);
        var ro = c.Create<Resistor>(); ro.resistance = 12;
        c.Connect(o.leadNeg, ro.leadIn);
        c.Connect(ro.leadOut, c.Create<Ground>().leadIn);
        // Current source: pushes 2 from leadIn (ground) out of leadOut into 3 ohm.
        var i = c.Create<CurrentSource>(); i.sourceCurrent = 2;
        var ri = c.Create<Resistor>(); ri.resistance = 3;
        c.Connect(i.leadIn, c.Create<Ground>().leadIn);
        c.Connect(i.leadOut, ri.leadIn);
        c.Connect(ri.leadOut, c.Create<Ground>().leadIn);
        // AC: amplitude 10, 1 Hz, phase in degrees, following the circuit clock.
        var ac = c.Create<ACVoltageSource>(); ac.maxVoltage = 10; ac.frequency = 1; ac.phaseShift = 90;
        c.Connect(ac.leadPos, c.Create<Ground>().leadIn);
        var ra = c.Create<Resistor>(); ra.resistance = 5;
        c.Connect(ac.leadNeg, ra.leadIn);
        c.Connect(ra.leadOut, c.Create<Ground>().leadIn);
        Step(c, 0.25);
        Assert.Equal(24, ro.lead_volt[0], 9);
        Assert.Equal(2, ro.current, 9);
        Assert.Equal(6, ri.lead_volt[0], 9);
        Assert.Equal(0, ra.lead_volt[0], 9);     // 10 sin(90 + 90 degrees)
        Step(c, 0.25);
        Assert.Equal(-10, ra.lead_volt[0], 9);
        Assert.Equal(-2, ra.current, 9);
        // A source latched by a short circuit stops driving.
        o.shortcircuit = 1;
        Step(c, 0.25);
        Assert.Equal(0, ro.current, 6);
        Assert.Equal(0, o.current);
    }

    [Fact]
    public void SwitchPositionZeroClosesAndOneOpens()
    {
        var c = new Circuit();
        var s = Supply(c, 24);
        var sw = c.Create<SwitchSPST>();
        var lamp = c.Create<Resistor>(); lamp.resistance = 240;
        var cut = c.Create<Resistor>(); cut.resistance = 10;
        c.Connect(s.leadPos, sw.lead0);
        c.Connect(sw.lead1, lamp.leadIn);
        c.Connect(sw.lead1, cut.leadIn);    // cut's other lead is left unconnected
        c.Connect(lamp.leadOut, c.Create<Ground>().leadIn);
        c.Create<Resistor>();               // an element left unconnected floats
        sw.setPosition(0);
        Step(c, 0.01);
        Assert.Equal(0.1, lamp.current, 6);
        Assert.Equal(0.1, sw.current, 6);
        sw.setPosition(1);
        Step(c, 0.01);
        Assert.Equal(0, lamp.current, 9);
        Assert.Equal(0, sw.current);
        Assert.Equal(24, s.lead_volt[0], 9);
    }

    [Fact]
    public void CapacitorChargesAndInductorCurrentRisesOverTicks()
    {
        // RC: 1 kohm, 1 mF (tau 1 s), 10 V; RL: 1 ohm, 1 H (tau 1 s), 10 V.
        var c = new Circuit();
        var s = Supply(c, 10);
        var r = c.Create<Resistor>(); r.resistance = 1000;
        var cap = c.Create<CapacitorElm>(); cap.capacitance = 1e-3;
        var rl = c.Create<Resistor>(); rl.resistance = 1;
        var ind = c.Create<InductorElm>(); ind.inductance = 1;
        c.Connect(s.leadPos, r.leadIn);
        c.Connect(r.leadOut, cap.leadIn);
        c.Connect(s.leadPos, rl.leadIn);
        c.Connect(rl.leadOut, ind.leadIn);
        c.Connect(cap.leadOut, c.Create<Ground>().leadIn);
        c.Connect(ind.leadOut, c.Create<Ground>().leadIn);
        Step(c, 0.01);
        Assert.InRange(cap.lead_volt[0], 0.05, 0.15);
        Step(c, 0.01, 99);
        double expected = 10 * (1 - Math.Exp(-1));
        Assert.Equal(expected, cap.lead_volt[0], 1);
        Assert.Equal((10 - expected) / 1000, cap.current, 4);
        Assert.Equal(expected, rl.current, 1);
        Step(c, 0.01, 900);
        Assert.Equal(10, cap.lead_volt[0], 2);
        Assert.Equal(10, ind.current, 2);
    }
}
