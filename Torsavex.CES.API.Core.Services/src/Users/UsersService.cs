/*
 * Manages user accounts: it searches and reads users, creates, updates and soft-deletes them, and
 * changes a user's language or password or issues a new one. Each method builds a query through
 * the user repository, checks the result and maps it into a GenericApiResponse whose ErrorCodes
 * value tells the caller the outcome, so callers should read Code before Data. Most lookups
 * exclude the Guest account by comparing Username with the description of UserSystemEnum.Guest.
 * Passwords arrive RSA-encrypted; they are decrypted, hashed with PBKDF2 and stored RSA-encrypted
 * again.
 */
namespace Torsavex.CES.API.Core.Services.Users
{
    using Torsavex.CES.API.Core.Data.Entities.Users;
    using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
    using Torsavex.CES.API.Core.Data.Interfaces.Users;
    using Torsavex.CES.API.Core.Domain.Enums;
    using Torsavex.CES.API.Core.Domain.Extensions;
    using Torsavex.CES.API.Core.Domain.Helpers;
    using Torsavex.CES.API.Core.Domain.Models;
    using Torsavex.CES.API.Core.Domain.Models.Users;
    using Torsavex.CES.API.Core.Domain.Security;
    using Torsavex.CES.API.Core.Logger;
    using Torsavex.CES.API.Core.Mail;
    using Torsavex.CES.API.Core.Services.Interfaces.Tokens;
    using Torsavex.CES.API.Core.Services.Interfaces.Users;
    using Microsoft.EntityFrameworkCore;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using User = Torsavex.CES.API.Core.Data.Entities.Users.User;

    public class UsersService : IUsersService
    {
        /// <summary>
        /// userRepository serves every user read and write. organizationRepository is used only by
        /// CreateAsync and UpdateAsync to check for approved organizations. tokenService is used
        /// only by ChangeLanguageAsync and mailSender only by GenerateNewPasswordAsync.
        /// </summary>
        private readonly IUserRepository userRepository;
        private readonly IOrganizationRepository organizationRepository;
        private readonly ITokenService tokenService;
        private readonly IMailSender mailSender;

        public UsersService(IUserRepository userRepository, ITokenService tokenService, IOrganizationRepository organizationRepository, IMailSender mailSender)
        {
            this.userRepository = userRepository;
            this.tokenService = tokenService;
            this.organizationRepository = organizationRepository;
            this.mailSender = mailSender;
        }

        /// <summary>
        /// The query is built inside the callback given to paging.ExecuteAsync, and its last step
        /// assigns the filtered, projected and sorted query to paging.QueryAsync. PagingModel
        /// receives the requested page number and size.
        /// </summary>
        public async Task<GenericApiResponse> SearchAsync(UserSearchModel model)
        {
            var sortBy = model.SortBy;
            if (string.IsNullOrEmpty(model.SortBy))
            {
                // Sorting runs after projection into UserResultModel, so sort keys name its
                // properties, which is why the default is UserId rather than PkUserId.
                sortBy = "UserId desc";
            }

            PagingModel<UserResultModel> paging = new PagingModel<UserResultModel>(model.PageNumber, model.PageSize);
            await paging.ExecuteAsync(async () =>
            {
                // Every filter below is applied only when its value is supplied, and all applied
                // filters are combined with AND. A null or empty list or a null flag puts no
                // restriction on the result.
                var q = userRepository.Select()
                .Include(x => x.UsersProfiles)
                .Where(u => !u.Username.Equals(UserSystemEnum.Guest.GetEnumDescription()));

                if (model.UserIds != null && model.UserIds.Any())
                {
                    q = q.Where(e => model.UserIds.Contains(e.PkUserId));
                }
                if (model.ProfileIds != null && model.ProfileIds.Any())
                {
                    // A user matches when at least one of their profiles is in the list. For
                    // example, ProfileIds [2, 5] matches a user who holds only profile 5.
                    q = q.Where(e => e.UsersProfiles.Any(p => model.ProfileIds.Contains(p.FkProfileId)));
                }

                if (!string.IsNullOrEmpty(model.Username))
                {
                    // The value is wrapped in % wildcards, so this is a substring match: "ana"
                    // matches "mariana". Name, DisplayName and Email below work the same way.
                    q = q.Where(e => EF.Functions.Like(e.Username, "%" + model.Username + "%"));
                }
                if (!string.IsNullOrEmpty(model.Name))
                {
                    q = q.Where(e => EF.Functions.Like(e.Name, "%" + model.Name + "%"));
                }
                if (!string.IsNullOrEmpty(model.DisplayName))
                {
                    q = q.Where(e => EF.Functions.Like(e.DisplayName, "%" + model.DisplayName + "%"));
                }

                if (!string.IsNullOrEmpty(model.Email))
                {
                    q = q.Where(e => EF.Functions.Like(e.Email, "%" + model.Email + "%"));
                }
                if (model.IsGraUser.HasValue)
                {
                    // These nullable flags filter only when set. For example, Deleted left null
                    // returns deleted and non-deleted users together.
                    q = q.Where(e => e.IsGraUser == model.IsGraUser);
                }
                if (model.Blocked.HasValue)
                {
                    q = q.Where(e => e.Blocked == model.Blocked);
                }
                if (model.Active.HasValue)
                {
                    q = q.Where(e => e.Active == model.Active);
                }
                if (model.Deleted.HasValue)
                {
                    q = q.Where(e => e.Deleted == model.Deleted);
                }

                // Profiles is projected as a nested sequence of profile and organization pairs for
                // each user.
                paging.QueryAsync = OrderByHelper.OrderBy(q.AsQueryable().Select(e => new UserResultModel()
                {
                    UserId = e.PkUserId,
                    Username = e.Username,
                    Name = e.Name,
                    DisplayName = e.DisplayName,
                    Email = e.Email,
                    Language = e.Language,
                    LastLogin = e.LastLogin,
                    IsGraUser = e.IsGraUser,
                    Blocked = e.Blocked,
                    NotificationEmail = e.NotificationEmail,
                    NotificationSystem = e.NotificationSystem,
                    Active = e.Active,
                    Deleted = e.Deleted,
                    Profiles = e.UsersProfiles.Select(p => new UserResultModel.Profile()
                    {
                        ProfileId = p.FkProfileId,
                        OrganizationId = p.OrganizationId
                    })
                }), sortBy);
            });

            // Data holds the paging object itself rather than a plain list.
            return new GenericApiResponse()
            {
                Code = ErrorCodes.Ok,
                Description = string.Empty,
                Data = paging
            };
        }

        /// <summary>
        /// Matches Email case-insensitively by lower-casing both sides and returns the first match.
        /// Deleted users are not excluded, but Guest is.
        /// </summary>
        public async Task<GenericApiResponse> GetByEmailAsync(UserGetByEmailModel model)
        {

            var q = await userRepository.Select()
                .Include(e => e.UsersProfiles)
                .Where(u => !u.Username.Equals(UserSystemEnum.Guest.GetEnumDescription()))
                .FirstOrDefaultAsync(x => x.Email.ToLower().Equals(model.Email.ToLower()));

            if (q == null)
            {
                return new GenericApiResponse(ErrorCodes.UserDoesNotExist);
            }

            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = new UserResultModel()
                {
                    UserId = q.PkUserId,
                    Username = q.Username,
                    Name = q.Name,
                    DisplayName = q.DisplayName,
                    Email = q.Email,
                    Language = q.Language,
                    LastLogin = q.LastLogin,
                    IsGraUser = q.IsGraUser,
                    Blocked = q.Blocked,
                    NotificationEmail = q.NotificationEmail,
                    NotificationSystem = q.NotificationSystem,
                    Active = q.Active,
                    Deleted = q.Deleted,
                    Profiles = q.UsersProfiles.Select(p => new UserResultModel.Profile()
                    {
                        ProfileId = p.FkProfileId,
                        OrganizationId = p.OrganizationId
                    })
                }
            };
        }

        /// <summary>
        /// Same mapping as GetByEmailAsync but keyed on the primary key. GetUserIdentityAsync
        /// relies on the ErrorCodes this method returns.
        /// </summary>
        public async Task<GenericApiResponse> GetAsync(UserGetModel model)
        {
            var q = await userRepository.Select()
                .Include(e => e.UsersProfiles)
                .Where(u => !u.Username.Equals(UserSystemEnum.Guest.GetEnumDescription()))
                .FirstOrDefaultAsync(x => x.PkUserId == model.UserId);

            if (q == null)
            {
                return new GenericApiResponse(ErrorCodes.UserDoesNotExist);
            }

            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = new UserResultModel()
                {
                    UserId = q.PkUserId,
                    Username = q.Username,
                    Name = q.Name,
                    DisplayName = q.DisplayName,
                    Email = q.Email,
                    Language = q.Language,
                    LastLogin = q.LastLogin,
                    IsGraUser = q.IsGraUser,
                    Blocked = q.Blocked,
                    NotificationEmail = q.NotificationEmail,
                    NotificationSystem = q.NotificationSystem,
                    Active = q.Active,
                    Deleted = q.Deleted,
                    Profiles = q.UsersProfiles.Select(p => new UserResultModel.Profile()
                    {
                        ProfileId = p.FkProfileId,
                        OrganizationId = p.OrganizationId
                    })
                }
            };
        }

        public async Task<GenericApiResponse> CreateAsync(UserCreateModel model)
        {
            //Verificar se o utilizador ja existe
            var username = model.Email.ToLowerInvariant();
            // The lower-cased email is checked against both Username and Email of every existing
            // user, including deleted ones. Unlike the read methods, the Guest account is not
            // excluded here.
            var user = await userRepository.FirstOrDefaultAsync(x => x.Username.ToLower().Equals(username) || x.Email.ToLower().Equals(username));
            if (user != null)
            {
                // A match on a deleted account gets its own code, so the caller can tell a taken
                // address from one held by a deleted account.
                return user.Deleted ? new GenericApiResponse(ErrorCodes.UsernameAlreadyInUseButWasDeleted) : new GenericApiResponse(ErrorCodes.UserAlreadyExists);
            }
            //Validar se a entidade existe
            if (!await organizationRepository.Select().AnyAsync(o => model.Profiles.Select(p => p.OrganizationId).Contains(o.PkOrganizationId) && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved))
            {
                // Reached when no organization referenced by the profiles is approved. One
                // approved id is enough to pass: with ids [3, 9] and only 3 approved, the check
                // passes. An empty Profiles list always lands here, so a user cannot be created
                // without profiles.
                return new GenericApiResponse(ErrorCodes.EntityDoesNotExists);
            }

            // A random password is generated on every call, even when it ends up unused, and the
            // plain value is neither returned nor sent from this method.
            string pass = PasswordExtensions.GenerateRandomPassword();
            string encryptedPassDb = RSA.Encrypt(PBKDF2.Generate(pass));

            // Username takes the email exactly as given, not the lower-cased form used in the
            // duplicate check.
            var u = new User()
            {
                Username = model.Email,
                Name = model.Name,
                DisplayName = model.DisplayName,
                Email = model.Email,
                Language = model.Language,
                Active = model.Active,
                NotificationEmail = model.NotificationEmail,
                NotificationSystem = model.NotificationSystem,
                IsGraUser = model.IsGraUser,
                Password = model.IsGraUser ? null : string.IsNullOrEmpty(model.Password) ? encryptedPassDb : RSA.Encrypt(PBKDF2.Generate(RSA.Decrypt(model.Password))),
                FkCreatedBy = model.UserIdentity.Id,
            };

            // Each requested profile becomes a UsersProfile stamped with local time and the
            // creating user's id.
            foreach (var p in model.Profiles)
            {
                u.UsersProfiles.Add(new UsersProfile()
                {
                    FkProfileId = p.ProfileId,
                    OrganizationId = p.OrganizationId,
                    Created = DateTime.Now,
                    FkCreatedBy = model.UserIdentity.Id,
                });
            }

            await userRepository.AddAsync(u);

            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = u.PkUserId
            };
        }

        public async Task<GenericApiResponse> UpdateAsync(UserUpdateModel model)
        {
            // Profiles are loaded along with the user because the synchronisation further down
            // edits that collection in place.
            var user = await userRepository.Get()
                .Include(x => x.UsersProfiles)
                .Where(u => !u.Username.Equals(UserSystemEnum.Guest.GetEnumDescription()))
                .FirstOrDefaultAsync(x => x.PkUserId == model.UserId);

            if (user == null)
            {
                return new GenericApiResponse(ErrorCodes.UserDoesNotExist);
            }

            // User 1 and the built-in Guest account cannot be edited; the Guest account is already
            // filtered out above, so in practice this guards user 1.
            if (user.PkUserId == 1 || user.Username.Equals(UserSystemEnum.Guest.GetEnumDescription()))
            {
                return new GenericApiResponse(ErrorCodes.UserDisabledToUseCesApp);
            }

            /* Verificar se o novo email ja existe */
            var q = await userRepository.FirstOrDefaultAsync(x => x.PkUserId != user.PkUserId && (x.Username.ToLower().Equals(model.Email.ToLower()) || x.Email.ToLower().Equals(model.Email.ToLower())));
            // Excludes the user being edited, so keeping the same email is allowed, while an email
            // used by any other account, deleted or not, is refused.
            if (q != null)
            {
                return q.Deleted ? new GenericApiResponse(ErrorCodes.UsernameAlreadyInUseButWasDeleted) : new GenericApiResponse(ErrorCodes.UserAlreadyExists);
            }

            if (model.Profiles != null && model.Profiles.Any())
            {
                /* validar se existe alguma entidade ativa ligada aos perfis */
                if (await organizationRepository.Select().Where(o => o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved).AnyAsync(o => model.Profiles.Select(p => p.OrganizationId).Contains(o.PkOrganizationId)) == false)
                {
                    // The organization check runs only when profiles are supplied and, as in
                    // CreateAsync, passes if any one referenced organization is approved.
                    return new GenericApiResponse(ErrorCodes.EntityDoesNotExists);
                }
            }

            user.Email = model.Email;
            // Username always follows Email, which keeps the two equal, as CreateAsync does.
            user.Username = model.Email;
            user.Name = model.Name;
            user.DisplayName = model.DisplayName;
            user.Language = model.Language;
            user.NotificationEmail = model.NotificationEmail;
            user.NotificationSystem = model.NotificationSystem;
            user.Active = model.Active;

            // The flags can only unblock or undelete a user. False or null leaves Blocked and
            // Deleted as they are, so this method cannot block or delete. Unblocking also resets
            // WrongTries to 0.
            if (model.UnBlocked.HasValue)
            {
                if (model.UnBlocked.Value)
                {
                    user.Blocked = false;
                    user.WrongTries = 0;
                }
            }
            if (model.UnDeleted.HasValue)
            {
                if (model.UnDeleted.Value)
                {
                    user.Deleted = false;
                }
            }

            // This snapshot of the current profile pairs is taken before any change. toRemove is
            // evaluated lazily over it, and the ToList on the removal loop materialises the
            // matches so that removing items does not alter the collection while it is being
            // enumerated.
            var up = user.UsersProfiles.Select(up => new { up.FkProfileId, up.OrganizationId }).ToList();

            //Se foram passados perfis, ver os que ja nao estao ligados, remover e adicionar os restantes
            if (model.Profiles != null && model.Profiles.Any())
            {
                // Profiles are matched by profile id only. A profile that stays but moves to
                // another organization is kept and updated in place below rather than removed and
                // re-added.
                var toRemove = up.Where(p => !model.Profiles.Select(a => a.ProfileId).Contains(p.FkProfileId));
                foreach (var i in user.UsersProfiles.Where(up => toRemove.Select(p => p.FkProfileId).Contains(up.FkProfileId)).ToList())
                {
                    user.UsersProfiles.Remove(i);
                }

                foreach (var p in model.Profiles)
                {
                    // Worked example: the user holds (profile 2, org 10) and (4, 10), and the
                    // request is [(4, 12), (7, 10)]. Profile 2 is removed, profile 4 moves to org
                    // 12, and (7, 10) is added.
                    var i = user.UsersProfiles.FirstOrDefault(up => up.FkProfileId == p.ProfileId);
                    if (i != null)
                    {
                        i!.OrganizationId = p.OrganizationId; //Caso o perfil mude de organization atualizar 
                    }
                    else
                    {
                        user.UsersProfiles.Add(new UsersProfile()
                        {
                            FkProfileId = p.ProfileId,
                            OrganizationId = p.OrganizationId,
                            Created = DateTime.Now,
                            FkCreatedBy = model.UserIdentity.Id,
                        });
                    }
                }
            }
            else //caso perfis nao seja passado, remover os perfis ligados ao Utilizador
            {
                // A null or empty Profiles list removes every profile the user holds.
                user.UsersProfiles.Clear();
            }

            // The audit fields are set just before saving, using local time.
            user.Updated = DateTime.Now;
            user.FkUpdatedBy = model.UserIdentity.Id;

            await userRepository.UpdateAsync(user);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> DeleteAsync(UserDeleteModel model)
        {
            // Only non-deleted users are found, so deleting a user a second time returns
            // UserDoesNotExist.
            var user = await userRepository.Get()
                .Where(u => !u.Username.Equals(UserSystemEnum.Guest.GetEnumDescription()))
                .FirstOrDefaultAsync(x => x.PkUserId == model.UserId && !x.Deleted);

            if (user == null)
            {
                return new GenericApiResponse(ErrorCodes.UserDoesNotExist);
            }

            if (user.PkUserId == 1 || user.Username.Equals(UserSystemEnum.Guest.GetEnumDescription()))
            {
                return new GenericApiResponse(ErrorCodes.UserDisabledToUseCesApp);
            }

            // This is a soft delete: the row stays, and UpdateAsync's UnDeleted flag can restore
            // it.
            user.Deleted = true;

            user.Updated = DateTime.Now;
            user.FkUpdatedBy = model.UserIdentity.Id;

            await userRepository.UpdateAsync(user);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> ChangeLanguageAsync(UserChangeLanguageModel model)
        {
            // Acts on the calling user taken from UserIdentity, not on a user id in the request.
            var user = await userRepository.Get()
                .Where(u => !u.Username.Equals(UserSystemEnum.Guest.GetEnumDescription()) && u.PkUserId == model.UserIdentity.Id)
                .FirstOrDefaultAsync();

            if (user == null)
            {
                return new GenericApiResponse(ErrorCodes.UserDoesNotExist);
            }

            //Validar se linguagem existe
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.LangId))
            {
                return new GenericApiResponse(ErrorCodes.LanguageDoesNotExists);
            }

            // The language is stored as the name of the enum member, not as its number.
            user.Language = ((LanguagesEnum)model.LangId.Value).ToString();

            // The user is saved before the token is created, so the returned token is built from
            // the updated user.
            await userRepository.UpdateAsync(user);

            GenericApiResponse response = new GenericApiResponse(ErrorCodes.Ok);

            var tokenResult = await tokenService.CreateTokenAsync(user, true);
            response.Data = tokenResult;

            return response;
        }

        public async Task<GenericApiResponse> ChangePasswordAsync(UserChangePasswordModel model)
        {
            // Acts on the calling user from UserIdentity.
            var user = await userRepository.Get()
                .Where(u => !u.Username.Equals(UserSystemEnum.Guest.GetEnumDescription()) && u.PkUserId == model.UserIdentity.Id)
                .FirstOrDefaultAsync();

            if (user == null)
            {
                return new GenericApiResponse(ErrorCodes.UserDoesNotExist);
            }

            //Validar se é para alterar a password
            if (user.IsGraUser)
            {
                // GRA users are refused because CreateAsync gives them a null password.
                return new GenericApiResponse(ErrorCodes.UserDisabledToUseCesApp);
            }

            //validar password antiga
            if (PBKDF2.IsValid(RSA.Decrypt(model.OldPassword), RSA.Decrypt(user.Password)) == false)
            {
                // The old password is checked by RSA-decrypting both the submitted value and the
                // stored hash and passing them to PBKDF2.IsValid.
                return new GenericApiResponse(ErrorCodes.OldPasswordIsNotValid);
            }

            // The new password goes through the same decrypt, hash and encrypt steps as in
            // CreateAsync.
            user.Password = RSA.Encrypt(PBKDF2.Generate(RSA.Decrypt(model.NewPassword)));

            await userRepository.UpdateAsync(user);

            return GenericApiResponse.Ok;
        }

        /// <summary>
        /// Returns null when GetAsync does not report Ok, for example for a missing id or the Guest
        /// account. Deleted users still produce an identity, because GetAsync does not filter them
        /// out.
        /// </summary>
        public async Task<UserIdentity> GetUserIdentityAsync(UserGetModel model)
        {
            GenericApiResponse ar = await GetAsync(model);
            if (ar.Code != ErrorCodes.Ok)
            {
                return null;
            }

            var m = ar.Data as UserResultModel;

            return new UserIdentity()
            {
                Id = m.UserId,
                Username = m.Username,
                Email = m.Email
            };
        }

        /// <summary>
        /// Returns the ids of users who hold, in the given organization, a profile that grants
        /// ManageUsers. The filter works on users, so each user appears once even when several of
        /// their profiles match. No filter on Deleted, Blocked, Active or Guest is applied.
        /// </summary>
        public async Task<IEnumerable<int>> GetEntityAdminUsersAsync(int EntityId)
        {
            var q = userRepository.Select()
                .Include(x => x.UsersProfiles)
                    .ThenInclude(x => x.FkProfile)
                        .ThenInclude(x => x.ProfilesPermissions)
                .Where(u => u.UsersProfiles.Any(up => up.FkProfile != null && (up.OrganizationId == EntityId && up.FkProfile.ProfilesPermissions.Any(pp => pp.FkPermissionId == (int)PermissionsEnum.ManageUsers))))
                .Select(u => u.PkUserId);

            return q.ToList();
        }

        public async Task<GenericApiResponse> GenerateNewPasswordAsync(UserGenerateNewPasswordModel model)
        {
            // Targets the user named in the request, not the caller. Unlike ChangePasswordAsync,
            // GRA users are not refused here.
            var user = await userRepository.Get()
                .Include(x => x.UsersProfiles)
                .Where(u => !u.Username.Equals(UserSystemEnum.Guest.GetEnumDescription()) && u.PkUserId == model.UserId)
                .FirstOrDefaultAsync();

            if (user == null)
            {
                return new GenericApiResponse(ErrorCodes.UserDoesNotExist);
            }

            if (user.PkUserId == 1 || user.Username.Equals(UserSystemEnum.Guest.GetEnumDescription()))
            {
                return new GenericApiResponse(ErrorCodes.UserDisabledToUseCesApp);
            }

            // The new password is saved before the mail is sent. If sending fails the error is
            // logged, the previous password is restored and the error is passed on to the caller.
            var oldPassword = user.Password;
            string pass = PasswordExtensions.GenerateRandomPassword();
            // The plain password exists only in memory so that it can be mailed. Only the
            // encrypted hash is stored.
            user.Password = RSA.Encrypt(PBKDF2.Generate(pass));

            await userRepository.UpdateAsync(user);

            try
            {
                // The plain password is passed to the mail sender.
                mailSender.SendNewPassword(user.Email, user.Name, "Nova palavra-passe", pass);
            }
            catch (Exception ex)
            {
                Log.OnError(ex);
                user.Password = oldPassword;
                await userRepository.UpdateAsync(user);
                // A bare throw rethrows the original exception with its stack trace after the old
                // password has been written back.
                throw;
            }

            return GenericApiResponse.Ok;
        }
    }
}
