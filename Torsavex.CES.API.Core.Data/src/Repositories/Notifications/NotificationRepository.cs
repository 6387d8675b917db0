/*
 * Implements INotificationRepository by inheriting Repository<Notification>; the constructor only
 * passes the Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Notifications;
using Torsavex.CES.API.Core.Data.Interfaces.Notifications;

namespace Torsavex.CES.API.Core.Data.Repositories.Notifications;

public class NotificationRepository : Repository<Notification>, INotificationRepository
{
    public NotificationRepository(Context dbContext) : base(dbContext)
    {
    }
}
