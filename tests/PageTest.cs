using Microsoft.AspNetCore.Components;
using Bunit.TestDoubles;
using Microsoft.Extensions.DependencyInjection;

namespace TopDeckPage.Tests;

/// <summary>
/// A bUnit context with the services Program.cs registers, on the shipped stand-in data.
/// </summary>
public abstract class PageTest : BunitContext
{
    /// <summary>
    /// What prerendering persisted, as the circuit gets it.
    /// </summary>
    protected readonly BunitPersistentComponentState State;

    protected PageTest()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Program.AddServices(Services);
        State = this.AddBunitPersistentComponentState();
    }

    protected void GoTo(string uri) => Services.GetRequiredService<NavigationManager>().NavigateTo(uri);
}
