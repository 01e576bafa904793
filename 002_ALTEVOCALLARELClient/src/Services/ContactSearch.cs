/*
 * Builds substringof(...) filter clauses from the properties that carry a DescriptionAttribute,
 * where each attribute's text names the model field to search. One overload combines the non-null
 * fields of a search instance with " and ". The other searches a single text across every tagged
 * field with " or ". Both overloads use the same property discovery, field naming and quote
 * escaping.
 */
namespace ALTEVO.CALLAREL.Client.Services
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    public class ContactSearch
    {
        [Description("IndmCompanyName")]
        public string CompanyName { get; set; }

        [Description("IndmFirstName")]
        public string FirstName { get; set; }

        [Description("IndmLastName")]
        public string LastName { get; set; }

        [Description("IndmCity")]
        public string City { get; set; }

        [Description("IndmPostCode")]
        public string PostCode { get; set; }

        [Description("IndmStreet")]
        public string Street { get; set; }

        [Description("IndmCountry")]
        public string Country { get; set; }

        /// <summary>
        /// Adds one clause for each tagged property whose value is not null. An empty string still
        /// yields a clause. For example, FirstName "Ann" and City "O'Fallon" give
        /// "substringof('Ann', IndmFirstName) and substringof('O''Fallon', IndmCity)", with clause
        /// order following what reflection returns.
        /// </summary>
        public static string GetUriFilterString(ContactSearch instance)
        {
            IList<PropertyInfo> properties = GetProperties();
            var resultBuilder = new StringBuilder();
            foreach (PropertyInfo property in properties)
            {
                string modelName = GetPropertyModelName(property);
                if (modelName is null)
                {
                    continue;
                }

                var value = property.GetValue(instance) as string;
                if (value != null)
                {
                    // The separator is added only when the builder already holds a clause, so no
                    // leading " and " appears.
                    if (!string.IsNullOrEmpty(resultBuilder.ToString()))
                    {
                        resultBuilder.Append(" and ");
                    }

                    resultBuilder.Append($"substringof('{EscapeLiteral(value)}', {modelName})");
                }
            }

            return resultBuilder.ToString();
        }

        /// <summary>
        /// Always emits one clause per tagged property, seven here, joined by " or ". A null search
        /// text escapes to null, which the interpolation renders as empty quotes.
        /// </summary>
        public static string GetUriFilterString(string fullTextSearch)
        {
            IList<PropertyInfo> properties = GetProperties();
            var resultBuilder = new StringBuilder();
            foreach (PropertyInfo property in properties)
            {
                string modelName = GetPropertyModelName(property);
                if (modelName is null)
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(resultBuilder.ToString()))
                {
                    resultBuilder.Append(" or ");
                }

                resultBuilder.Append($"substringof('{EscapeLiteral(fullTextSearch)}', {modelName})");
            }

            return resultBuilder.ToString();
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes so a value cannot end the quoted literal early.
            return value?.Replace("'", "''");
        }

        private static IList<PropertyInfo> GetProperties()
        {
            var properties = typeof(ContactSearch).GetProperties();
            // Keeps only properties carrying a DescriptionAttribute. Untagged properties never
            // take part in either filter.
            return properties.Where(x => x.CustomAttributes.Any(y => y.AttributeType == typeof(DescriptionAttribute))).ToList();
        }

        private static string GetPropertyModelName(PropertyInfo propertyInfo)
        {
            // Returns the attribute's text as the field name, or null when the property has no
            // such attribute.
            var descriptionAttribute = propertyInfo.GetCustomAttributes(typeof(DescriptionAttribute)).FirstOrDefault() as DescriptionAttribute;
            if (descriptionAttribute == null)
            {
                return null;
            }

            return descriptionAttribute.Description;
        }
    }
}
