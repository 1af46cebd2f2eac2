using System;
using System.IO;

namespace Risky
{
    /// <summary>
    /// The type that 001 and 006 load into domains of different trust. It derives from
    /// MarshalByRefObject, so an instance made in another AppDomain crosses as a proxy and its
    /// calls run in that domain.
    /// </summary>
    public class RiskyType : MarshalByRefObject
    {
        /// <summary>
        /// Harmless work that needs no permission.
        /// </summary>
        public string LowRisk()
        {
            return "LowRisk() needs no permission and succeeded";
        }

        /// <summary>
        /// Reads the file at path and returns its text; the read demands FileIOPermission, which
        /// the Internet zone does not grant.
        /// </summary>
        public string CallHighRisk(string path)
        {
            return File.ReadAllText(path);
        }
    }
}
