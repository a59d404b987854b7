// Stand-in for the ad service's component, which is not rebuilt here: an empty box with the
// style the page gives it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ShareComponent.Shared.Ads;

public class AdsComponent : ComponentBase
{
    [Parameter] public string? Slot { get; set; }
    [Parameter] public string? Style { get; set; }
    [Parameter] public string? Adsformat { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", Style);
        builder.CloseElement();
    }
}
