// The host's part of the CRM, in its shortest form: registers the module's services, localization
// and toasts, and routes to the module's pages.
using Blazored.Toast;
using Stubs;
using Valratra.Meldavo.SharedModel.Services.Agency.V2;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;

var builder = WebApplication.CreateBuilder(args);
// Serves the static assets of the referenced packages (blazor.web.js, the toasts' stylesheet) from
// the build output in any environment.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddLocalization();
builder.Services.AddBlazoredToast();

// The CRM API stand-in answers from the JSON file that the setting CrmApiStub:DataFile names.
var data = CrmData.Load(Path.Combine(builder.Environment.ContentRootPath, builder.Configuration["CrmApiStub:DataFile"]));
builder.Services.AddSingleton<IComplianceService>(new ComplianceServiceStub(data));
builder.Services.AddSingleton<IAgencyService>(new AgencyServiceStub(data));

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<Example.App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(Valratra.Meldavo.CRM.Compliance.View.Index).Assembly);
app.Run();
