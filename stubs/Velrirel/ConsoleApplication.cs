// Stands in for the Velrirel library: prints an unhandled exception's message, exits with 1.
using System;

namespace Velrirel.Diagnostics.ErrorHandling
{
  public static class ConsoleApplication
  {
    public static void InitializeErrorHandling()
    {
      AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
      {
        Console.Error.WriteLine(((Exception)e.ExceptionObject).Message);
        Environment.Exit(1);
      };
    }
  }
}
