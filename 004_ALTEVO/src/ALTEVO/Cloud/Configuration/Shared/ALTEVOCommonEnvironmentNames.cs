/*
 * Names the production, development and test environments as dotted strings that share one prefix,
 * exposed as static fields.
 */
using System;

namespace ALTEVO.Cloud.Configuration.Shared
{
    public class ALTEVOCommonEnvironmentNames
    {
        /// <summary>
        /// All members are static, so an instance carries no state.
        /// </summary>
        public ALTEVOCommonEnvironmentNames()
        {
        }

        public static string Production =
            "ALTEVO.Cloud.Environment.Common.Production";

        public static string Development =
            "ALTEVO.Cloud.Environment.Common.Development";

        public static string Test =
            "ALTEVO.Cloud.Environment.Common.Test";
    }
}
