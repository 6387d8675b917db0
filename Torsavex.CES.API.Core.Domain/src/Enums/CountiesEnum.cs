namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Counties the code names by id (divisions of type County); an import's default county.
    /// </summary>
    public enum CountiesEnum
    {
        PontaDelgada = 25,
    }
}
