namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Parishes the code names by id (divisions of type Parish); an import's default parish.
    /// </summary>
    public enum ParishesEnum
    {
        PontaDelgada = 36,
    }
}
