/*
 * Manages per-user notifications. It searches and counts the caller's notification-user rows,
 * marks one as read, and creates new notifications that are saved and then delivered live and by
 * email. Creating a notification stores one Notification with one NotificationUser row per active
 * recipient, and copies each recipient's system and email preferences onto that row. Those copied
 * flags then decide who gets a SignalR push and who gets mail. The push goes to a connection id
 * cached in CacheManager.SignalRSessions under the user id joined to the username. Delivery runs
 * only after the save, and its errors are logged, so a failed push or mail leaves the stored
 * records in place.
 */
using Torsavex.CES.API.Core.Data.Entities.Notifications;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Interfaces.Notifications;
using Torsavex.CES.API.Core.Data.Interfaces.Users;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Notifications;
using Torsavex.CES.API.Core.Mail;
using Torsavex.CES.API.Core.Services.Interfaces.Notifications;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Torsavex.CES.API.Core.Services.Notifications
{
    public class NotificationService(IUserRepository userRepository, INotificationRepository notificationRepository,
        INotificationUserRepository notificationUserRepository, IMailSender mailSender, IHubContext<NotificationsHub> notificationsHubContext) : INotificationService
    {
        private readonly IUserRepository userRepository = userRepository;
        private readonly INotificationRepository notificationRepository = notificationRepository;
        private readonly INotificationUserRepository notificationUserRepository = notificationUserRepository;
        private readonly IHubContext<NotificationsHub> notificationsHubContext = notificationsHubContext;
        private readonly IMailSender mailSender = mailSender;

        /// <summary>
        /// Builds a query over the caller's notifications, where the caller is the sender, the
        /// recipient or either. It can also be narrowed by read state, and it is assigned to the
        /// PagingModel inside the callback given to ExecuteAsync.
        /// </summary>
        public async Task<GenericApiResponse> SearchAsync(NotificationSearchModel model)
        {
            string? sortBy = model.SortBy;
            // An empty sort falls back to newest first. The value goes to the string overload of
            // OrderBy, so it must name properties of NotificationSearchResultModel.
            if (string.IsNullOrEmpty(model.SortBy)) sortBy = "CreatedDate desc";

            PagingModel<NotificationSearchResultModel> paging = new(model.PageNumber);
            await paging.ExecuteAsync(async () =>
            {
                // Soft-deleted rows are dropped before any user filter is applied.
                IQueryable<NotificationUser> _notifications = notificationUserRepository.Select()
                    .Include(x => x.FkNotification).Include(x => x.FkSourceUser).Include(x => x.FkTargetUser)
                    .Where(u => !u.Deleted);
                if (model.NotificationTypeId.HasValue)
                {
                    // Type 1 keeps notifications the caller sent and 2 keeps those they received.
                    // Any other value keeps both directions, the same as giving no type.
                    switch (model.NotificationTypeId)
                    {
                        case 1:
                            _notifications = _notifications.Where(n => n.FkSourceUserId == model.UserIdentity.Id);
                            break;
                        case 2:
                            _notifications = _notifications.Where(n => n.FkTargetUserId == model.UserIdentity.Id);
                            break;
                        default:
                            _notifications = _notifications.Where(n => n.FkTargetUserId == model.UserIdentity.Id || n.FkSourceUserId == model.UserIdentity.Id);
                            break;
                    }
                }
                else
                {
                    _notifications = _notifications.Where(n => n.FkTargetUserId == model.UserIdentity.Id || n.FkSourceUserId == model.UserIdentity.Id);
                }
                if (model.NotificationActionId.HasValue)
                {
                    // Action 1 keeps unread rows and action 2 keeps read rows.
                    _notifications = model.NotificationActionId switch
                    {
                        1 => _notifications.Where(n => !n.NotificationReaded),
                        2 => _notifications.Where(n => n.NotificationReaded),
                    };
                }

                // The projection flattens the message text and both usernames into one result row
                // per notification-user pair.
                paging.QueryAsync = _notifications.AsQueryable().Select(n => new NotificationSearchResultModel
                {
                    NotificationId = n.FkNotificationId,
                    CreatedDate = n.Created,
                    MessageTitle = n.FkNotification.MessageTitle,
                    MessageBody = n.FkNotification.MessageBody,
                    Readed = n.NotificationReaded,
                    FromId = n.FkSourceUserId,
                    FromUsername = n.FkSourceUser.Username,
                    ToId = n.FkTargetUserId,
                    ToUsername = n.FkTargetUser.Username
                }).OrderBy(sortBy!);
            });
            // The response carries the paging object, whose query was set in the callback above.
            return new GenericApiResponse(ErrorCodes.OperationSuccess, paging);
        }

        public async Task<GenericApiResponse> MarkAsReadAsync(NotificationMarkAsReadModel model)
        {
            // Matching on both the notification id and the caller as target means only the
            // recipient can mark a notification as read. Anyone else gets DataNotFound, and
            // deleted rows are not excluded here.
            NotificationUser? notificationUser = await notificationUserRepository.Get()
                .FirstOrDefaultAsync(n => n.FkNotificationId == model.NotificationId && n.FkTargetUserId == model.UserIdentity.Id);

            if (notificationUser == null) return new GenericApiResponse(ErrorCodes.DataNotFound);

            // The read flag is set together with the update audit fields before saving.
            notificationUser.NotificationReaded = true;
            notificationUser.Updated = DateTime.Now;
            notificationUser.FkUpdatedBy = model.UserIdentity.Id;
            await notificationUserRepository.UpdateAsync(notificationUser);
            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> CountAsync(NotificationCountModel model)
        {
            // Unlike search, the count covers only notifications the caller received, never ones
            // they sent.
            IQueryable<NotificationUser> notifications = notificationUserRepository.Select().Where(u => !u.Deleted && u.FkTargetUserId == model.UserIdentity.Id);

            if (model.NotificationActionId.HasValue)
            {
                notifications = model.NotificationActionId switch
                {
                    1 => notifications.Where(n => !n.NotificationReaded),
                    2 => notifications.Where(n => n.NotificationReaded),
                };
            }

            return new GenericApiResponse(ErrorCodes.OperationSuccess)
            {
                Data = await notifications.CountAsync()
            };
        }

        /// <summary>
        /// Single-recipient overload that wraps the id in a one-element list.
        /// </summary>
        public async Task CreateNotificationAsync(string Title, string Message, int from, int to, bool SendEmail = true)
            => await CreateNotificationAsync(Title, Message, from, [to], SendEmail);

        public async Task CreateNotificationAsync(string Title, string Message, int from, List<int> to, bool SendEmail = true)
        {
            // If the sender is missing, inactive or deleted, the method returns with nothing
            // stored or sent.
            User? userFrom = await userRepository.Select()
                .FirstOrDefaultAsync(u => u.Active && !u.Deleted && u.PkUserId == from);

            if (userFrom == null) return;

            // usersTo stays a query, so each later use runs again against the database. Duplicate
            // ids in the list still match each user only once.
            IQueryable<User> usersTo = userRepository.Select()
                .Where(u => u.Active && !u.Deleted && to.Contains(u.PkUserId));

            // With no active recipients, nothing is stored.
            if (!usersTo.Any()) return;

            // Each row keeps the recipient's system and email preferences as they were at
            // creation. Delivery below reads these copies, not the user record.
            List<NotificationUser> notificationUsers = [];
            await usersTo.ForEachAsync(u =>
            {
                notificationUsers.Add(new NotificationUser
                {
                    FkCreatedBy = userFrom.PkUserId,
                    FkSourceUserId = userFrom.PkUserId,
                    FkTargetUserId = u.PkUserId,
                    NotificationSystem = u.NotificationSystem,
                    NotificationEmail = u.NotificationEmail
                });
            });

            Notification notification = new()
            {
                FkCreatedBy = userFrom.PkUserId,
                MessageTitle = Title,
                MessageBody = Message,
                NotificationUsers = notificationUsers
            };
            // The notification is saved with its recipient rows attached through
            // NotificationUsers.
            await notificationRepository.AddAsync(notification, true);

            try
            {
                //Enviamos la notificación del sistema
                foreach (NotificationUser notificationUser in notificationUsers.Where(u => u.NotificationSystem ?? false))
                {
                    // The recipient is looked up to build the session cache key from its id and
                    // username.
                    User? t = usersTo.FirstOrDefault(ul => ul.PkUserId == notificationUser.FkTargetUserId);

                    // For example, user 7 named "ana" gives the key "7ana". Recipients with no
                    // cached connection id are skipped and only see the notification through
                    // search.
                    string? sessionContext = await CacheManager.SignalRSessions.GetAsync($"{t!.PkUserId}{t.Username}");
                    if (string.IsNullOrEmpty(sessionContext)) continue;

                    // Pushes to that single connection, calling the client method
                    // "SendNotification" with the title and message.
                    await notificationsHubContext.Clients.Client(sessionContext).SendAsync("SendNotification", Title, Message);
                }
                //Enviamos el correo
                if (SendEmail && notificationUsers.Where(u => u.NotificationEmail ?? false).Any())
                {
                    // Collects the addresses of recipients whose row has the email flag set. All
                    // of them are sent in one mail, with the sender's username.
                    List<string> destinations = usersTo.AsEnumerable().Where(u => notificationUsers.Where(u => u.NotificationEmail ?? false).Select(nu => nu.FkTargetUserId).Contains(u.PkUserId)).Select(u => u.Email).ToList();
                    mailSender.SendDefaultMail(destinations, userFrom.Username, Title, Message);
                }
            }
            catch (Exception e)
            {
                // Delivery failures are only logged, so the method still completes after the
                // notification has been saved.
                Logger.Log.OnError(e);
            }
        }

        /// <summary>
        /// Pushes a fixed test message to the caller's cached connection, using the same
        /// id-plus-username key. It does nothing when no session is cached.
        /// </summary>
        public async Task TestSignalR(UserIdentity userIdentity)
        {
            string? sessionContext = await CacheManager.SignalRSessions.GetAsync($"{userIdentity.Id}{userIdentity.Username}");
            if (!string.IsNullOrEmpty(sessionContext))
            {
                await notificationsHubContext.Clients.Client(sessionContext).SendAsync("SendNotification", "TestSignalR", "TestSignalR Notification");
            }
        }
    }
}
