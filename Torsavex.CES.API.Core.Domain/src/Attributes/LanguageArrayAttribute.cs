/*
 * Validates collection properties. A value that isn't IEnumerable fails. Otherwise, with
 * AllLanguages false, any collection passes. With AllLanguages true, the element count must equal
 * the number of LanguagesEnum members, and each member name must equal some element's Language
 * property value.
 */
using System.ComponentModel.DataAnnotations;
using Torsavex.CES.API.Core.Domain.Enums;

namespace Torsavex.CES.API.Core.Domain.Attributes
{
    public class LanguageArrayAttribute : ValidationAttribute
    {
        private readonly bool AllLanguages;

        public LanguageArrayAttribute(bool AllLanguages = false)
        {
            this.AllLanguages = AllLanguages;
        }

        protected override ValidationResult? IsValid(
                        object? value, ValidationContext validationContext)
        {
            if (validationContext == null)
            {
                throw new ArgumentNullException(nameof(validationContext));
            }

            if (!(value is System.Collections.IEnumerable collection))
            {
                return new ValidationResult(
                           "Property " + validationContext.DisplayName + " is not a IEnumerable type"); // ideally this should never happen because this validation should only be used in arrays.
            }

            // The non-generic IEnumerable has no Count, so elements are counted by enumerating
            // once.
            int elementsCount = 0;

            foreach (var element in collection)
            {
                elementsCount++;
            }

            if (AllLanguages)
            {
                // Count equality plus every language found rules out duplicates. With three
                // languages, [A,B,C,A] fails on count, and [A,B,B] fails because C is missing.
                if (elementsCount != Enum.GetValues(typeof(LanguagesEnum)).Length)
                {
                    return new ValidationResult($"Property {validationContext.DisplayName} don't have the same count as total languages: {Enum.GetValues(typeof(LanguagesEnum)).Length}");
                }
                else
                {
                    foreach (var language in Enum.GetValues(typeof(LanguagesEnum)))
                    {
                        bool found = false;

                        // The collection is enumerated again for each language, giving languages ×
                        // elements comparisons.
                        foreach (var element in collection)
                        {
                            // Elements are read by reflection and must expose a public property
                            // named Language.
                            var elementValue = element.GetType().GetProperty("Language").GetValue(element, null);
                            var translationLanguage = language.ToString();

                            // Equals against the member-name string means the value must be a
                            // string identical in case to the enum member name.
                            if (elementValue.Equals(translationLanguage))
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            return new ValidationResult($"Can't found Language {language} in Property {validationContext.DisplayName}");
                        }
                    }
                }
            }

            return ValidationResult.Success;
        }
    }
}
