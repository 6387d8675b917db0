/*
 * Result row for the sequence function, holding the returned number.
 */
namespace Torsavex.CES.API.Core.Data.Functions
{
    public class FnSequence
    {
        public int NextValue { get; set; }
    }
}
