using System;
using System.Security;
using System.Security.Policy;
using System.Security.Permissions;
using Risky;

namespace DemandDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                //Create an object inside the current appdomain
                Console.WriteLine("RiskyType object in CURRENT APPDOMAIN");
                RiskyType p= new RiskyType();
                 //call both methods
                string RetData = p.LowRisk();
                Console.WriteLine(RetData);
                RetData = p.CallHighRisk(@"C:\CASDemo\testfile.txt");
                Console.Write(RetData);
                Console.WriteLine("\n");


                //*****demand failure scenario

                //Define AppDomain evidence with Internet zone
                Evidence evidence = new Evidence();
                // Internet-zone host evidence gives the new domain reduced permissions under
                // legacy CAS policy, which is what the demand failure below relies on.
                evidence.AddHost(new Zone(System.Security.SecurityZone.Internet));

                //Create the sandboxed domain with the restricted evidence
                AppDomain restrictedDomain = AppDomain.CreateDomain("restrictedDomain", evidence);

                //Create an instance of the RiskyType in the restricted domain
                Console.WriteLine("RiskyType object in RESTRICTED APPDOMAIN");
                // The cast succeeds only if RiskyType derives from MarshalByRefObject or is
                // serializable; calls then run under the restricted domain's evidence.
                RiskyType restrictedOperator = (RiskyType)restrictedDomain.CreateInstanceAndUnwrap("Risky", "Risky.RiskyType");

                //Make the call
                //first low risk
                RetData = restrictedOperator.LowRisk();
                Console.WriteLine(RetData);
                // A missing permission raises SecurityException here, skipping the remaining
                // output and jumping to the catch.
                RetData = restrictedOperator.CallHighRisk(@"C:\CASDemo\testfile.txt");
                Console.Write(RetData);
                Console.WriteLine("\n");

            }
            // write exception
            catch (SecurityException e)
            {
                // Demanded names the permission the failing demand asked for.
                Console.WriteLine("Assembly or method does not have permission {0}",   e.Demanded.ToString());
            }
            finally
            {
                // Runs even after a caught exception, keeping the console open.
                Console.ReadKey();
            }
        }
    }
}
