/*
 * Configures the API at startup. The constructor copies connection strings, the token key, and the
 * log and cache settings from configuration into static fields, logs each missing value, and picks
 * the licence service address. ConfigureServices registers MVC, Swagger with a Bearer header
 * scheme, and JWT validation keyed by that static key, and Configure then builds the pipeline. The
 * constructor must run first because the JWT setup reads the key it stores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Mvc.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Swashbuckle.AspNetCore.Swagger;
using Microsoft.OpenApi;
using Microsoft.IdentityModel.Tokens;
using Microsoft.AspNetCore.Authentication.JwtBearer;

using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Consts;

namespace SOLRETOR.URETIM3.API
{
    public class Startup
    {
        /// <summary>
        /// The values are copied into static fields once, so a later change to configuration is not
        /// picked up.
        /// </summary>
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;

            DatabaseBase.SOLRETORUretim3_CS = Configuration.GetConnectionString("SOLRETORUretim3_CS");
            DatabaseBase.LOGO_CS = Configuration.GetConnectionString("LOGO_CS");

            Settings.WEB_HOOKS_LOG_FILE_NAME = Configuration.GetSection("WEB_HOOKS_LOG_FILE_NAME").Value;

            Settings.TOKEN_SECRET_KEY = Configuration.GetSection("TOKEN_SECRET_KEY").Value;

            Stubs.Strings.CacheDir = Configuration.GetSection("LISANS_CACHE_DIR").Value;
            Stubs.Strings.CryptoDataKey = Configuration.GetSection("LISANS_CACHE_KEY").Value;

            // Missing settings are only logged, so startup continues and the empty value stays in
            // the static field.
            if (string.IsNullOrWhiteSpace(DatabaseBase.SOLRETORUretim3_CS))
            {
                Program.LOGGER.LogError("SOLRETOR URETIM3 API BASLANGIC HATASI: SOLRETORUretim3_CS ayarı bulunamadı. Lütfen " +
                                     " appsettings.json içerisindeki ConnectionStrings alanını contral edin.");
            }

            if (string.IsNullOrWhiteSpace(DatabaseBase.LOGO_CS))
            {
                Program.LOGGER.LogError("SOLRETOR URETIM3 API BASLANGIC HATASI: LOGO_CS ayarı bulunamadı. Lütfen " +
                                     " appsettings.json içerisindeki ConnectionStrings alanını contral edin." +
                                     " ör: \"SOLRETORUretim3_CS\":\"Server=...;Database=...;User Id=...;Password=...;\"");
            }

            if (string.IsNullOrWhiteSpace(Settings.WEB_HOOKS_LOG_FILE_NAME))
            {
                Program.LOGGER.LogWarning("SOLRETOR URETIM3 API BASLANGIC UYARISI: WEB_HOOKS_LOG_FILE_NAME ayarı" +
                                       " bulunamadı. Lütfen appsettings.json içerisindeki " +
                                       " WEB_HOOKS_LOG_FILE_NAME alanını contral edin." +
                                       " ör: \"WEB_HOOKS_LOG_FILE_NAME\":\"D:/webhooks.log\"");
            }

            if (string.IsNullOrWhiteSpace(Settings.TOKEN_SECRET_KEY))
            {
                Program.LOGGER.LogWarning("SOLRETOR URETIM3 API BASLANGIC UYARISI: TOKEN_SECRET_KEY ayarı" +
                                     " bulunamadı. Lütfen appsettings.json içerisindeki TOKEN_SECRET_KEY" +
                                     " alanını contral edin." +
                                     " ör: \"TOKEN_SECRET_KEY\":\"<YOUR_SECRET_KEY>\"");
            }

            // The relative name is resolved against the current working directory, and the file's
            // presence switches the licence service to a local address.
            if (File.Exists("localServices"))
            {
                Settings.LISANS_SERVIS_URL = "http://localhost/api/";
            }
            else
            {
                Settings.LISANS_SERVIS_URL = "https://lisans.example/api/";
            }
        }

        public IConfiguration Configuration { get; }

        public void ConfigureServices(IServiceCollection services)
        {
            // UseMvc in Configure throws unless endpoint routing is disabled here. JSON is handled
            // by Newtonsoft.Json.
            services.AddMvc(o => o.EnableEndpointRouting = false).SetCompatibilityVersion(CompatibilityVersion.Version_2_2).AddNewtonsoftJson();

            services.AddSwaggerGen(c =>
            {
                c.SwaggerDoc("v1", new OpenApiInfo
                {
                    Title = "SOLRETOR.URETIM3.API",
                    Version = "v1"
                });

                // Because this is an ApiKey scheme in the Authorization header, Swagger UI sends
                // the typed text unchanged, so users must type the Bearer prefix themselves.
                c.AddSecurityDefinition("Bearer", new OpenApiSecurityScheme
                {
                    In = ParameterLocation.Header,
                    Description = "Value :Bearer 'access_token'",
                    Name = "Authorization",
                    Type = SecuritySchemeType.ApiKey
                });

                // The requirement is global, so the generated document marks every operation as
                // needing the Bearer scheme.
                c.AddSecurityRequirement(document => new OpenApiSecurityRequirement
                {
                    [new OpenApiSecuritySchemeReference("Bearer", document)] = new List<string>()
                });

                // Both XML documentation files are read from the application base directory, so
                // the two builds must put them there.
                string appName      = Assembly.GetExecutingAssembly().GetName().Name + ".xml";
                string coreAppName  = "SOLRETOR.URETIM3.API.Core.xml";

                var xmlPath         = Path.Combine(AppContext.BaseDirectory, appName);
                var coreXmlPath     = Path.Combine(AppContext.BaseDirectory, coreAppName);

                c.IncludeXmlComments(xmlPath, false);
                c.IncludeXmlComments(coreXmlPath, false);

                c.CustomOperationIds(apiDesc =>
                {
                    return null;
                });
            });

            // Both defaults use Bearer, so [Authorize] actions authenticate from the JWT and
            // challenge when it is missing or invalid.
            services.AddAuthentication(options =>
            {
                options.DefaultAuthenticateScheme = "Bearer";
                options.DefaultChallengeScheme = "Bearer";
            })
            .AddJwtBearer(options =>
            {
                // A token must carry an expiry and be signed with the UTF-8 bytes of
                // TOKEN_SECRET_KEY, and its issuer and audience are not checked. This lambda runs
                // when the options are first built, so a null key throws at that point rather than
                // in the constructor.
                options.TokenValidationParameters = new TokenValidationParameters
                {
                    RequireExpirationTime = true,
                    ValidateAudience = false,
                    ValidateIssuer = false,
                    IssuerSigningKey = new SymmetricSecurityKey(System.Text.Encoding.UTF8.GetBytes(Settings.TOKEN_SECRET_KEY))
                };
                options.Events = new JwtBearerEvents
                {
                    OnTokenValidated = context =>
                    {
                        return Task.CompletedTask;
                    },
                    OnAuthenticationFailed = context =>
                    {
                        return Task.CompletedTask;
                    }
                };
            });
        }

        public void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseHsts();
            }

            // This must precede UseMvc so that the User claims read by Veritabani and KullaniciId
            // are filled in.
            app.UseAuthentication();

            // Swagger runs outside MVC and no authorization is enforced on it, so the document and
            // UI are served without a token.
            app.UseSwagger();

            app.UseSwaggerUI(c =>
            {
                c.SwaggerEndpoint("/swagger/v1/swagger.json", "SOLRETOR.URETIM3.API");
            });
            
            app.UseMvc();
        }
    }
}
