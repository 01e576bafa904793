namespace WELDAVIK.DataModel.Old.V2_37
{
    /// <summary>
    /// Schema names given to the Schema attribute of the entities.
    /// </summary>
    public static class GedmSchemaName
    {
        public const string Activity = nameof(Activity);
        public const string Confirmation = nameof(Confirmation);
        public const string Gedm = nameof(Gedm);
        public const string Internal = nameof(Internal);
        public const string ServiceRequest = nameof(ServiceRequest);
        public const string Time = nameof(Time);
    }
}
