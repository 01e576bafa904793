/*
 * Asynchronously lists file categories, finds one by id and returns the default one, as the
 * concrete FileCategory model rather than IFileCategory.
 */
using ALTEVO.CALLAREL.Client.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IFileCategoryService
    {
        Task<List<FileCategory>> GetFileCategoriesAsync();
        Task<FileCategory> GetFileCategoryAsync(string categoryId);
        Task<FileCategory> GetDefaultFileCategoryAsync();
    }
}
