/*
 * Bundles an image's path and name with the MediaNameOptions to apply, as one input object for
 * image editing.
 */
using ALTEVO.CALLAREL.Client.Interfaces;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class ImageEditorInputParams
    {
        public string ImagePath { get; set; }
        public string ImageName { get; set; }
        public MediaNameOptions MediaNameOptions { get; set; }
    }
}
