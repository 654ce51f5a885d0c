using System;
using System.IO;
using System.Web.Hosting;

namespace eMIS.Tests
{
    /// <summary>
    /// Runs a test's body in an ASP.NET application domain over a copy of the test's output
    /// (Web.config and bin/), so that the library reads Web.config as in a web application.
    /// </summary>
    public class ConfiguredDomain : MarshalByRefObject
    {
        /// <summary>
        /// Created on the first Run and then reused, so every test in the process shares one hosted
        /// application domain and its copied site.
        /// </summary>
        private static ConfiguredDomain _host;

        public void Invoke(CrossAppDomainDelegate body)
        {
            body();
        }

        public static void Run(CrossAppDomainDelegate body)
        {
            if (_host == null)
            {
                string output = Path.GetDirectoryName(new Uri(typeof(ConfiguredDomain).Assembly.CodeBase).LocalPath);
                string site = Path.Combine(Path.GetTempPath(), "emis.tests.site");
                Directory.CreateDirectory(Path.Combine(site, "bin"));
                foreach (string file in Directory.GetFiles(output))
                {
                    // Every file of the test output goes into bin/ and overwrites the copy from an
                    // earlier run, because the hosted domain loads this assembly and the library
                    // from there.
                    File.Copy(file, Path.Combine(site, "bin", Path.GetFileName(file)), true);
                }
                // Web.config belongs at the site root, which is where ASP.NET reads application
                // configuration from.
                File.Copy(Path.Combine(output, "Web.config"), Path.Combine(site, "Web.config"), true);
                _host = (ConfiguredDomain)ApplicationHost.CreateApplicationHost(typeof(ConfiguredDomain), "/", site);
            }
            // The body runs inside the hosted domain, where Web.config and HttpRuntime are set up.
            // The tests pass only static methods.
            _host.Invoke(body);
        }
    }
}
