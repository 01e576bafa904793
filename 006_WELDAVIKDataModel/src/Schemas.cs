namespace WELDAVIK.DataModel
{
    /// <summary>
    /// Schema names given to the Schema attribute of the entities.
    /// </summary>
    public static class Schemas
    {
        public const string Activity = nameof(Activity);
        public const string Configuration = nameof(Configuration);
        public const string Confirmation = nameof(Confirmation);
    }
}
