namespace WELDAVIK.DataModel.Domain.Interfaces
{
    /// <summary>
    /// Marks a record of the configuration (master) data.
    /// </summary>
    public interface IConfigurationData
    {
    }
}
