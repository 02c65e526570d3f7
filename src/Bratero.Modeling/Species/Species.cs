/*
 * Keeps dissolved-species concentrations by short name. Each value is stored once in kg/m3, and
 * the indexer converts it on every read or write. A collection builds one zero-valued entry for
 * each name in a fixed array, and callers then look entries up or set them by name.
 */
using System.Linq;

namespace Bratero.Modeling.Species
{
  public enum SpeciesSubunit
  {
    Kg_m3,
    MGL_CaCO3
  }

  public class SpeciesValue
  {
    /// <summary>
    /// Always held in kg/m3. The constructor and the setter convert into it.
    /// </summary>
    private double value;

    public SpeciesValue(double value, SpeciesSubunit subunit, string shortName = null)
    {
      ShortName = shortName;
      // Goes through the indexer so the value is converted to kg/m3 before it is stored.
      this[subunit] = value;
    }

    public string ShortName { get; }

    // mg/L against kg/m3
    public double this[SpeciesSubunit subunit]
    {
      // For MGL_CaCO3 this only scales by 1000: 0.05 stored reads as 50, and a write of 50 stores
      // 0.05.
      get => subunit == SpeciesSubunit.MGL_CaCO3 ? value * 1000 : value;
      set => this.value = subunit == SpeciesSubunit.MGL_CaCO3 ? value / 1000 : value;
    }
  }

  public class MAlkalinity(double value, SpeciesSubunit subunit) : SpeciesValue(value, subunit);

  public abstract class SpeciesCollection(string[] shortNames)
  {
    /// <summary>
    /// One entry per name, in array order, each starting at 0 kg/m3.
    /// </summary>
    public SpeciesValue[] AllSpecies { get; } = shortNames.Select(n => new SpeciesValue(0, SpeciesSubunit.Kg_m3, n)).ToArray();

    /// <summary>
    /// First throws InvalidOperationException for an unknown name. With duplicate names, it returns
    /// the earliest entry.
    /// </summary>
    public SpeciesValue this[string shortName] => AllSpecies.First(s => s.ShortName == shortName);

    public void SetValueByName(string shortName, double value) => this[shortName][SpeciesSubunit.Kg_m3] = value;
  }

  public class ConventionalSpecies() : SpeciesCollection(SPECIES)
  {
    // TIC: total inorganic carbon, kg/m3 as C
    public static readonly string[] SPECIES = { "Ca", "Mg", "Na", "K", "NH4", "Fe2", "Fe3", "Cl", "SO4", "NO3", "PO4", "SiO2", "TIC" };
  }

  public class NonconventionalSpecies() : SpeciesCollection(SPECIES)
  {
    // OrgPO4: organic phosphate, kg/m3 as PO4
    public static readonly string[] SPECIES = { "OrgPO4" };
  }
}
