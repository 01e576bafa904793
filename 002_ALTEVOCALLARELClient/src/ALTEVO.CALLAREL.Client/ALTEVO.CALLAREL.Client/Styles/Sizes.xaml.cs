using System.Linq;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Styles
{
    public partial class Sizes : ResourceDictionary
    {
        public Sizes()
        {
            InitializeComponent();

            // Views read these sizes with plain casts, e.g. (double)FindResource(...), so each
            // per-platform or per-idiom entry is stored as its value on this device.
            foreach (string key in Keys.ToList())
            {
                object value = this[key];
                System.Type type = value.GetType();
                if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(OnPlatform<>) || type.GetGenericTypeDefinition() == typeof(OnIdiom<>)))
                {
                    this[key] = type.GetMethod("op_Implicit").Invoke(null, new[] { value });
                }
            }
        }
    }
}
