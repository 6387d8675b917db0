/*
 * Wires up the web API host. ConfigureServices reads the "CES" connection string and other
 * endpoints from configuration, stores some in static helpers, and registers the EF Core context,
 * JWT bearer authentication, Swagger, Hangfire, SignalR and namespace-scanned repositories and
 * services. Configure then builds the request pipeline in a fixed order, maps controllers and the
 * notifications hub, adjusts one Hangfire table, and blocks until database initialization and the
 * timer service have finished starting. DataSettings.ConnectionString is set at the top of
 * ConfigureServices and read again in Configure, so ConfigureServices has to run first, which the
 * ASP.NET Core host does.
 */
using Torsavex.CES.API.Config;
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Misc;
using Torsavex.CES.API.Core.Domain;
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Config;
using Torsavex.CES.API.Core.Domain.Helper;
using Torsavex.CES.API.Core.Domain.Services;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Mail;
using Torsavex.CES.API.Core.Services.Notifications;
using Torsavex.CES.API.ElasticSearch;
using Torsavex.CES.API.Middlewares;
using Torsavex.CES.API.TimerManager;
using CorrelationId;
using CorrelationId.DependencyInjection;
using Hangfire;
using Hangfire.MySql;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using Microsoft.OpenApi.Models;
using Serilog;
using Swashbuckle.AspNetCore.Swagger;
using Swashbuckle.AspNetCore.SwaggerGen;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Transactions;
using Dapper;
using MySqlConnector;

namespace Torsavex.CES.API
{
    #region Namespaces

    #endregion

    public class Startup
    {
        #region Consts

        /// <summary>
        /// The AddPolicy registration and UseCors both look the policy up by this name, so the two
        /// stay matched.
        /// </summary>
        private readonly string policyName = "CESPOLICY";
        #endregion

        public IConfiguration Configuration { get; }
        public IWebHostEnvironment WebHostEnvironment { get; }

        #region Constructors

        public Startup(IConfiguration configuration, IWebHostEnvironment webHostEnvironment)
        {
            Configuration = configuration;
            WebHostEnvironment = webHostEnvironment;
        }

        #endregion

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            // Kept in a static so DatabaseConfiguration, the EF Core options, the Hangfire storage
            // and the raw MySqlConnection in Configure all use the same string.
            DataSettings.ConnectionString = Configuration.GetConnectionString("CES");
            // The builder is a separate copy with Password removed, so the console line shows the
            // other settings without it; the ?? keeps a missing connection string from reaching
            // the builder as null.
            var safeConnectionString = new MySqlConnectionStringBuilder(DataSettings.ConnectionString ?? string.Empty);
            safeConnectionString.Remove("Password");
            Console.WriteLine("ConnectionString {0}", safeConnectionString.ConnectionString);
            DatabaseConfiguration.CheckDatabase(DataSettings.ConnectionString);

            services.AddCors(options =>
            {
                // SetIsOriginAllowed returning true accepts every origin while echoing it back,
                // which AllowCredentials requires instead of a wildcard origin.
                options.AddPolicy(policyName, builder => {
                    builder.AllowAnyHeader()
                        .AllowAnyMethod()
                        .SetIsOriginAllowed((host) => true)
                        .AllowCredentials();
                });
            });

            // AutoDetect opens a connection to read the server version, so the database must be
            // reachable at this point of startup.
            var serverVersion = ServerVersion.AutoDetect(DataSettings.ConnectionString);
            services.AddDbContext<Context>(
                options =>
                {
                    options.UseMySql(DataSettings.ConnectionString, serverVersion)
                    .EnableDetailedErrors();
                },
                ServiceLifetime.Scoped, ServiceLifetime.Scoped);

            MailSettings.Config(Configuration);

            var jwtSettings = new JWTSettings(Configuration);
            services.AddSingleton(jwtSettings);
            
            var googleRecaptcha = new GoogleRecaptcha(Configuration);
            services.AddSingleton(googleRecaptcha);

            // The same object is published through the static Instance and passed to Auth before
            // Bind fills it, so both see the AuthGov values.
            var settings = new Torsavex.Auth.Gov.GRA.Settings();            
            Torsavex.Auth.Gov.GRA.Settings.Instance = settings;
            Configuration.GetSection("AuthGov").Bind(settings);

            services.AddSingleton<Torsavex.Auth.Gov.GRA.IAuth>(new Torsavex.Auth.Gov.GRA.Auth(settings));

            // GetValue returns null when Redis:Host is absent, and the provider is registered with
            // that value either way.
            string redisHost = Configuration.GetSection("Redis").GetValue<string>("Host");            
            services.AddSingleton(new Torsavex.Redis.RedisProvider(redisHost));
            Console.WriteLine("Redis {0}", redisHost);

            string bootstrapServers = Configuration.GetSection("KafkaProducerSettings").GetValue<string>("BootstrapServers");
            Console.WriteLine("Kafka {0}", bootstrapServers);
            KafkaHelper.Config(bootstrapServers);

            SerilogConfiguration.Config(Configuration);
            var elasticSearchSettings = new ElasticSearchSettings(Configuration);
            services.AddSingleton(new ElasticSearchSettings(Configuration));
            // The local settings object is only used for these log lines; the registered singleton
            // is a second instance built from the same configuration.
            Console.WriteLine("ElasticSearch Host1 {0}", elasticSearchSettings.Host1);
            Console.WriteLine("ElasticSearch Host2 {0}", elasticSearchSettings.Host2);
            Console.WriteLine("ElasticSearch Host3 {0}", elasticSearchSettings.Host3);
            
            services.AddMemoryCache();

            // Preserve writes $id/$ref metadata so object graphs with cycles serialize instead of
            // throwing; clients receive those extra fields.
            services.AddControllers()
                .AddJsonOptions(o => o.JsonSerializerOptions.ReferenceHandler = System.Text.Json.Serialization.ReferenceHandler.Preserve);

            services.AddHttpContextAccessor();

            services.AddSwaggerGen(swagger =>
            {
                // Full type names as schema ids keep classes that share a short name in different
                // namespaces from clashing.
                swagger.CustomSchemaIds(type => type.ToString());
                swagger.SwaggerDoc("v1", new OpenApiInfo { Title = "CES.API", Version = "v1" });

                swagger.AddSecurityDefinition("Bearer", new OpenApiSecurityScheme
                {
                    Name = "Authorization",
                    Type = SecuritySchemeType.ApiKey,
                    Scheme = "Bearer",
                    BearerFormat = "JWT",
                    In = ParameterLocation.Header,
                    Description = "Enter Bearer [space] and then your valid token in the text input below.\r\n\r\nExample: \"Bearer eyJhbGciOiJIUzI1NiIsInR5cCI6IkpXVCJ9\""
                });

                // The empty scope array applies the Bearer scheme to every operation, so the
                // Swagger UI sends the entered token with each call.
                swagger.AddSecurityRequirement(new OpenApiSecurityRequirement()
                {
                    {
                        new OpenApiSecurityScheme
                        {
                            Reference = new OpenApiReference
                            {
                                Type = ReferenceType.SecurityScheme,
                                Id = "Bearer"
                            }
                        },
                        new string[] {}
                    }
                });
            });

            // All three defaults name the JWT scheme, so authorization without an explicit scheme
            // uses it.
            services.AddAuthentication(options =>
            {
                options.DefaultAuthenticateScheme = "Bearer";
                options.DefaultChallengeScheme = "Bearer";
                options.DefaultScheme = "Bearer";
            }).AddJwtBearer(options =>
            {
                options.SaveToken = true;
                options.RequireHttpsMetadata = false;
                // Issuer and audience values are set but their checks are off, so a token passes
                // when its signature matches the UTF-8 bytes of SecretKey and its lifetime is
                // current.
                options.TokenValidationParameters = new TokenValidationParameters()
                {
                    ValidateIssuer = false,
                    ValidIssuer = jwtSettings.ValidIssuer,
                    ValidateAudience = false,
                    ValidAudience = jwtSettings.ValidAudience,
                    IssuerSigningKey = new SymmetricSecurityKey(
                        Encoding.UTF8.GetBytes(jwtSettings.SecretKey)
                    ),
                    ValidateLifetime = true
                };
            });

            services.AddDefaultCorrelationId();

            // Each call scans for types by the given namespace string and registers them with a
            // scoped lifetime.
            services.AddRepositories(ServiceLifetime.Scoped, "CES.API.Core.Data");
            services.AddIndices(ServiceLifetime.Scoped, "CES.API.ElasticSearch");
            services.AddServices(ServiceLifetime.Scoped, "CES.API.Core.Services");
            services.AddScoped<ITimerService, TimerService>();
            services.AddSingleton<IMailSender, MailSender>();

            // The provider is built from the registrations made so far, so ServiceLocator cannot
            // resolve Hangfire, SignalR or the Kestrel options added below, and its singletons are
            // separate from the host's container.
            ServiceLocator.SetLocatorProvider(services.BuildServiceProvider());

            // PrepareSchemaIfNecessary creates the Hangfire-prefixed tables on first run; the
            // column check in Configure queries one of them.
            services.AddHangfire(h => h.UseStorage(new MySqlStorage(DataSettings.ConnectionString, new MySqlStorageOptions
            {
                QueuePollInterval = TimeSpan.FromSeconds(1),
                TransactionIsolationLevel = IsolationLevel.ReadCommitted,
                TablesPrefix = "Hangfire",
                PrepareSchemaIfNecessary = true
            })).UseColouredConsoleLogProvider().UseSimpleAssemblyNameTypeSerializer().UseRecommendedSerializerSettings());

            // The server polls queues in the listed order, so jobs on "ces" are taken before
            // "default".
            services.AddHangfireServer(options => { options.Queues = new[] { "ces", "default" }; });

            services.AddSignalR(hubOptions =>
            {
                hubOptions.EnableDetailedErrors = true;
                hubOptions.KeepAliveInterval = TimeSpan.FromMinutes(1);                
            });

            services.Configure<KestrelServerOptions>(options =>
            {
                // Raises the body limit to int.MaxValue bytes, about 2 GB.
                options.Limits.MaxRequestBodySize = int.MaxValue;
            });
        }

        public void Configure(
            IApplicationBuilder app,
            IWebHostEnvironment env,
            ILoggerFactory loggerFactory,
            IServiceProvider serviceProvider,
            ITimerService timerService)
        {            
            // Serilog            
            loggerFactory.AddSerilog();

            // Registered unconditionally, whatever the environment.
            app.UseDeveloperExceptionPage();

            app.UseSwagger();
            app.UseSwaggerUI(c => { c.SwaggerEndpoint("v1/swagger.json", "CES.API v1"); });
            // Placed before the custom exception and date-time middlewares so they run with a
            // correlation id already assigned.
            app.UseCorrelationId();
            app.UseExceptionMiddleware();
            app.UseDateTimeMiddleware();
            app.UseHttpsRedirection();

            app.UseRouting();
            
            // Sits between UseRouting and UseAuthentication so preflight requests get CORS headers
            // before authentication can reject them.
            app.UseCors(policyName);

            app.UseAuthentication();
            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
                endpoints.MapHub<NotificationsHub>("/notificationsHub", options =>
                {
                    // CloseOnAuthenticationExpiration drops a hub connection once its bearer token
                    // expires, and clients must reconnect with a new token.
                    options.Transports = HttpTransportType.WebSockets | HttpTransportType.LongPolling;
                    options.CloseOnAuthenticationExpiration = true;
                });
            });

            using (MySqlConnection connection = new MySqlConnection(DataSettings.ConnectionString))
            {
                // Counts matching columns in information_schema; 0 means the Id column does not
                // exist yet.
                bool change = connection.ExecuteScalar<int>(@"SELECT COUNT(*) FROM information_schema.columns WHERE table_schema = 'ces.api.database' AND table_name = 'hangfiredistributedlock' AND column_name = 'Id';") > 0;
                if (change == false)
                {
                    // Adds an auto-increment primary key; on the next startup the count is 1 and
                    // this is skipped.
                    connection.Execute(@"ALTER TABLE `ces.api.database`.`hangfiredistributedlock` ADD COLUMN `Id` INT NOT NULL AUTO_INCREMENT AFTER `CreatedAt`, ADD PRIMARY KEY (`Id`);");
                }
            }

            app.UseHangfireDashboard();

            // Task.Run with Wait blocks startup until initialization finishes, and an exception
            // surfaces as an AggregateException that stops Configure.
            Task.Run(async () => await DatabaseConfiguration.InitializeDatabase(serviceProvider, Configuration)).Wait();

            // Started only after database initialization has completed, because the preceding Wait
            // returns first.
            Task.Run(async () => await timerService.Start()).Wait();
        }
    }
}
