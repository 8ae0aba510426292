using System;
using System.IO;

namespace Nordato.Domain.Common.Tests
{
    /// <summary>
    /// One scratch folder per test run, given to the package providers as the app domain's
    /// "DataDirectory" before any of them reads it.
    /// </summary>
    internal static class TestData
    {
        public static readonly string Directory = Path.Combine(Path.GetTempPath(), "nordato-007-tests-" + Guid.NewGuid().ToString("N"));

        static TestData()
        {
            System.IO.Directory.CreateDirectory(Directory);
            AppDomain.CurrentDomain.SetData("DataDirectory", Directory);
        }

        public static string NewPath(string name)
        {
            return Path.Combine(Directory, Guid.NewGuid().ToString("N") + "-" + name);
        }
    }
}
