/*
 * Contract with a single method, Start, which returns a Task that callers can await.
 */
using System.Threading.Tasks;

namespace Torsavex.CES.API.TimerManager;

public interface ITimerService
{
    Task Start();
}
