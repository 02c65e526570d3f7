// Stands in for the Velrirel library: SI quantities, each in the one subunit used here.
using System;

namespace Velrirel.Numerics.SI
{
  public abstract class Quantity(double value, Enum subunit)
  {
    public double this[Enum subunit] => value;
  }

  public class MassRate(double value, MassRate.Subunit subunit) : Quantity(value, subunit) { public enum Subunit { Kg_s } }
  public class VolumeRate(double value, VolumeRate.Subunit subunit) : Quantity(value, subunit) { public enum Subunit { m3_s } }
  public class Temperature(double value, Temperature.Subunit subunit) : Quantity(value, subunit) { public enum Subunit { Kelvin } }
  public class Pressure(double value, Pressure.Subunit subunit) : Quantity(value, subunit) { public enum Subunit { Pa } }
  public class SpecificEnthalpy(double value, SpecificEnthalpy.Subunit subunit) : Quantity(value, subunit) { public enum Subunit { J_kg } }
  public class Density(double value, Density.Subunit subunit) : Quantity(value, subunit) { public enum Subunit { Kg_m3 } }
  public class ConductivityElectrolytic(double value, ConductivityElectrolytic.Subunit subunit) : Quantity(value, subunit) { public enum Subunit { MicroS_cm } }
}
