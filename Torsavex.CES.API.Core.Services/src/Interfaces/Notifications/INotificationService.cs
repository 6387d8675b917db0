using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Notifications;
using Torsavex.CES.API.Core.Domain.Models.Organizations;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Notifications
{
    /// <summary>
    /// Contract for user notifications. It covers searching, counting, marking notifications as
    /// read and creating them. In the create overloads, a value of 0 has a meaning of its own: in
    /// "from" it stands for the system and in "to" it stands for all users, so 0 is never a user
    /// id.
    /// </summary>
    public interface INotificationService
    {
        /// <summary>
        /// Search for data within user notifications according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(NotificationSearchModel model);

        /// <summary>
        /// Marks the notification as read.
        /// </summary>
        Task<GenericApiResponse> MarkAsReadAsync(NotificationMarkAsReadModel model);

        /// <summary>
        /// Performs the count of user notifications
        /// </summary>
        Task<GenericApiResponse> CountAsync(NotificationCountModel model);

        /// <summary>
        /// Notify users creating and updating their notifications 
        /// </summary>
        /// <param name="Title">Title of notification</param>
        /// <param name="Message">Message of notification</param>
        /// <param name="from">User's creator(0-System, >0-UserId)</param>
        /// <param name="to">Users destiny(0-All, >0-UserId)</param>
        /// <param name="SendEmail">Send email notification</param>
        Task CreateNotificationAsync(string Title, string Message, int from, int to, bool SendEmail = true);
        /// <summary>
        /// Overload for several recipients. The documented meanings of from and to belong to the
        /// single-recipient overload, so it cannot be assumed here that a 0 inside the list means
        /// all users. Email is sent by default unless SendEmail is false.
        /// </summary>
        Task CreateNotificationAsync(string Title, string Message, int from, List<int> to, bool SendEmail = true);
        /// <summary>
        /// Takes the caller's UserIdentity instead of a model, unlike the other members of this
        /// contract.
        /// </summary>
        Task TestSignalR(UserIdentity userIdentity);
    }
}
