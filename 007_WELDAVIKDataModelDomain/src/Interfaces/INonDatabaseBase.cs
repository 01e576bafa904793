namespace WELDAVIK.DataModel.Domain.Interfaces
{
    /// <summary>
    /// Marks a base class that has no database table of its own.
    /// </summary>
    public interface INonDatabaseBase
    {
    }
}
