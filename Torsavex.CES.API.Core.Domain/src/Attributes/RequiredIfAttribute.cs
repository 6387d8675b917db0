using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Attributes
{
    /// <summary>
    /// The property is required when another property of the model has the given value.
    /// Example: [RequiredIf("RecordStateId", 6)].
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredIfAttribute : ValidationAttribute
    {
        public RequiredIfAttribute(string propertyName, object value)
        {
            PropertyName = propertyName;
            Value = value;
        }

        public string PropertyName { get; }

        public object Value { get; }

        /// <summary>
        /// As for [Required]: whether an empty string counts as given.
        /// </summary>
        public bool AllowEmptyStrings { get; set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var other = validationContext.ObjectType.GetProperty(PropertyName)?.GetValue(validationContext.ObjectInstance);

            if (Equals(other, Value) && (value == null || !AllowEmptyStrings && value is string text && string.IsNullOrWhiteSpace(text)))
            {
                return new ValidationResult($"Property {validationContext.DisplayName} is required when {PropertyName} is {Value}.");
            }

            return ValidationResult.Success;
        }
    }
}
