/*
 * Empty marker attribute for properties that carries no data, so only its presence can be checked.
 */
namespace Torsavex.CES.API.Core.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class CompareIgnore : Attribute
    {
        #region Constructors

        public CompareIgnore()
        {
        }

        #endregion
    }
}
