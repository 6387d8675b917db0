namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Languages of the texts; each member name is the language code kept with a text.
    /// </summary>
    public enum LanguagesEnum
    {
        pt = 1,

        en = 2,
    }
}
