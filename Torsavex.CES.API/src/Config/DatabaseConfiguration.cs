using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Data.Entities.Auth;
using Torsavex.CES.API.Core.Data.Entities.Channels;
using Torsavex.CES.API.Core.Data.Entities.CheckLists;
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Data.Entities.Divisions;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Objects;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Parameters;
using Torsavex.CES.API.Core.Data.Entities.Permissions;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Profiles;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Entities.RefusalTypes;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Functions;
using Torsavex.CES.API.Core.Data.Interfaces.Auth;
using Torsavex.CES.API.Core.Data.Interfaces.Channels;
using Torsavex.CES.API.Core.Data.Interfaces.CheckLists;
using Torsavex.CES.API.Core.Data.Interfaces.Contacts;
using Torsavex.CES.API.Core.Data.Interfaces.Divisions;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;
using Torsavex.CES.API.Core.Data.Interfaces.Objects;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.Parameters;
using Torsavex.CES.API.Core.Data.Interfaces.Permissions;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Data.Interfaces.Profiles;
using Torsavex.CES.API.Core.Data.Interfaces.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Interfaces.RefusalTypes;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Users;
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Security;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Services.Interfaces.Locations;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.Parameters;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using Torsavex.CES.API.Core.Services.Interfaces.TreeView;
using Dapper;
using Microsoft.EntityFrameworkCore;
using MySql.Data.MySqlClient;

namespace Torsavex.CES.API.Config;

public static class DatabaseConfiguration
{
    /// <summary>
    /// Method created for checking database state
    /// </summary>
    /// <exception cref="Exception"></exception>
    public static void CheckDatabase(string connectionString)
    {
        // Script execution and schema checks can run long on an empty database, so the command
        // timeout is raised to 300 seconds.
        var conn = new MySqlConnectionStringBuilder(connectionString)
        {
            DefaultCommandTimeout = 300 //5 minutes
        };

        using var connection = new MySqlConnection(conn.ToString());

        // conn.Database is the schema named in the connection string; a missing schema is fatal
        // because nothing here creates it.
        var dataBase = connection.ExecuteScalar<int>("SELECT COUNT(*) FROM information_schema.SCHEMATA WHERE schema_name = @schemaName;", new { schemaName = conn.Database });

        if (dataBase == 0)
        {
            throw new Exception("No Database " + conn.Database + " available");
        }

        // The organizations table is the marker for an initialised schema; if it exists, no
        // creation script runs even if other objects are absent.
        var organizationTable = connection.ExecuteScalar<int>("SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = @schemaName AND table_name = 'organizations';", new { schemaName = conn.Database });

        if (organizationTable == 0)
        {
            RecreateDatabaseObjects(connection);
        }
    }

    /// <summary>
    /// Force base Database objects recreation
    /// </summary>
    /// <param name="conn">Mysql Database connection</param>
    private static void RecreateDatabaseObjects(MySqlConnection conn)
    {
        // The connection is opened here because the Dapper checks above open and close it
        // themselves, and a transaction needs an open connection.
        conn.Open();
        using var transaction = conn.BeginTransaction();

        try
        {
            // The txtOut assignments only receive the row counts; nothing reads them afterwards.
            var sql = string.Empty;
            var fileName = string.Empty;
            object txtOut;

            // Scripts run in numbered order: tables first, then sequences, foreign keys,
            // functions, procedures, then data that needs them.
            fileName = "02_Create_Tables.sql";

            // The path is relative to the process working directory, so the MySql_Scripts folder
            // must sit where the API is started from.
            sql = File.ReadAllText(Path.Combine("MySql_Scripts", fileName));

            txtOut = ExecuteMySqlScript(sql, conn, fileName);

            fileName = "03_Create_Sequences.sql";

            sql = File.ReadAllText(Path.Combine("MySql_Scripts", fileName));

            txtOut = ExecuteMySqlScript(sql, conn, fileName);

            fileName = "04_Create_FK.sql";

            sql = File.ReadAllText(Path.Combine("MySql_Scripts", fileName));

            txtOut = ExecuteMySqlScript(sql, conn, fileName);

            fileName = "05_Create_Functions.sql";

            sql = File.ReadAllText(Path.Combine("MySql_Scripts", fileName));

            txtOut = ExecuteMySqlScript(sql, conn, fileName);

            fileName = "06_Create_Procedures.sql";

            sql = File.ReadAllText(Path.Combine("MySql_Scripts", fileName));

            txtOut = ExecuteMySqlScript(sql, conn, fileName);

            fileName = "07_Create_AdminUser.sql";

            sql = File.ReadAllText(Path.Combine("MySql_Scripts", fileName));

            txtOut = ExecuteMySqlScript(sql, conn, fileName);

            fileName = "08_Create_Data_ServiceCategories.sql";

            sql = File.ReadAllText(Path.Combine("MySql_Scripts", fileName));

            txtOut = ExecuteMySqlScript(sql, conn, fileName);

            fileName = "09_Create_Data_CAE.sql";

            sql = File.ReadAllText(Path.Combine("MySql_Scripts", fileName));

            txtOut = ExecuteMySqlScript(sql, conn, fileName);

            fileName = "10_Create_Data_DivisionTypes.sql";

            sql = File.ReadAllText(Path.Combine("MySql_Scripts", fileName));

            txtOut = ExecuteMySqlScript(sql, conn, fileName);

            fileName = "11_Create_Data_Divisions.sql";

            sql = File.ReadAllText(Path.Combine("MySql_Scripts", fileName));

            txtOut = ExecuteMySqlScript(sql, conn, fileName);

            fileName = "12_Create_Data_ServiceTypes.sql";

            sql = File.ReadAllText(Path.Combine("MySql_Scripts", fileName));

            txtOut = ExecuteMySqlScript(sql, conn, fileName);

            // Reached only if every script succeeded; any exception skips the commit.
            transaction.Commit();
            Log.OnInfo("Transaction committed successfully.");

        }
        catch (Exception e)
        {
            // The failure is logged and rethrown, so startup stops instead of running
            // InitializeDatabase against a partial schema.
            transaction.Rollback();
            Log.OnError("Error populating database!");
            Log.OnError($"Error: {e.Message}");
            throw;
        }
    }


    /// <summary>
    /// Executes a script through the given command
    /// </summary>
    private static int ExecuteScript(string script, MySqlCommand cmd, string scriptName)
    {
        // Runs the whole script as one command, so it cannot contain statements that need a custom
        // delimiter.
        cmd.CommandText = script;
        Console.WriteLine(@"Executing script {0}", scriptName);

        var rowsAffected = cmd.ExecuteNonQuery();
        Console.WriteLine(@"Script executed with {0}", rowsAffected);

        return rowsAffected;
    }

    /// <summary>
    /// MySqlScript splits the text on the delimiter, so scripts must end each statement with $$,
    /// which allows procedure and function bodies containing semicolons.
    /// </summary>
    private static int ExecuteMySqlScript(string script, MySqlConnection conn, string scriptName)
    {
        Console.WriteLine(@"Executing script {0}", scriptName);
        var mysqlScript = new MySqlScript(conn, script)
        {
            Delimiter = "$$",
        };
        // The returned count is whatever MySqlScript reports for the whole script and is only
        // logged.
        var rowsAffected = mysqlScript.Execute();
        Console.WriteLine(@"Script executed with {0}", rowsAffected);

        return rowsAffected;
    }


    /// <summary>
    /// This method creates default database lines and sequences
    /// </summary>
    public static async Task InitializeDatabase(IServiceProvider services, IConfiguration configuration)
    {
        // Repositories are scoped services, so a scope is created and disposed to resolve them
        // outside a request.
        using var scope = services.GetRequiredService<IServiceScopeFactory>().CreateScope();

        var serviceProvider = scope.ServiceProvider;

        // so that BO services can be contacted
        var organizationService = serviceProvider.GetService<IOrganizationService>();
        var locationService = serviceProvider.GetService<ILocationService>();
        var serviceService = serviceProvider.GetService<IServiceService>();
        var parameterService = serviceProvider.GetService<IParameterService>();
        var pointOfCareService = serviceProvider.GetService<IPointOfCareService>();
        var treeViewService = serviceProvider.GetService<ITreeViewService>();

        // so that DAL services can be contacted
        var authClientRepository = serviceProvider.GetService<IAuthClientRepository>();
        var channelTypeRepository = serviceProvider.GetService<IChannelTypeRepository>();

        var checkListRepository = serviceProvider.GetService<ICheckListRepository>();
        var contactScopeRepository = serviceProvider.GetService<IContactScopeRepository>();
        var contactTypeRepository = serviceProvider.GetService<IContactTypeRepository>();
        var documentTypeRepository = serviceProvider.GetService<IDocumentTypeRepository>();
        var divisionRepository = serviceProvider.GetService<IDivisionRepository>();
        var divisionTypeRepository = serviceProvider.GetService<IDivisionTypeRepository>();
        var locationRepository = serviceProvider.GetService<ILocationRepository>();
        var locationTypeRepository = serviceProvider.GetService<ILocationTypeRepository>();
        var objectTypeRepository = serviceProvider.GetService<IObjectTypeRepository>();
        var organizationRelatedTypeRepository = serviceProvider.GetService<IOrganizationRelatedTypeRepository>();
        var organizationRepository = serviceProvider.GetService<IOrganizationRepository>();
        var organizationTypeRepository = serviceProvider.GetService<IOrganizationTypeRepository>();
        var parameterRepository = serviceProvider.GetService<IParameterRepository>();
        var permissionRepository = serviceProvider.GetService<IPermissionRepository>();
        var profileRepository = serviceProvider.GetService<IProfileRepository>();
        var recordStateTypeRepository = serviceProvider.GetService<IRecordStateTypeRepository>();
        var serviceRelatedTypeRepository = serviceProvider.GetService<IServiceRelatedTypeRepository>();
        var userRepository = serviceProvider.GetService<IUserRepository>();
        var serviceRepository = serviceProvider.GetService<IServiceRepository>();
        var pointOfCareRepository = serviceProvider.GetService<IPointOfCareRepository>();
        var serviceOnPointOfCareRepository = serviceProvider.GetService<IServicesPointsOfCareRepository>();
        var refusalTypeRepository = serviceProvider.GetService<IRefusalTypeRepository>();
        var fnSequenceRepository = serviceProvider.GetService<IFnSequenceRepository>();
        var organizationsOrganizationRepository = serviceProvider.GetService<IOrganizationsOrganizationRepository>();
        var pointsOfCareOrganizationRepository = serviceProvider.GetService<IPointsOfCareOrganizationRepository>();
        var locationsOrganizationRepository = serviceProvider.GetService<ILocationsOrganizationRepository>();

        // Cached parameters are dropped first so values seeded or changed below are read again
        // from the database.
        await parameterService.ClearParametersInRedisAsync();

        // Lookup tables are seeded only when they have no active, non-deleted row; a table with
        // only deleted or inactive rows is seeded again.
        if (!await objectTypeRepository.AnyAsync(u => !u.Deleted && u.Active))
        {
            // The counter is reset because each row is inserted with its enum value as the
            // explicit primary key.
            objectTypeRepository.ExecuteSql("ALTER TABLE object_types AUTO_INCREMENT = 1;");

            var objectTypes = Enum.GetValues(typeof(ObjectTypeEnum));

            foreach (ObjectTypeEnum type in objectTypes)
            {
                // Each enum member must carry a TextAttribute; GetAttribute returning null would
                // throw here.
                await objectTypeRepository.AddAsync(new ObjectType
                {
                    PkObjectTypeId = (int)type,
                    Name = type.ToString(),
                    ObjectTypeTexts = new[] {
                            new ObjectTypeText
                            {
                                Language = LanguagesEnum.pt.ToString(),
                                Name = type.GetAttribute<TextAttribute>().pt
                            },
                            new ObjectTypeText
                            {
                                Language = LanguagesEnum.en.ToString(),
                                Name = type.GetAttribute<TextAttribute>().en
                            }
                        },
                    FkCreatedBy = (int)UserSystemEnum.GRAMember
                });
            }
        }
        // Icon loading is best effort: any failure is logged and seeding continues.
        try
        {

            // The Resources subfolder beside the application.
            var iconPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

            // A missing folder is only logged; GetFiles then throws and the catch below ends icon
            // loading.
            if (!Directory.Exists(iconPath))
            {
                Log.OnWarning($"Icon Path {iconPath} doesn't exist");
            }

            var fileEntries = Directory.GetFiles(iconPath);

            foreach (var filePath in fileEntries)
            {
                var fileInfo = new FileInfo(filePath);
                // File names are expected as "<objectTypeId>_<name>", e.g. "3_service.png" gives
                // id 3 and attachment name "service.png".
                var fileName = fileInfo.Name.Split('_', StringSplitOptions.RemoveEmptyEntries);

                // Files whose first part is not a number are skipped.
                if (!int.TryParse(fileName[0], out var objectTypeId))
                {
                    continue;
                }

                // A numeric prefix with no matching object type gives null here and the next line
                // throws, ending the whole loop.
                var objectType = await objectTypeRepository.Get().Include(x => x.FkIconAttachment)
                    .FirstOrDefaultAsync(x => x.PkObjectTypeId == objectTypeId, new CancellationToken());

                // Existing icons are kept, so replacing a file in Resources does not update an
                // attachment already stored.
                if (objectType.FkIconAttachmentId != null)
                {
                    continue;
                }

                // Any file found is stored as PNG regardless of its extension, and sizes above
                // int.MaxValue would overflow the cast.
                objectType.FkIconAttachment = new Attachment
                {
                    Name = fileName[1],
                    Size = (int)fileInfo.Length,
                    Mime = "image/png",
                    Data = File.ReadAllBytes(fileInfo.FullName),
                    FkCreatedBy = (int)UserSystemEnum.GRAMember
                };

                await objectTypeRepository.UpdateAsync(objectType);
            }
        }
        catch (Exception e)
        {
            Log.OnError(e);
        }


        // Permissions are checked one by one, so new enum members are added on later starts
        // without touching existing rows.
        foreach (PermissionsEnum permissionEnum in Enum.GetValues(typeof(PermissionsEnum)))
        {
            // Zero and negative members are skipped because they are not real permissions.
            if (permissionEnum <= 0)
            {
                continue;
            }

            if (await permissionRepository.Select().AnyAsync(p => p.PkPermissionId == (int) permissionEnum))
            {
                continue;
            }

            await permissionRepository.AddAsync(new Permission
            {
                PkPermissionId = (int)permissionEnum,
                Name = permissionEnum.ToString(),
                PermissionsTexts = new[]
                {
                    new PermissionText
                    {
                        Language = LanguagesEnum.pt.ToString(),
                        Name = permissionEnum.GetAttribute<TextAttribute>().pt
                    },
                    new PermissionText
                    {
                        Language = LanguagesEnum.en.ToString(),
                        Name = permissionEnum.GetAttribute<TextAttribute>().en
                    }
                },
                FkCreatedBy = (int) UserSystemEnum.GRAMember
            });
        }

        // The Administrator profile gets every positive permission only when it is first created;
        // permissions added later are not linked to it here.
        if (!await profileRepository.AnyAsync(p => p.PkProfileId == (int)ProfileSystemEnum.Administrator))
        {
            var lPermissions = new List<ProfilesPermission>();

            foreach (PermissionsEnum permissionEnum in Enum.GetValues(typeof(PermissionsEnum)))
            {
                if (permissionEnum <= 0)
                {
                    continue;
                }

                lPermissions.Add(new ProfilesPermission
                {
                    FkPermissionId = (int)permissionEnum,
                    Created = DateTime.Now,
                    FkCreatedBy = (int) UserSystemEnum.GRAMember
                });
            }

            await profileRepository.AddAsync(new Profile
            {
                PkProfileId = (int)ProfileSystemEnum.Administrator,
                Name = ProfileSystemEnum.Administrator.GetEnumDescription(),
                ProfilesPermissions = lPermissions,
                FkCreatedBy = (int)UserSystemEnum.GRAMember
            });
        }

        // Create Admin when it is enabled - User table must have "password" empty
        var userToUpdate = await userRepository.FirstOrDefaultAsync(u => u.PkUserId.Equals(1));

        if (userToUpdate != null && string.IsNullOrEmpty(userToUpdate.Password))
        {
            userToUpdate.Username = configuration.GetValue<string>("SystemUsers:Admin:Email");
            userToUpdate.Email = configuration.GetValue<string>("SystemUsers:Admin:Email");

            // The password is hashed with PBKDF2 at 1000 iterations and the hash is then
            // RSA-encrypted before storage.
            userToUpdate.Password = RSA.Encrypt(PBKDF2.Generate(
                configuration.GetValue<string>("SystemUsers:Admin:Password"), 1000));

            await userRepository.UpdateAsync(userToUpdate);
        }

        // The Guest user is identified by the Description of Guest, which is "Guest".
        if (!await userRepository.AnyAsync(u => u.Username.Equals(UserSystemEnum.Guest.GetEnumDescription())))
        {
            await userRepository.AddAsync(new User
            {
                Name = UserSystemEnum.Guest.GetEnumDescription(),
                DisplayName = UserSystemEnum.Guest.GetEnumDescription(),
                Username = UserSystemEnum.Guest.GetEnumDescription(),
                Password = RSA.Encrypt(PBKDF2.Generate(
                    configuration.GetValue<string>("SystemUsers:Guest:Password"), 1000)),
                Email = ".",
                Language  = LanguagesEnum.pt.ToString(),
                FkCreatedBy = (int)UserSystemEnum.GRAMember
            });
        }


        // parameter 1
        if (!await parameterRepository.AnyAsync(p => p.Name.Equals(ParameterEnum.ExcludeOrganizationCode.ToString())))
        {
            // The last argument is stored as Parameter.Unity; values 1 and 3 are passed as they
            // stand.
            await parameterRepository.AddAsync(CreateParameter(ParameterEnum.ExcludeOrganizationCode, "99999", 1));
        }
        // parameter 2
        if (!await parameterRepository.AnyAsync(p => p.Name.Equals(ParameterEnum.OutdatedCatalog.ToString())))
        {
            await parameterRepository.AddAsync(CreateParameter(ParameterEnum.OutdatedCatalog, "-1", 1));
        }
        // parameter 3
        if (!await parameterRepository.AnyAsync(p => p.Name.Equals(ParameterEnum.MailPort.ToString())))
        {
            await parameterRepository.AddAsync(CreateParameter(ParameterEnum.MailPort, "80", 1));
        }
        // parameter 4
        if (!await parameterRepository.AnyAsync(p => p.Name.Equals(ParameterEnum.ElasticSearchJobLastRun.ToString())))
        {
            // The timestamp is the local time at first start, formatted yyyy/MM/dd HH:mm:ss; later
            // starts keep the stored value.
            await parameterRepository.AddAsync(CreateParameter(ParameterEnum.ElasticSearchJobLastRun, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), 3));
        }
        // parameters 5 to 8, which the parameter service reads
        if (!await parameterRepository.AnyAsync(p => p.Name.Equals(ParameterEnum.TokenTimeout.ToString())))
        {
            await parameterRepository.AddAsync(CreateParameter(ParameterEnum.TokenTimeout, "60", 1));
        }
        if (!await parameterRepository.AnyAsync(p => p.Name.Equals(ParameterEnum.HierarchicalMaxLevel.ToString())))
        {
            await parameterRepository.AddAsync(CreateParameter(ParameterEnum.HierarchicalMaxLevel, "10", 1));
        }
        if (!await parameterRepository.AnyAsync(p => p.Name.Equals(ParameterEnum.DuplicateThreshold.ToString())))
        {
            await parameterRepository.AddAsync(CreateParameter(ParameterEnum.DuplicateThreshold, "80", 1));
        }
        if (!await parameterRepository.AnyAsync(p => p.Name.Equals(ParameterEnum.ProjectStartDate.ToString())))
        {
            await parameterRepository.AddAsync(CreateParameter(ParameterEnum.ProjectStartDate, DateTime.Now.ToString("yyyy/MM/dd 00:00:00"), 3));
        }

        // Add default client

        var clientId = new Guid("00000000-0000-0000-0000-000000000001");
        // The client id is fixed for the front end; the secret is drawn anew for each
        // installation and is read from the Auth_Clients row.
        var clientSecret = Guid.NewGuid();

        if (!await authClientRepository.AnyAsync(c => c.PkClientId.Equals(clientId)))
        {
            await authClientRepository.AddAsync(new AuthClient
            {
                PkClientId = clientId,
                ClientSecret = clientSecret,
                Name = "Torsavex CES FrontEnd",
                RedirectUrl = "https://frontend.example/authcallback",
                Active = true
            });
        }

        if (!await channelTypeRepository.AnyAsync(u => !u.Deleted && u.Active))
        {
            channelTypeRepository.ExecuteSql("ALTER TABLE channel_types AUTO_INCREMENT = 1;");

            var channelTypes = Enum.GetValues(typeof(ChannelTypeEnum));

            foreach (ChannelTypeEnum type in channelTypes)
            {
                await channelTypeRepository.AddAsync(new ChannelType
                {
                    PkChannelTypeId = (int)type,
                    Name = type.ToString(),
                    ChannelTypeTexts = new[] {
                            new ChannelTypeText
                            {
                                Language = LanguagesEnum.pt.ToString(),
                                Name = type.GetAttribute<TextAttribute>().pt
                            },
                            new ChannelTypeText
                            {
                                Language = LanguagesEnum.en.ToString(),
                                Name = type.GetAttribute<TextAttribute>().en
                            }
                        },
                    FkCreatedBy = (int)UserSystemEnum.GRAMember
                });
            }
        }

        // Must exist at least one check list
        if (!await checkListRepository.AnyAsync())
        {
            await checkListRepository.AddAsync(new CheckList
            {
                FkObjectTypeId = (int)ObjectTypeEnum.Service,
                Order = 1,
                Active = true,
                FkCreatedBy = (int)UserSystemEnum.GRAMember,
                Name = "Serviço",
                CheckListTexts = new[]
                {
                    new CheckListText
                    {
                        Language = LanguagesEnum.pt.ToString(),
                        Question = "Qual é o Serviço?",
                        DefaultAnswer = string.Empty
                    },
                    new CheckListText
                    {
                        Language = LanguagesEnum.en.ToString(),
                        Question = "What is the Service?",
                        DefaultAnswer = string.Empty
                    }
                },
            });
        }

        if (!await contactScopeRepository.AnyAsync(u => !u.Deleted && u.Active))
        {
            contactScopeRepository.ExecuteSql("ALTER TABLE contact_scopes AUTO_INCREMENT = 1;");

            var contactScopes = Enum.GetValues(typeof(ContactScopeEnum));

            foreach (ContactScopeEnum type in contactScopes)
            {
                await contactScopeRepository.AddAsync(new ContactScope
                {
                    PkContactScopeId = (int)type,
                    Name = type.ToString(),
                    ContactScopeTexts = new[] {
                            new ContactScopeText
                            {
                                Language = LanguagesEnum.pt.ToString(),
                                Name = type.GetAttribute<TextAttribute>().pt
                            },
                            new ContactScopeText
                            {
                                Language = LanguagesEnum.en.ToString(),
                                Name = type.GetAttribute<TextAttribute>().en
                            }
                        },
                    FkCreatedBy = (int)UserSystemEnum.GRAMember
                });
            }
        }

        if (!await contactTypeRepository.AnyAsync(u => !u.Deleted && u.Active))
        {
            contactTypeRepository.ExecuteSql("ALTER TABLE contact_types AUTO_INCREMENT = 1;");

            var contactTypes = Enum.GetValues(typeof(ContactTypeEnum));

            foreach (ContactTypeEnum type in contactTypes)
            {
                await contactTypeRepository.AddAsync(new ContactType
                {
                    PkContactTypeId = (int)type,
                    Name = type.ToString(),
                    ContactTypeTexts = new[] {
                            new ContactTypeText
                            {
                                Language = LanguagesEnum.pt.ToString(),
                                Name = type.GetAttribute<TextAttribute>().pt
                            },
                            new ContactTypeText
                            {
                                Language = LanguagesEnum.en.ToString(),
                                Name = type.GetAttribute<TextAttribute>().en
                            }
                        },
                    FkCreatedBy = (int)UserSystemEnum.GRAMember
                });
            }
        }

        // Like without wildcards matches the whole name, with the column collation deciding case
        // sensitivity.
        if (!await documentTypeRepository.AnyAsync(u => EF.Functions.Like(u.Name, "Requerimento")))
        {
            await documentTypeRepository.AddAsync(new DocumentType
            {
                Name = "Requerimento",
                FkCreatedBy = (int)UserSystemEnum.GRAMember,
                DocumentTypeTexts = new[]
                {
                    new DocumentTypeText
                    {
                        Language = LanguagesEnum.pt.ToString(),
                        Name = "Requerimento"
                    },
                    new DocumentTypeText
                    {
                        Language = LanguagesEnum.en.ToString(),
                        Name = "Requirement"
                    }
                }
            });
        }

        if (!await divisionTypeRepository.AnyAsync(u => !u.Deleted && u.Active))
        {
            divisionTypeRepository.ExecuteSql("ALTER TABLE division_types AUTO_INCREMENT = 1;");

            var divisionTypes = Enum.GetValues(typeof(DivisionTypeEnum));

            foreach (DivisionTypeEnum type in divisionTypes)
            {
                await divisionTypeRepository.AddAsync(new DivisionType
                {
                    PkDivisionTypeId = (int)type,
                    Name = type.ToString(),
                    DivisionTypeTexts = new[] {
                            new DivisionTypeText
                            {
                                Language = LanguagesEnum.pt.ToString(),
                                Name = type.GetAttribute<TextAttribute>().pt
                            },
                            new DivisionTypeText
                            {
                                Language = LanguagesEnum.en.ToString(),
                                Name = type.GetAttribute<TextAttribute>().en
                            }
                        },
                    FkCreatedBy = (int)UserSystemEnum.GRAMember
                });
            }
        }

        if (!await locationTypeRepository.AnyAsync(u => !u.Deleted && u.Active))
        {
            locationTypeRepository.ExecuteSql("ALTER TABLE location_types AUTO_INCREMENT = 1;");

            var locationTypes = Enum.GetValues(typeof(LocationTypeEnum));

            foreach (LocationTypeEnum type in locationTypes)
            {
                await locationTypeRepository.AddAsync(new LocationType
                {
                    PkLocationTypeId = (int)type,
                    Name = type.ToString(),
                    LocationTypeTexts = new[] {
                            new LocationTypeText
                            {
                                Language = LanguagesEnum.pt.ToString(),
                                Name = type.GetAttribute<TextAttribute>().pt
                            },
                            new LocationTypeText
                            {
                                Language = LanguagesEnum.en.ToString(),
                                Name = type.GetAttribute<TextAttribute>().en
                            }
                        },
                    FkCreatedBy = (int)UserSystemEnum.GRAMember
                });
            }
        }

        if (!await organizationRelatedTypeRepository.AnyAsync(u => !u.Deleted && u.Active))
        {
            organizationRelatedTypeRepository.ExecuteSql("ALTER TABLE organization_related_types AUTO_INCREMENT = 1;");

            var organizationRelatedTypes = Enum.GetValues(typeof(OrganizationRelatedTypeEnum));

            foreach (OrganizationRelatedTypeEnum type in organizationRelatedTypes)
            {
                await organizationRelatedTypeRepository.AddAsync(new OrganizationRelatedType
                {
                    PkOrganizationRelatedTypeId = (int)type,
                    Name = type.ToString(),
                    OrganizationRelatedTypeTexts = new[] {
                            new OrganizationRelatedTypeText
                            {
                                Language = LanguagesEnum.pt.ToString(),
                                Name = type.GetAttribute<TextAttribute>().pt
                            },
                            new OrganizationRelatedTypeText
                            {
                                Language = LanguagesEnum.en.ToString(),
                                Name = type.GetAttribute<TextAttribute>().en
                            }
                        },
                    FkCreatedBy = (int)UserSystemEnum.GRAMember
                });
            }
        }

        if (!await organizationTypeRepository.AnyAsync(u => !u.Deleted && u.Active))
        {
            organizationTypeRepository.ExecuteSql("ALTER TABLE organization_types AUTO_INCREMENT = 1;");

            var organizationTypes = Enum.GetValues(typeof(OrganizationTypeEnum));

            foreach (OrganizationTypeEnum type in organizationTypes)
            {
                await organizationTypeRepository.AddAsync(new OrganizationType
                {
                    PkOrganizationTypeId = (int)type,
                    Name = type.ToString(),
                    OrganizationLevel = type.GetAttribute<TextAttribute>().groupId,
                    FkOrganizationTypeId = type.GetAttribute<TextAttribute>().parentId == -1 ? null: type.GetAttribute<TextAttribute>().parentId,
                    OrganizationTypeTexts = new[] {
                            new OrganizationTypeText
                            {
                                Language = LanguagesEnum.pt.ToString(),
                                Name = type.GetAttribute<TextAttribute>().pt
                            },
                            new OrganizationTypeText
                            {
                                Language = LanguagesEnum.en.ToString(),
                                Name = type.GetAttribute<TextAttribute>().en
                            }
                        },
                    FkCreatedBy = (int)UserSystemEnum.GRAMember
                });
            }
        }

        if (!await recordStateTypeRepository.AnyAsync(u => !u.Deleted && u.Active))
        {
            recordStateTypeRepository.ExecuteSql("ALTER TABLE record_state_types AUTO_INCREMENT = 1;");

            var recordStateTypes = Enum.GetValues(typeof(RecordStateTypeEnum));

            foreach (RecordStateTypeEnum type in recordStateTypes)
            {
                await recordStateTypeRepository.AddAsync(new RecordStateType
                {
                    PkRecordStateTypeId = (int)type,
                    Name = type.ToString(),
                    RecordStateTypeTexts = new[] {
                            new RecordStateTypeText
                            {
                                Language = LanguagesEnum.pt.ToString(),
                                Name = type.GetAttribute<TextAttribute>().pt
                            },
                            new RecordStateTypeText
                            {
                                Language = LanguagesEnum.en.ToString(),
                                Name = type.GetAttribute<TextAttribute>().en
                            }
                        },
                    FkCreatedBy = (int)UserSystemEnum.GRAMember
                });
            }
        }

        if (!await serviceRelatedTypeRepository.AnyAsync(u => !u.Deleted && u.Active))
        {
            serviceRelatedTypeRepository.ExecuteSql("ALTER TABLE service_related_types AUTO_INCREMENT = 1;");

            var serviceRelatedTypes = Enum.GetValues(typeof(ServiceRelatedTypeEnum));

            foreach (ServiceRelatedTypeEnum type in serviceRelatedTypes)
            {
                await serviceRelatedTypeRepository.AddAsync(new ServiceRelatedType
                {
                    PkServiceRelatedTypeId = (int)type,
                    Name = type.ToString(),
                    ServiceRelatedTypeTexts = new[] {
                            new ServiceRelatedTypeText
                            {
                                Language = LanguagesEnum.pt.ToString(),
                                Name = type.GetAttribute<TextAttribute>().pt
                            },
                            new ServiceRelatedTypeText
                            {
                                Language = LanguagesEnum.en.ToString(),
                                Name = type.GetAttribute<TextAttribute>().en
                            }
                        },
                    FkCreatedBy = (int)UserSystemEnum.GRAMember
                });
            }
        }

        // Only an empty table gets the generic refusal type; deleted rows still count as present.
        if (!await refusalTypeRepository.AnyAsync())
        {
            await refusalTypeRepository.AddAsync(new RefusalType
            {
                Name = "Generico",
                RefusalTypeTexts = new[]
                {
                    new RefusalTypeText
                    {
                        Language = LanguagesEnum.pt.ToString(),
                        Name = "Generico"
                    },
                    new RefusalTypeText
                    {
                        Language = LanguagesEnum.en.ToString(),
                        Name = "Generic"
                    }
                },
                FkCreatedBy = (int)UserSystemEnum.GRAMember
            });
        }

        // The default location is found by its Portuguese name and Approved state, so renaming it
        // creates a second one on the next start.
        var location = await locationRepository.FirstOrDefaultAsync(l => l.Name == "Presidência do Governo Regional" && l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved);

        if (location == null)
        {
            // Blocking on .Result here is unlike the awaited calls elsewhere, but the values are
            // the same.
            var locationId = fnSequenceRepository.GetNextValueAsync("location_sequence").Result;
            var locationCode = locationService.GenerateNewCode().Result;

            location = new Location
            {
                PkLocationId = locationId,
                PkLocationVersion = 1,
                Name = "Presidência do Governo Regional",
                Code = locationCode,
                FkLocationTypeId = 2,
                FkIslandId = 8,
                FkCountyId = 25,
                FkParishId = 36,
                Locality = "Localidade Exemplo",
                Address = "Rua Exemplo, 1",
                ZipCode = "0000-000",
                FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                ApprovedVersion = 1,
                StartDate = DateTime.Now.Date,
                FkCreatedBy = (int)UserSystemEnum.GRAMember,
                ApprovedDate = DateTime.Now.Date,
                LocationActive = true,
                LocationTexts = new[]
                {
                    new LocationText { Language = LanguagesEnum.pt.ToString(), Name = "Presidência do Governo Regional", Abreviation = string.Empty },
                    new LocationText { Language = LanguagesEnum.en.ToString(), Name = "Presidency of the Regional Government", Abreviation = string.Empty }
                }
            };

            await locationRepository.AddAsync(location);
        }

        // Lookup matches name, state, group and type together; changing any of them on the stored
        // row makes startup create a new organization.
        var organization = await organizationRepository.Select().FirstOrDefaultAsync(o => o.Name == "Açores" && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved && o.GroupName == (int)OrganizationGroupTypeEnum.Autonomous && o.FkOrganizationTypeId == (int)OrganizationTypeEnum.Torrodor);

        if (organization == null)
        {
            // The organization, the admin's profile link and the location link are committed
            // together.
            var transaction = await organizationRepository.CreateTransactionAsync();

            var code = await organizationService.GenerateNewCode();
            var organizationId = await fnSequenceRepository.GetNextValueAsync("organization_sequence");

            organization = CreateOrganization("Açores", code, organizationId, OrganizationGroupTypeEnum.Autonomous, OrganizationTypeEnum.Torrodor);
            await organizationRepository.AddAsync(organization);

            // Gives user 1 the Administrator profile for the new organization; if user 1 does not
            // exist this throws.
            userToUpdate.UsersProfiles.Add(new UsersProfile
            {
                FkProfileId = (int)ProfileSystemEnum.Administrator,
                OrganizationId = organization.PkOrganizationId,
                Created = DateTime.Now,
                FkCreatedBy = (int)UserSystemEnum.GRAMember,
            });

            // Links the default location to the new organization; location must be tracked or
            // newly added above.
            CreateOrganizationLink(location, organization);

            await locationRepository.UpdateAsync(location);

            await transaction.CommitAsync();
        }

        if (!await profileRepository.AnyAsync(p => p.Name == "Gestor Entidade"))
        {
            // Permission ids are literal numbers and must match PermissionsEnum values already
            // seeded above.
            var lProfilesPermissions = new [] { 52, 53, 22, 23, 12, 13, 14, 42, 43, 32, 33 };

            var profile = new Profile
            {
                Name = "Gestor Entidade",
                ProfilesPermissions = lProfilesPermissions.Select(p => new ProfilesPermission {
                    FkPermissionId = p,
                    Created = DateTime.Now,
                    FkCreatedBy = (int) UserSystemEnum.GRAMember,
                }).ToList(),
                FkCreatedBy = (int) UserSystemEnum.GRAMember,
            };

            await profileRepository.AddAsync(profile);
        }

        if (!await profileRepository.AnyAsync(p => p.Name == "Utilizador Entidade"))
        {
            var lProfilesPermissions = new [] { 51, 21, 11, 41, 31, 52, 22, 12, 42, 32 };

            var profile = new Profile
            {
                Name = "Utilizador Entidade",
                ProfilesPermissions = lProfilesPermissions.Select(p => new ProfilesPermission
                {
                    FkPermissionId = p,
                    Created = DateTime.Now,
                    FkCreatedBy = (int) UserSystemEnum.GRAMember,
                }).ToList(),
                FkCreatedBy = (int) UserSystemEnum.GRAMember,
            };

            await profileRepository.AddAsync(profile);
        }

        // admin user 1
        if (!await userRepository.AnyAsync(u => EF.Functions.Like(u.Username, "user01@mail.example")))
        {
            var user = new User
            {
                Name = "user01",
                Username = "user01@mail.example",
                Email = "user01@mail.example",
                DisplayName = "user 01",
                IsGraUser = true,
                FkCreatedBy = (int)UserSystemEnum.GRAMember,
                Language = LanguagesEnum.pt.ToString(),
                UsersProfiles = new List<UsersProfile>
                {
                    new UsersProfile
                    {
                        // organization is always set by this point, either found or created above.
                        FkProfileId = (int)ProfileSystemEnum.Administrator,
                        OrganizationId = organization.PkOrganizationId,
                        Created = DateTime.Now,
                        FkCreatedBy = (int)UserSystemEnum.GRAMember
                    }
                }
            };

            await userRepository.AddAsync(user);
        }

        // entity manager 1
        if (!await userRepository.AnyAsync(u => EF.Functions.Like(u.Username, "user02@mail.example")))
        {
            var user = new User
            {
                Name = "user02",
                DisplayName = "user 02",
                Username = "user02@mail.example",
                Email = "user02@mail.example",
                IsGraUser = true,
                FkCreatedBy = (int)UserSystemEnum.GRAMember,
                Language = LanguagesEnum.pt.ToString(),
                UsersProfiles = profileRepository.Select()
                    .Where(p => p.Name == "Gestor Entidade")
                    .Select(p => new UsersProfile
                    {
                        FkProfileId = p.PkProfileId,
                        OrganizationId = organization.PkOrganizationId,
                        Created = DateTime.Now,
                        FkCreatedBy = (int)UserSystemEnum.GRAMember
                    })
                    .ToList()
            };

            await userRepository.AddAsync(user);
        }

        // entity user 1
        if (!await userRepository.AnyAsync(u => EF.Functions.Like(u.Username, "user03@mail.example")))
        {
            var user = new User
            {
                Name = "user03",
                Username = "user03@mail.example",
                Email = "user03@mail.example",
                DisplayName = "user 03",
                IsGraUser = true,
                FkCreatedBy = (int)UserSystemEnum.GRAMember,
                Language = LanguagesEnum.pt.ToString(),
                UsersProfiles = profileRepository.Select()
                    .Where(p => p.Name == "Utilizador Entidade")
                    .Select(p => new UsersProfile
                    {
                        FkProfileId = p.PkProfileId,
                        OrganizationId = organization.PkOrganizationId,
                        Created = DateTime.Now,
                        FkCreatedBy = (int)UserSystemEnum.GRAMember
                    })
                    .ToList()
            };

            await userRepository.AddAsync(user);
        }

        // admin user 2
        if (!await userRepository.AnyAsync(u => EF.Functions.Like(u.Username, "user04@mail.example")))
        {
            // This user is created with no profile and no password.
            var user = new User
            {
                Name = "user04",
                Username = "user04@mail.example",
                Email = "user04@mail.example",
                DisplayName = "user 04",
                IsGraUser = true,
                FkCreatedBy = (int)UserSystemEnum.GRAMember,
                Language = LanguagesEnum.pt.ToString()
            };

            await userRepository.AddAsync(user);
        }
    }

    /// <summary>
    /// Builds a version 1, approved and active organization whose id comes from the caller's
    /// sequence value.
    /// </summary>
    private static Organization CreateOrganization(string Name, string Code, int Id, OrganizationGroupTypeEnum GroupName, OrganizationTypeEnum OrganizationTypeId)
    {
        // True only for a Regional group with the DirectorSubRegion or SubRegion type; the
        // Autonomous and Delegated checks never change the result.
        var lHaveSubLevels = GroupName != OrganizationGroupTypeEnum.Autonomous && GroupName != OrganizationGroupTypeEnum.Delegated && (GroupName == OrganizationGroupTypeEnum.Regional && (OrganizationTypeId == OrganizationTypeEnum.DirectorSubRegion || OrganizationTypeId == OrganizationTypeEnum.SubRegion));

        return new Organization
        {
            Name = Name,
            Code = Code,
            GroupName = (int)GroupName,
            FkOrganizationTypeId = (int)OrganizationTypeId,
            FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
            CanHavePointsOfCare = lHaveSubLevels,
            CanHaveServices = lHaveSubLevels,
            PkOrganizationId = Id,
            PkOrganizationVersion = 1,
            ApprovedVersion = 1,
            FkEconomicActivityId = 1,
            Nipc = "999999990",
            FkDivisionTypeId = 1,
            StartDate = DateTime.Now.Date,
            FkCreatedBy = (int)UserSystemEnum.GRAMember,
            ApprovedDate = DateTime.Now.Date,
            OrganizationTexts = new OrganizationText[] {
                    new OrganizationText { Language = LanguagesEnum.pt.ToString(), Name = Name, Abreviation = string.Empty },
                    new OrganizationText { Language = LanguagesEnum.en.ToString(), Name = Name, Abreviation = string.Empty }
                },
            OrganizationActive = true,
        };
    }

    /// <summary>
    /// Builds a version 1 approved point of care with a new counter channel owned by it.
    /// </summary>
    private static PointsOfCare CreatePointOfCare(string Name, string Code, int Id)
    {
        return new PointsOfCare
        {
            Name = Name,
            Code = Code,
            FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
            PkPointOfCareId = Id,
            PkPointOfCareVersion = 1,
            ApprovedVersion = 1,
            StartDate = DateTime.Now.Date,
            FkCreatedBy = (int)UserSystemEnum.GRAMember,
            PointOfCareTexts = new PointOfCareText[] {
                    new PointOfCareText { Language = LanguagesEnum.pt.ToString(), Name = Name },
                    new PointOfCareText { Language = LanguagesEnum.en.ToString(), Name = Name }
                },
            FkChannel = new Channel { FkChannelTypeId = (int)ChannelTypeEnum.InPerson, FkCreatedBy = (int)UserSystemEnum.GRAMember },
            PointOfCareActive = true,
        };
    }

    /// <summary>
    /// Builds a version 1 approved and active service with economic activity 1.
    /// </summary>
    private static Service CreateService(string Name, string Code, int Id)
    {
        return new Service
        {
            Name = Name,
            Code = Code,
            FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
            PkServiceId = Id,
            PkServiceVersion = 1,
            ApprovedVersion = 1,
            FkEconomicActivityId = 1,
            StartDate = DateTime.Now.Date,
            FkCreatedBy = (int)UserSystemEnum.GRAMember,
            ApprovedDate = DateTime.Now.Date,
            ServiceTexts = new ServiceText[] {
                    new ServiceText { Language = LanguagesEnum.pt.ToString(), Name = Name, Abreviation = string.Empty },
                    new ServiceText { Language = LanguagesEnum.en.ToString(), Name = Name, Abreviation = string.Empty }
                },
            ServiceActive = true,
        };
    }

    /// <summary>
    /// Link rows carry both id and version of each side, so both objects must have their ids and
    /// versions set before this is called.
    /// </summary>
    private static void CreateOrganizationLink(Organization organization, Organization parent)
    {
        organization.OrganizationsOrganizationFkOrganizations.Add(new OrganizationsOrganization
        {
            FkOrganizationId = organization.PkOrganizationId,
            FkOrganizationVersion = organization.PkOrganizationVersion,
            FkOrganizationParentId = parent.PkOrganizationId,
            FkOrganizationParentVersion = parent.PkOrganizationVersion,
            FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
            FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
            CreatedDate = DateTime.Now.Date,
            ApprovedDate = DateTime.Now.Date,
        });

        organization.FkOrganizationParent = parent;
    }

    /// <summary>
    /// Create the relation between point of care and organization
    /// </summary>
    /// <param name="poc"></param>
    /// <param name="parent"></param>
    private static void CreateOrganizationLink(PointsOfCare poc, Organization parent)
    {
        poc.PointsOfCareOrganizations.Add(new PointsOfCareOrganization
        {
            FkPointOfCareId = poc.PkPointOfCareId,
            FkPointOfCareVersion = poc.PkPointOfCareVersion,
            FkOrganizationParentId = parent.PkOrganizationId,
            FkOrganizationParentVersion = parent.PkOrganizationVersion,
            FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
            FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
            CreatedDate = DateTime.Now.Date,
            ApprovedDate = DateTime.Now.Date,
        });

        poc.FkOrganizationParent = parent;
    }

    private static void CreateOrganizationLink(Location location, Organization parent)
    {
        location.LocationsOrganizations.Add(new LocationsOrganization
        {
            FkLocationId = location.PkLocationId,
            FkLocationVersion = location.PkLocationVersion,
            FkOrganizationParentId = parent.PkOrganizationId,
            FkOrganizationParentVersion = parent.PkOrganizationVersion,
            FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
            FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
            CreatedDate = DateTime.Now.Date,
            ApprovedDate = DateTime.Now.Date,
        });

        location.FkOrganizationParent = parent;
    }

    private static void CreateOrganizationLink(Service service, Organization parent)
    {
        service.ServicesOrganizations.Add(new ServicesOrganization
        {
            FkServiceId = service.PkServiceId,
            FkServiceVersion = service.PkServiceVersion,
            FkOrganizationParentId = parent.PkOrganizationId,
            FkOrganizationParentVersion = parent.PkOrganizationVersion,
            FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
            FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
            CreatedDate = DateTime.Now.Date,
            ApprovedDate = DateTime.Now.Date,
        });

        service.FkOrganizationParent = parent;
    }

    /// <summary>
    /// The enum name is used for both the parameter name and the text names; only the descriptions
    /// differ by language.
    /// </summary>
    private static Parameter CreateParameter(ParameterEnum e, string value, byte type)
    {
        return new Parameter
        {
            Name = e.ToString(),
            Value = value,
            Unity = type,
            FkCreatedBy = (int)UserSystemEnum.GRAMember,
            ParametersTexts = new[] {
                    new ParametersText { Language = LanguagesEnum.pt.ToString(), Name = e.ToString(), Description = e.GetAttribute<TextAttribute>().pt },
                    new ParametersText { Language = LanguagesEnum.en.ToString(), Name = e.ToString(), Description = e.GetAttribute<TextAttribute>().en }
                }
        };
    }
}
