/*
 * Holds one stream's species, derived properties and SI quantities. InitializeStream needs
 * Temperature set first, or it throws NullReferenceException. From that temperature it derives
 * density, enthalpy and a vapour flag. It then fills whichever of mass rate and volume rate was
 * left null. Pressure starts at 101325 Pa unless replaced.
 */
using System;
using System.Collections.Generic;
using Bratero.Modeling.Species;
using Velrirel.Numerics.SI;

namespace Bratero.Modeling.Streams
{
  public enum StreamType
  {
    Material
  }

  public enum SaturationIndex
  {
    Langelier,
    Ryznar,
    SiO2
  }

  public class CalculatedProperties
  {
    /// <summary>
    /// Starts at zero. The other species values stay null until Speciation fills them.
    /// </summary>
    public SpeciesValue MAlkalinity = new(0, SpeciesSubunit.Kg_m3);
    public SpeciesValue OAlkalinity, PAlkalinity, FreeHPlus, TIP, TotalOrganicPO4, TotalPO4, Hardness, HCO3, CO3, CO2, TotalFe;
    public Density Density;
    public ConductivityElectrolytic Conductivity;
  }

  public class Stream(StreamType type)
  {
    public StreamType Type = type;
    public ConventionalSpecies Conventional = new();
    public NonconventionalSpecies Nonconventional = new();
    public CalculatedProperties Calculated = new();
    /// <summary>
    /// Filled by CalculateLangelierRyznarSaturationIndices.
    /// </summary>
    public Dictionary<SaturationIndex, double> SaturationIndices = new();
    public double pH, VaporFraction, IonicStrength;
    public MassRate MassRate;
    public VolumeRate VolumeRate;
    public Temperature Temperature;
    public Pressure Pressure = new(101325, Pressure.Subunit.Pa);
    public SpecificEnthalpy SpecificEnthalpy;

    public void InitializeStream()
    {
      // Converts to Celsius, which the density, enthalpy and vapour formulas below all expect.
      var t = Temperature[Temperature.Subunit.Kelvin] - 273.15;
      // Peaks at 1000 at 4 °C. At 24 °C, 20^1.7 ≈ 162.8, times 0.0178 ≈ 2.90, giving about 997.1
      // kg/m3.
      var density = 1000 - 0.0178 * Math.Pow(Math.Abs(t - 4), 1.7);
      Calculated.Density = new Density(density, Density.Subunit.Kg_m3);
      // liquid water from 0 degrees C
      SpecificEnthalpy = new SpecificEnthalpy(4186 * t, SpecificEnthalpy.Subunit.J_kg);
      // Antoine equation for water, mmHg to Pa
      VaporFraction = 133.322 * Math.Pow(10, 8.07131 - 1730.63 / (233.426 + t)) >= Pressure[Pressure.Subunit.Pa] ? 1 : 0;
      // Uses the mass rate if set, otherwise volume rate times density, otherwise 0. For example,
      // 0.002 m3/s at 997.1 gives about 1.994 kg/s.
      var mass = MassRate?[MassRate.Subunit.Kg_s] ?? (VolumeRate?[VolumeRate.Subunit.m3_s] ?? 0) * density;
      // Always replaced, even when it was given.
      MassRate = new MassRate(mass, MassRate.Subunit.Kg_s);
      // Only filled when null, so a given volume rate is kept without being checked against the
      // mass.
      VolumeRate ??= new VolumeRate(mass / density, VolumeRate.Subunit.m3_s);
    }
  }
}
