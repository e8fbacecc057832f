using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;

namespace DYMO.WebApi.Server
{
    /// <summary>
    /// Windows service startup for DYMO.WebApi server.
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// C'tor. Constructs a new startup instance.
        /// </summary>
        /// <param name="configuration"> The application's configuration </param>
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        /// <summary>
        /// The configuration object required by the ASP.NET Core.
        /// </summary>
        public IConfiguration Configuration { get; }

        /// <summary>
        /// Configures application services (ASP.NET Core hook).
        /// </summary>
        /// <param name="services"> The services provided by the host </param>
        public void ConfigureServices(IServiceCollection services)
        {
            services.AddCors(options =>
            {
                options.AddPolicy("CorsPolicy", policy => {
                    // Any origin, method and header is allowed, so pages from any site can call
                    // this API from the browser.
                    policy.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader();
                });
            });

            services.AddControllers();
        }

        /// <summary>
        /// ASP.NET Core hook that allows to configure the HTTP request pipeline.
        /// </summary>
        /// <param name="app"> The application builder </param>
        /// <param name="env"> The hosting environment </param>
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            app.UseRouting();

            // CORS PNA preflight support add
            app.Use(async (context, next) =>
            {
                // Only OPTIONS requests that carry the private-network request header get the
                // allow header.
                if (context.Request.Method.Equals("options", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (context.Request.Headers.ContainsKey("Access-Control-Request-Private-Network"))
                    {
                        // CORS PNA preflight support
                        context.Response.Headers["Access-Control-Allow-Private-Network"] = "true";
                    }
                }
                await next();
            });

            app.UseCors("CorsPolicy");

            // Files are embedded resources named with the namespace plus ".Static" and are served
            // under /Samples. Files not embedded with that prefix return 404.
            app.UseStaticFiles(new StaticFileOptions
            {
                FileProvider = new EmbeddedFileProvider(typeof(Startup).Assembly, typeof(Startup).Namespace + ".Static"),
                RequestPath = "/Samples"
            });

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapGet("/", context =>
                {
                    // The true argument makes this a permanent 301 redirect, which browsers may
                    // cache.
                    context.Response.Redirect("/Samples/sample.html", true);
                    return Task.CompletedTask;
                });
                endpoints.MapControllers();
            });
        }
    }
}
