/*
 * Client record whose equality and hash use only Id; two clients with null Ids compare equal and
 * hash alike.
 */
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Models.Infrastructure
{
    public class LocalClient
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

		public override bool Equals(object obj)
		{
			return obj is LocalClient client &&
				   Id == client.Id;
		}

		public override int GetHashCode()
		{
			return 2108858624 + EqualityComparer<string>.Default.GetHashCode(Id);
		}
	}
}
