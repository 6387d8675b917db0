/*
 * Schedules a daily maintenance job with Hangfire and, when it runs, notifies entity
 * administrators about organizations whose end date is near. Start clears this machine's job
 * locks, registers the recurring job and records its id through the repository. Maintenance takes
 * a lock named per job and machine before doing the work and releases it in a finally block.
 * CheckObjectsEndDates builds one notification per organization returned by the organization
 * service.
 */
using Torsavex.CES.API.Core.Data.Procedures;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Services.Interfaces.Notifications;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.Users;
using Hangfire;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Torsavex.CES.API.TimerManager;

public class TimerService : ITimerService
{
    #region Consts

    private const string QueueName = "ces";

    #endregion

    private readonly ISpTimerJobRepository lockTimerJobRepository;

    private readonly IOrganizationService organizationService;
    private readonly INotificationService notificationService;
    private readonly IUsersService usersService;

    public TimerService(ISpTimerJobRepository lockTimerJobRepository
        , IOrganizationService organizationService
        , INotificationService notificationService
        , IUsersService usersService)
    {
        this.lockTimerJobRepository = lockTimerJobRepository;
        this.organizationService = organizationService;
        this.notificationService = notificationService;
        this.usersService = usersService;
    }

    public async Task Start()
    {
        try
        {
            await lockTimerJobRepository.ClearAsync(Environment.MachineName);
            // RecurringJobManager's parameterless constructor uses Hangfire's current global
            // storage, so that storage must be configured before Start runs.
            var recurringJobManager = new RecurringJobManager();
            await SetTimerMaintenance(recurringJobManager);
        }
        catch (Exception ex)
        {
            Log.OnError(ex);
        }
    }

    private async Task SetTimerMaintenance(RecurringJobManager manager)
    {
        string id = "Maintenance";
        string cron = Cron.Daily(4, 0); // 4:0 am
        // When the job fires, Hangfire builds its own TimerService through its job activator, so
        // Maintenance cannot rely on any state set on this instance.
        manager.AddOrUpdate(id, Hangfire.Common.Job.FromExpression<TimerService>(t => t.Maintenance()), cron, new RecurringJobOptions() { QueueName = QueueName });
        await lockTimerJobRepository.RegisterJobAsync(id);
    }
    public async Task Maintenance()
    {
        // The lock is keyed by job name and machine name. If it is not obtained, the run is
        // skipped entirely.
        bool result = await lockTimerJobRepository.LockAsync("Maintenance", Environment.MachineName);
        if (result)
        {
            try
            {
                try
                {
                    await CheckObjectsEndDates();
                }
                catch (Exception e)
                {
                    Log.OnError(e);
                }
            }
            finally
            {
                await lockTimerJobRepository.UnlockAsync("Maintenance", Environment.MachineName);
            }

        }
    }   

    private async Task CheckObjectsEndDates()
    {
        var rsps = await organizationService.CheckEndDateAsync();

        if (!rsps.Any())
        {
            return;
        }

        string title = "Entidades prestes a terminar a vigência";
                
        foreach (var rsp in rsps)
        {
            StringBuilder message = new StringBuilder();
            // Days left compares dates only: an end date on the 10th with today on the 3rd gives
            // 7, whatever the time of day. EndDate must have a value, or .Value throws; that ends
            // the loop and Maintenance logs the exception.
            message.AppendLine($"Entidade {rsp.Name} com o código {rsp.Code} em {(rsp.EndDate.Value.Date - DateTime.Now.Date).Days} dias;");

            IEnumerable<int> users = await usersService.GetEntityAdminUsersAsync(rsp.ParentIdVersion.Id.Value);
            await notificationService.CreateNotificationAsync(title, message.ToString(), 1, users.ToList());
        }
    }
}
