/*
 * Builds a named identity with two roles, installs it as the thread's current principal, and
 * prints its name, authentication flag and Manager membership. It then calls a method guarded by a
 * declarative role demand, and catches and reports the resulting SecurityException; the console
 * waits for a key before exiting.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;

namespace GenericPrincipalDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                GenericIdentity myIdentity = new GenericIdentity("MyIdentity");
                string[] myStringArray = { "Adviser", "Teller" };
                GenericPrincipal myPrincipal = new GenericPrincipal(myIdentity, myStringArray);
                Thread.CurrentPrincipal = myPrincipal;
                string name = myPrincipal.Identity.Name;
                // A name that is not empty makes GenericIdentity report authenticated, so this is
                // true.
                bool authenticated = myPrincipal.Identity.IsAuthenticated;
                // The check runs against the roles given at construction; "Manager" is not among
                // them, so this is false.
                bool isInManagerRole = myPrincipal.IsInRole("Manager");
                Console.WriteLine($"The Name is: {name}");
                Console.WriteLine($"The IsAuthenticated is: {authenticated}");
                Console.WriteLine($"Is this a Manager? {isInManagerRole}");
                Manage();
            }
            catch (SecurityException ex)
            {
                // Demanded holds the permission whose check failed.
                Console.WriteLine($"Assembly or method does not have permission {ex.Demanded}");
            }
            finally
            {
                Console.ReadKey();
            }
        }

        /// <summary>
        /// The Demand checks Thread.CurrentPrincipal when Manage is called, so it must run after
        /// the principal is set; the roles are Adviser and Teller, so it throws SecurityException.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Manager")]
        private static void Manage()
        {
            Console.WriteLine("Successfully called Manage() method");
        }
    }
}
