/*
 * Serves a fixed set of three file categories, built as new objects on every call to
 * GetFileCategoriesAsync. The default and by-id lookups both call it and search that fresh list,
 * so changes to returned objects never carry over. Category 2 is the only one flagged default.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Models;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    public class MockFileCategoryService : IFileCategoryService
    {
        /// <summary>
        /// These ids are read each time the list is built, so assigning a new value changes every
        /// later list.
        /// </summary>
        public static string FileCategory1Id = "fcat1";
        public static string FileCategory2Id = "fcat2";
        public static string FileCategory3Id = "fcat3";

        public async Task<FileCategory> GetDefaultFileCategoryAsync()
        {
            var categories = await GetFileCategoriesAsync();
            return categories.FirstOrDefault(t => t.IsDefault);
        }

        public async Task<List<FileCategory>> GetFileCategoriesAsync()
        {
            var cats = new List<FileCategory>();

            var c1 = new FileCategory() {Id = FileCategory1Id, Name = "Category 1"};
            cats.Add(c1);

            var c2 = new FileCategory() {Id = FileCategory2Id, Name = "Category 2", IsDefault = true};
            cats.Add(c2);

            var c3 = new FileCategory() {Id = FileCategory3Id, Name = "Category 3"};
            cats.Add(c3);

            return cats;
        }

        public async Task<FileCategory> GetFileCategoryAsync(string categoryId)
        {
            var categories = await GetFileCategoriesAsync();
            // Returns null when no category has the given id.
            return categories.FirstOrDefault(t => t.Id == categoryId);
        }
    }
}
