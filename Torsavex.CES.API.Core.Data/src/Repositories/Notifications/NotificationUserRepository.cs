/*
 * Implements INotificationUserRepository by inheriting Repository<NotificationUser>; the
 * constructor only passes the Context to the base class.
 */
using Torsavex.CES.API.Core.Data.Entities.Notifications;
using Torsavex.CES.API.Core.Data.Interfaces.Notifications;

namespace Torsavex.CES.API.Core.Data.Repositories.Notifications;

public class NotificationUserRepository : Repository<NotificationUser>, INotificationUserRepository
{
    public NotificationUserRepository(Context dbContext) : base(dbContext)
    {
    }
}
