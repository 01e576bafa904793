/*
 * Async contract for reading and storing the current environment id as a string.
 */
using System;
using System.Threading.Tasks;

namespace WELDAVIK.Cloud.Extention.Client.Contracts
{
    public interface IEnvironmentStorage
    {
        Task<string> GetCurrEnvironment();

        Task SetCurrEnvironment(String environmentId);
    }
}
