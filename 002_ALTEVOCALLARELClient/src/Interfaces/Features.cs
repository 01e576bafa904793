using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// A licensed feature; its id is the one the licence lists in its allowed features.
    /// </summary>
    public class Feature
    {
        public Feature(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }

    /// <summary>
    /// The features the menus, tabs and sync stages test against the licence.
    /// </summary>
    public static class Features
    {
        public static Feature CallarelPlanning { get; } = new Feature(nameof(CallarelPlanning));
        public static Feature CallarelProjects { get; } = new Feature(nameof(CallarelProjects));
        public static Feature CallarelTime { get; } = new Feature(nameof(CallarelTime));
        public static Feature CallarelAssistants { get; } = new Feature(nameof(CallarelAssistants));
        public static Feature InfoPage { get; } = new Feature(nameof(InfoPage));
        public static Feature LoadTestPage { get; } = new Feature(nameof(LoadTestPage));

        public static List<Feature> AllFeatures { get; } = new List<Feature> { CallarelPlanning, CallarelProjects, CallarelTime, CallarelAssistants, InfoPage, LoadTestPage };
    }
}
