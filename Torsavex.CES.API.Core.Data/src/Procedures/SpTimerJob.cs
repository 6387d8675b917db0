namespace Torsavex.CES.API.Core.Data.Procedures
{
    /// <summary>
    /// SpTimerJob Store Procedure Entity
    /// </summary>
    public class SpTimerJob
    {
        /// <summary>
        /// Job Locked
        /// </summary>
        public bool Locked { get; set; }
    }
}
