namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Islands the code names by id (divisions of type Island).
    /// </summary>
    public enum IslandsEnum
    {
        SaoMiguel = 8,
    }
}
