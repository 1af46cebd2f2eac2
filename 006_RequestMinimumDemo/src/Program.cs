/*
 * Loads the assembly named Risky twice, each time into a new application domain, then by
 * reflection creates a Risky.RiskyType and prints what its parameterless LowRisk method returns.
 * The second load adds host evidence placing the assembly in the Internet security zone, so both
 * outputs can be compared. A load failure prints its message, then the program waits for a key.
 */
using System;
using System.Reflection;
using System.Security.Policy;

namespace RequestMinimumDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                //The demo starts with adding a "Risky.dll" assembly to an unrestricted application domain

                System.AppDomain RiskyDomain = System.AppDomain.CreateDomain("restrictedDomain");

                System.Reflection.Assembly RiskyAssembly = RiskyDomain.Load("Risky");

                Console.WriteLine("Risky assembly loaded in UNRESTRICTED APPDOMAIN\n");

                Type RiskyType = RiskyAssembly.GetType("Risky.RiskyType");

                MethodInfo LowRisk = RiskyType.GetMethod("LowRisk");

                // The type needs a public parameterless constructor, since CreateInstance gets no
                // arguments.
                object RiskyTypeObject = Activator.CreateInstance(RiskyType);

                string Output = (string)LowRisk.Invoke(RiskyTypeObject, null);

                Console.Write(Output);

                Console.WriteLine("\n");

                //Next we add same assembly to a newly created application domain with predefined minimum security settings
                Evidence RestrictedAppDomainEvidence = new Evidence();

                // Security policy uses zone evidence to choose the permissions granted to the
                // loaded assembly.
                RestrictedAppDomainEvidence.AddHost(new Zone(System.Security.SecurityZone.Internet));

                System.AppDomain RestrictedDomain = System.AppDomain.CreateDomain("restrictedDomain");

                System.Reflection.Assembly RestrictedAssembly = RestrictedDomain.Load("Risky", RestrictedAppDomainEvidence);

                Console.WriteLine("Risky assembly loaded in RESTRICTED APPDOMAIN\n");

                // Type, method and instance are looked up again from the second load's assembly.
                RiskyType = RestrictedAssembly.GetType("Risky.RiskyType");

                LowRisk = RiskyType.GetMethod("LowRisk");

                RiskyTypeObject = Activator.CreateInstance(RiskyType);

                Output = (string)LowRisk.Invoke(RiskyTypeObject, null);

                Console.Write(Output);

                Console.WriteLine("\n");
            }
            catch (System.IO.FileLoadException fe)
            {
                // Only FileLoadException is caught; other exceptions propagate after the finally
                // block runs.
                Console.WriteLine(fe.Message);
            }
            finally
            {
                Console.ReadKey();
            }
        }
    }
}
