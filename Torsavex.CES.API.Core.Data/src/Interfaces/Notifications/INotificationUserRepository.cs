/*
 * Adds no members; exposes the generic IRepository operations for NotificationUser.
 */
using Torsavex.CES.API.Core.Data.Entities.Notifications;

namespace Torsavex.CES.API.Core.Data.Interfaces.Notifications;

public interface INotificationUserRepository : IRepository<NotificationUser>
{
}
