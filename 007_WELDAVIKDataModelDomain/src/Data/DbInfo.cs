/*
 * Holds a creation timestamp; ToString prints it as a single "CreatedAt: value," line, formatted
 * with the current culture and ending in a newline.
 */
using System;
using System.Text;

namespace WELDAVIK.DataModel.Domain.Data
{
    public class DbInfo
    {
        public DateTime CreatedAt { get; set; }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine(string.Format("{0}: {1},", nameof(CreatedAt), CreatedAt));

            return builder.ToString();
        }
    }
}
