/*
 * Class marker with no data; HasCreateUpdateAttribute detects it on derived classes too.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateUpdateAttribute : Attribute
    {
        public CreateUpdateAttribute()
        {
        }
    }
}
