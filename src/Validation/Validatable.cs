using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace LORRIVEX.Framework.Validation
{
    /// <summary>
    /// Validates an object by the System.ComponentModel.DataAnnotations validation attributes on
    /// its properties.
    /// </summary>
    [Serializable]
    public class Validatable : IValidatable
    {
        #region IDataErrorInfo

        /// <summary>
        /// Gets the error messages of the given property, or an empty string when it is valid.
        /// </summary>
        public virtual string this[string columnName]
        {
            get { return this.GetError(columnName); }
        }

        /// <summary>
        /// Gets the error messages of all properties, or an empty string when the object is valid.
        /// </summary>
        public virtual string Error
        {
            get
            {
                var results = new List<ValidationResult>();
                Validator.TryValidateObject(this, new ValidationContext(this, null, null), results, true);
                return string.Join(Environment.NewLine, results.Select(x => x.ErrorMessage));
            }
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether all properties are valid.
        /// </summary>
        public virtual bool IsValid
        {
            get { return Validator.TryValidateObject(this, new ValidationContext(this, null, null), null, true); }
        }

        /// <summary>
        /// Returns the error messages of the given property, or an empty string when it is valid
        /// or no such property exists.
        /// </summary>
        /// <param name="columnName">The name of the property.</param>
        protected string GetError(string columnName)
        {
            PropertyInfo property = this.GetType().GetProperty(columnName);
            var results = new List<ValidationResult>();
            if (property != null)
            {
                Validator.TryValidateProperty(property.GetValue(this), new ValidationContext(this, null, null) { MemberName = columnName }, results);
            }
            return string.Join(Environment.NewLine, results.Select(x => x.ErrorMessage));
        }
    }
}
