namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Steps of a service's record-state flow, each granted by the service permission that covers
    /// it: drafting and sending by editing the information, approving, refusing and revoking by
    /// changing the state.
    /// </summary>
    public enum Action
    {
        Create = (int)PermissionsEnum.ServiceEditInformation,
        Send = (int)PermissionsEnum.ServiceEditInformation,
        ApprovedOrRejected = (int)PermissionsEnum.ServiceChangeState,
        Revoke = (int)PermissionsEnum.ServiceChangeState,
    }
}
