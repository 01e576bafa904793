/*
 * Gathers general and sync table info and produces a report that can be fetched as text, saved,
 * opened or emailed.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IInfoService
    {
        /// <summary>
        /// The only synchronous member here.
        /// </summary>
        List<Info> GetGeneralInfos();
        Task<List<SyncTableInfo>> GetSyncTableInfosAsync();
        Task<string> GetReportAsync();
        Task<string> SaveReportAsync();
        Task OpenReportAsync();
        Task EmailReportAsync();
    }
}
