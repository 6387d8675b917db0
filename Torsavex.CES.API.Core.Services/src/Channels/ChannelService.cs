/*
 * Provides search, single lookup, create, update, soft delete and a per-language filter list for
 * channels, all through one channel repository. Reads skip deleted and inactive rows, except the
 * filter list, which ignores Active. Each read loads the channel's type with its per-language
 * texts, because names and descriptions belong to the type, not to the channel. Writes record the
 * acting user from model.UserIdentity, and delete only sets a flag. Most methods return a
 * GenericApiResponse carrying an ErrorCodes value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Entities.Channels;
using Torsavex.CES.API.Core.Data.Interfaces.Channels;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Channels;
using Torsavex.CES.API.Core.Services.Interfaces.Channels;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Channels
{
    public class ChannelService : IChannelService
    {
        private readonly IChannelRepository channelRepository;

        public ChannelService(IChannelRepository channelRepository)
        {
            this.channelRepository = channelRepository;
        }

        public async Task<GenericApiResponse> SearchAsync(ChannelSearchModel model)
        {
            var sortBy = model.SortBy;

            // An empty or null SortBy falls back to newest channel id first. The string is applied
            // to the projected ChannelResultModel, so it must name that model's properties.
            if (string.IsNullOrEmpty(model.SortBy))
            {
                sortBy = "ChannelId desc";
            }

            var paging = new PagingModel<ChannelResultModel>(pageNumber: model.PageNumber, pageSize: model.PageSize);

            // The callback only builds the query and hands it to paging through QueryAsync. The
            // paging object itself is returned as Data.
            await paging.ExecuteAsync(async () =>
            {
                var query = channelRepository.Get()
                    .Include(x => x.FkChannelType)
                    .ThenInclude(x => x.ChannelTypeTexts)
                    .Where(x => !x.Deleted && x.Active);


                // An empty id list means no id filter, not an empty result.
                if (model.ChannelIds != null && model.ChannelIds.Any())
                {
                    query = query.Where(e => model.ChannelIds.Contains(e.PkChannelId));
                }

                if (!string.IsNullOrEmpty(model.Name))
                {
                    // Matches when any type text in the user's language contains Name through SQL
                    // LIKE, so % and _ in the input act as wildcards. Channels without a type are
                    // dropped.
                    query = query.Where(o => o.FkChannelType != null &&
                    o.FkChannelType.ChannelTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, $"%{model.Name}%")));
                }

                if (!string.IsNullOrEmpty(model.Description))
                {
                    query = query.Where(o => o.FkChannelType != null &&
                    o.FkChannelType.ChannelTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Description, $"%{model.Description}%")));
                }

                paging.QueryAsync = query.AsQueryable()
                    .Select(e => new ChannelResultModel
                    {
                        ChannelId = e.PkChannelId,
                        ChannelTypeId = e.FkChannelTypeId,
                        Texts = e.FkChannelType.ChannelTypeTexts.Select(t => new TextModel
                        {
                            Name = t.Name,
                            Description = t.Description,
                            Language = t.Language
                        })
                    })
                    .OrderBy(sortBy);
            });

            return new GenericApiResponse() { Code = ErrorCodes.OK, Description = string.Empty, Data = paging };
        }

        public async Task<GenericApiResponse> GetAsync(ChannelGetModel model)
        {
            var channel = await channelRepository.Get()
                .Include(x => x.FkChannelType)
                .ThenInclude(x => x.ChannelTypeTexts)
                .FirstOrDefaultAsync(x => x.PkChannelId == model.ChannelId && !x.Deleted && x.Active);


            if (channel == null)
            {
                return new GenericApiResponse(ErrorCodes.CHANNEL_NOT_FOUND);
            }

            // ChannelId is not filled in here, unlike in search results. Texts is null when the
            // channel has no type.
            return new GenericApiResponse(ErrorCodes.OK)
            {
                Data = new ChannelResultModel()
                {
                    ChannelTypeId = channel.FkChannelTypeId,
                    Texts = channel.FkChannelType?.ChannelTypeTexts.Select(t => new TextModel
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    })
                }
            };
        }

        public async Task<GenericApiResponse> CreateAsync(ChannelCreateModel model)
        {
            // ChannelTypeId.Value throws if the model carries no type id.
            var channel = new Channel() { FkChannelTypeId = model.ChannelTypeId.Value, FkCreatedBy = model.UserIdentity.Id };

            await channelRepository.AddAsync(channel, true);

            // The id is read after AddAsync, so it holds whatever key the repository's save has
            // assigned.
            return new GenericApiResponse(ErrorCodes.OK) { Data = channel.PkChannelId };
        }

        public async Task<GenericApiResponse> UpdateAsync(ChannelUpdateModel model)
        {
            var channel = await channelRepository
                .Get()
                .Include(x => x.FkChannelType)
                .FirstOrDefaultAsync(x => x.PkChannelId == model.ChannelId && !x.Deleted && x.Active);


            if (channel == null)
            {
                return new GenericApiResponse(ErrorCodes.CHANNEL_NOT_FOUND);
            }

            channel.FkChannelTypeId = model.ChannelTypeId.Value;
            // This is local server time, not UTC.
            channel.Updated = System.DateTime.Now;
            channel.FkUpdatedBy = model.UserIdentity.Id;

            await channelRepository.UpdateAsync(channel);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> DeleteAsync(ChannelDeleteModel model)
        {
            // Uses the same conditions as GetAsync, so deleting an already deleted or inactive
            // channel returns CHANNEL_NOT_FOUND. The row stays in the table with Active unchanged.
            var channel = await channelRepository.FirstOrDefaultAsync(x => x.PkChannelId == model.ChannelId && !x.Deleted && x.Active);

            if (channel == null)
            {
                return new GenericApiResponse(ErrorCodes.CHANNEL_NOT_FOUND);
            }

            channel.Deleted = true;
            channel.Updated = System.DateTime.Now;
            channel.FkUpdatedBy = model.UserIdentity.Id;

            await channelRepository.UpdateAsync(channel);

            return GenericApiResponse.Ok;
        }

        public async Task<List<Filter>> GetListAsync(string Lang) {

            // Enum.IsDefined with a string only accepts an exact, case-sensitive member name. Any
            // other value returns null rather than an empty list.
            if (!Enum.IsDefined(typeof(LanguagesEnum), Lang))
            {
                return null;
            }

            // Inactive channels are included here. Distinct collapses channels that share a type
            // into one entry per id and name pair. Name is null when the type has no text in Lang.
            var channels = await channelRepository.Get()
                .Include(x => x.FkChannelType)
                .ThenInclude(x => x.ChannelTypeTexts).Where(o => !o.Deleted && o.FkChannelType != null)
                .Select(e => new Filter
                {
                    Id = (int)e.FkChannelTypeId,
                    Name = e.FkChannelType.ChannelTypeTexts.FirstOrDefault(t => t.Language == Lang).Name
                }).Distinct()
                .OrderBy(o => o.Name)
                .ToListAsync();

            return channels;
         }
    }
}
