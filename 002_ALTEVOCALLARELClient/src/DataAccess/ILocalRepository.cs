using WELDAVIK.DataModel.Domain.Interfaces;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    /// <summary>
    /// Repository over a device-only table of the local store; its writes are never pushed.
    /// </summary>
    public interface ILocalRepository<T> : IRepository<T> where T : IData
    {
    }
}
