/*
 * Starts the ASP.NET Core web host: Main builds a default host configured by Startup and blocks in
 * Run until shutdown.
 */
using System;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SOLRETOR.URETIM3.API.Core.Consts;

namespace SOLRETOR.URETIM3.API
{
    public class Program
    {
        /// <summary>
        /// A single static instance shared process-wide, created before Main runs.
        /// </summary>
        public static Logger LOGGER = new Logger();

        public static void Main(string[] args)
        {
            CreateWebHostBuilder(args).Build().Run();
        }

        public static IWebHostBuilder CreateWebHostBuilder(string[] args) =>
            WebHost.CreateDefaultBuilder(args)
                .UseStartup<Startup>();
    }
}
