/*
 * Plain data holder for one application's environment, identifiers, name and URL; the full
 * constructor copies its five arguments into the settable properties unchecked, so null or empty
 * values pass through.
 */
using System;

namespace WELDAVIK.Discovery.Shared
{
    public class Application
    {
        /// <summary>
        /// The parameterless form leaves every property null until assigned.
        /// </summary>
        public Application()
        {}

        public Application(string environmentId, string applicationId, string name, string applicationADId, string uRL)
        {
            EnvironmentId = environmentId;
            ApplicationId = applicationId;
            Name = name;
            ApplicationADId = applicationADId;
            URL = uRL;
        }

        public string EnvironmentId { get; set; }
        public string ApplicationId { get; set; }
        public string Name { get; set; }
        public string ApplicationADId { get; set; }
        public string URL { get; set; }
    }
}
