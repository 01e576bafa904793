/*
 * Describes an environment by identifier, name and description; equality and hashing look only at
 * EnvironmentId, so same-identifier instances with different names match as set members or
 * dictionary keys.
 */
using System;

namespace WELDAVIK.Discovery.Shared
{
    public class Environment
    {
        public Environment()
        {}

        public Environment(string environmentId, string name, string description)
        {
            EnvironmentId = environmentId;
            Name = name;
            Description = description;
        }

        public string EnvironmentId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public override bool Equals(object obj)
        {
            Environment anotherEnv = obj as Environment;
            if (anotherEnv == null)
            {
                return false;
            }

            // Ordinal string comparison, where two null identifiers count as equal.
            return anotherEnv.EnvironmentId == this.EnvironmentId;
        }

        public override int GetHashCode()
        {
            // A null identifier hashes to 0, consistent with Equals.
            return this.EnvironmentId?.GetHashCode() ?? 0;
        }
    }
}
