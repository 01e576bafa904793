/*
 * Plain group, attribute and value triple that ToString renders as "Group | Attribute = Value",
 * with null parts printed as empty.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class Info
    {
        public string Group { get; set; }
        public string Attribute { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            return Group + " | " + Attribute + " = " + Value;
        }
    }
}
