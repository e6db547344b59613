/*
 * Starts the example API with CORS, exception handling, settings for both JSON serializers and
 * model validation. It then maps the controllers, the service address listing and a minimal
 * endpoint that always throws.
 */
using Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices;
using Microsoft.AspNetCore.Mvc.Extensions.Middleware;
using Microsoft.AspNetCore.Mvc.Extensions.RouteBuilder;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddCorsExt("example");
builder.Services.AddExceptionExt();
builder.Services.AddNewtonsoftJsonExt();
builder.Services.AddValidationModelExt();
builder.AddJsonOptionsExt();

var app = builder.Build();

app.UseMiddleware<AppExceptionHandlerMiddleware>();
app.UseExceptionExt();
// The name must match the one given to AddCorsExt.
app.UseCors("example");
app.MapControllers();
app.MapServiceAddress();
app.MapGet("/fail", string () => throw new InvalidOperationException("The minimal endpoint failed."));

app.Run();
