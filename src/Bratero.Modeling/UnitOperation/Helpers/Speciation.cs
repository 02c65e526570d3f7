/*
 * Splits total inorganic carbon into CO2, HCO3 and CO3 using temperature-dependent carbonate
 * constants. It either takes pH as known and solves for carbon, or takes carbon as known and
 * bisects for pH. Both paths need Calculated.MAlkalinity and end in Speciate, which fills the
 * calculated properties and ionic strength. The saturation indices must come after Speciate,
 * because Tds reads HCO3 and CO3, which are null before then.
 */
using System;
using System.Linq;
using Bratero.Modeling.Species;
using Bratero.Modeling.Streams;
using Velrirel.Numerics.SI;
using static Bratero.Modeling.Species.SpeciesSubunit;

namespace Bratero.Modeling.UnitOperation.Helpers
{
  public static class Speciation
  {
    public static void SpeciateBypH(this Stream stream)
    {
      // Here a is HCO3/CO2 and b is CO3/CO2.
      var (h, oh, a, b) = Equilibrium(stream);
      // Solves the charge balance, alkalinity = ct(a+2b)/(1+a+b) + OH − H, for total carbon ct in
      // mol/L.
      Speciate(stream, (Alkalinity(stream) - oh + h) * (1 + a + b) / (a + 2 * b));
    }

    public static void SpeciateByH(this Stream stream)
    {
      // TIC in kg/m3 equals g/L, so dividing by 12.011 gives mol/L of carbon.
      var ct = stream.Conventional["TIC"][Kg_m3] / 12.011;
      double low = 0, high = 14;
      // Each step halves the pH range, so 14/2^34 ≈ 8e-10 ends the loop after about 34 steps. A
      // target outside the reachable range leaves pH pinned near 0 or 14.
      while (high - low > 1e-9)
      {
        // Written to the stream because Equilibrium reads pH from it. The last midpoint stays as
        // the result.
        stream.pH = (low + high) / 2;
        var (h, oh, a, b) = Equilibrium(stream);
        // The left side rises with pH, so a shortfall means the true pH lies above the midpoint.
        if (ct * (a + 2 * b) / (1 + a + b) + oh - h < Alkalinity(stream))
          low = stream.pH;
        else
          high = stream.pH;
      }
      Speciate(stream, ct);
    }

    public static void CalculateLangelierRyznarSaturationIndices(this Stream stream, Temperature scaleTemperature)
    {
      var ts = scaleTemperature[Temperature.Subunit.Kelvin];
      // Ca times 2497 is mg/L as CaCO3. Zero Ca or alkalinity makes the log −Infinity.
      var pHs = 9.3 + (Math.Log10(Tds(stream)) - 1) / 10 - 13.12 * Math.Log10(ts) + 34.55
        - (Math.Log10(stream.Conventional["Ca"][Kg_m3] * 2497) - 0.4) - Math.Log10(stream.Calculated.MAlkalinity[MGL_CaCO3]);
      var indices = stream.SaturationIndices;
      indices[SaturationIndex.Langelier] = stream.pH - pHs;
      indices[SaturationIndex.Ryznar] = 2 * pHs - stream.pH;
      // amorphous silica solubility, mg/L
      indices[SaturationIndex.SiO2] = stream.Conventional["SiO2"][Kg_m3] * 1000 / Math.Pow(10, 4.52 - 731 / ts);
    }

    // H+ and OH- in mol/L, HCO3/CO2 and CO3/CO2 at the stream's pH
    private static (double h, double oh, double a, double b) Equilibrium(Stream stream)
    {
      var t = stream.Temperature[Temperature.Subunit.Kelvin];
      var h = Math.Pow(10, -stream.pH);
      // K1/h.
      var a = Math.Pow(10, -(3404.71 / t + 0.032786 * t - 14.8435)) / h;
      // OH is Kw/h, and b is a·K2/h.
      return (h, Math.Pow(10, -(4470.99 / t + 0.01706 * t - 6.0875)) / h, a, a * Math.Pow(10, -(2902.39 / t + 0.02379 * t - 6.498)) / h);
    }

    // eq/L
    private static double Alkalinity(Stream stream) => stream.Calculated.MAlkalinity[Kg_m3] / 50.044;

    // mg/L
    private static double Tds(Stream stream) => 1000 * (stream.Conventional.AllSpecies.Where(s => s.ShortName != "TIC").Sum(s => s[Kg_m3])
      + stream.Calculated.HCO3[Kg_m3] + stream.Calculated.CO3[Kg_m3]);

    private static SpeciesValue Value(double kgm3) => new(kgm3, Kg_m3);

    private static void Speciate(Stream stream, double ct)
    {
      var (h, oh, a, b) = Equilibrium(stream);
      var co2 = ct / (1 + a + b);
      var species = stream.Conventional;
      var calculated = stream.Calculated;
      // Writes carbon back as kg/m3 of C, so the pH path updates TIC.
      species.SetValueByName("TIC", ct * 12.011);
      calculated.CO2 = Value(co2 * 44.01);
      calculated.HCO3 = Value(a * co2 * 61.017);
      calculated.CO3 = Value(b * co2 * 60.009);
      calculated.FreeHPlus = Value(h * 1.008);
      // Clamped at zero, as is the O alkalinity below.
      calculated.PAlkalinity = Value(Math.Max(0, b * co2 + oh - co2 - h) * 50.044);
      calculated.OAlkalinity = Value(Math.Max(0, oh - h) * 50.044);
      // Converts Ca and Mg to kg/m3 as CaCO3.
      calculated.Hardness = Value(species["Ca"][Kg_m3] * 2.497 + species["Mg"][Kg_m3] * 4.118);
      calculated.TotalFe = Value(species["Fe2"][Kg_m3] + species["Fe3"][Kg_m3]);
      // Shares the same objects as the species collections, so later edits show through here.
      // TotalPO4, by contrast, is a snapshot taken now.
      calculated.TIP = species["PO4"];
      calculated.TotalOrganicPO4 = stream.Nonconventional["OrgPO4"];
      calculated.TotalPO4 = Value(calculated.TIP[Kg_m3] + calculated.TotalOrganicPO4[Kg_m3]);
      // Langelier's estimate from TDS in mg/L
      stream.IonicStrength = 2.5e-5 * Tds(stream);
      // TDS of 500 mg/L gives I = 0.0125, which divided by 1.6e-5 gives 781.25 µS/cm.
      calculated.Conductivity = new ConductivityElectrolytic(stream.IonicStrength / 1.6e-5, ConductivityElectrolytic.Subunit.MicroS_cm);
    }
  }
}
