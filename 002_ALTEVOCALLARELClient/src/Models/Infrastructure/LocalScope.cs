/*
 * Scope record compared and hashed by Id alone; Name and Description never affect equality, and
 * null Ids match each other.
 */
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Models.Infrastructure
{
    public class LocalScope
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

		public override bool Equals(object obj)
		{
			return obj is LocalScope scope &&
				   Id == scope.Id;
		}

		public override int GetHashCode()
		{
			return 2108858624 + EqualityComparer<string>.Default.GetHashCode(Id);
		}
	}
}
