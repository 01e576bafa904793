/*
 * Lets a type list its child and parent navigation rules as collections.
 */
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Domain.Interfaces
{
    public interface INavigationRules
    {
        ICollection<NavigationRule> GetChildItems();
        ICollection<NavigationRule> GetParent();
    }
}
