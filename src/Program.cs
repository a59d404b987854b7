using InterfaceService.Services;
using Stubs;
using TopDeckPage;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
Program.AddServices(builder.Services);

var app = builder.Build();
app.UseStatusCodePagesWithReExecute("/404", createScopeForStatusCodePages: true);
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();

public partial class Program
{
    /// <summary>
    /// The data services the pages inject, all answered by the data stand-in. The tests register
    /// them through here too.
    /// </summary>
    public static void AddServices(IServiceCollection services)
    {
        services.AddSingleton<DataStub>();
        services.AddSingleton<IArchetypeService>(s => s.GetRequiredService<DataStub>());
        services.AddSingleton<IGameplayService>(s => s.GetRequiredService<DataStub>());
        services.AddSingleton<ITopDeckService>(s => s.GetRequiredService<DataStub>());
        services.AddSingleton<IImageService>(s => s.GetRequiredService<DataStub>());
    }
}
