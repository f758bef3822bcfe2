/*
 * Starts the web app: it registers Mobile31Context on SQL Server using the "Mobile31Context"
 * connection string and adds controllers with views. It then builds the app, sends unhandled
 * exceptions to /Home/Error, and maps both attribute-routed controllers and the default
 * controller/action/id route before running.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Mobile31.Data;

namespace Mobile31
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddDbContext<Mobile31Context>(options =>
                options.UseSqlServer(builder.Configuration.GetConnectionString("Mobile31Context")));
            builder.Services.AddControllersWithViews();

            var app = builder.Build();
            app.UseExceptionHandler("/Home/Error");
            app.MapControllers();
            app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");
            app.Run();
        }
    }
}
