namespace WELDAVIK.DataModel.Old.V2_36
{
    /// <summary>
    /// Schema names given to the Schema attribute of the entities.
    /// </summary>
    public static class ModuleEnum
    {
        public const string Time = nameof(Time);
        public const string UserData = nameof(UserData);
        public const string VacationRequest = nameof(VacationRequest);
    }
}
