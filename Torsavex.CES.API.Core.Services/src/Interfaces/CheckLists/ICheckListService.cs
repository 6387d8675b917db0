/*
 * Contract for reading a checklist and for searching, adding, updating and deleting its questions.
 * Each operation takes its own model and answers with a GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.CheckLists;
using Torsavex.CES.API.Core.Domain.Models.Lists;

namespace Torsavex.CES.API.Core.Services.Interfaces.CheckLists
{
    public interface ICheckListService
    {
        /// <summary>
        /// The only member that works on a whole checklist; the others act on individual questions.
        /// </summary>
        Task<GenericApiResponse> GetCheckListAsync(CheckListGetModel model);

        Task<GenericApiResponse> SearchCheckListQuestionAsync(CheckListQuestionSearchModel model);

        Task<GenericApiResponse> AddCheckListQuestionAsync(CheckListQuestionAddModel model);
        
        Task<GenericApiResponse> UpdateCheckListQuestionAsync(CheckListQuestionUpdateModel model);
        
        Task<GenericApiResponse> DeleteCheckListQuestionAsync(CheckListQuestionDeleteModel model);
    }
}
