// Stand-in for the cross-promotion server that CrossPromo.cs calls (not the real one): its two POST
// addresses answer from a table keyed by bundle_id; promo.png is a blank placeholder image.
public static class CrossPromoServer
{
    const string Site = "http://dev.crosspromo.example/crosspromo/";

    static readonly Dictionary<string, Dictionary<string, string>> apps = new()
    {
        ["com.example.candygame"] = App("Candy Game", "Sweet puzzles for you", "candygame"),
        ["com.example.talkingfriends"] = App("Talking Friends", "Friends who talk back", "talkingfriends"),
    };

    static Dictionary<string, string> App(string name, string title, string id) => new()
    {
        ["app_name"] = name, ["app_title"] = title, ["app_url"] = "market://details?id=com.example." + id,
        ["app_download_text"] = "Download", ["app_cancel_text"] = "Later", ["promotion_image"] = Site + "promo.png",
    };

    public static WebApplication Start(params string[] args)
    {
        var app = WebApplication.Create(args);
        foreach (var page in new[] { "promoImage", "DialogueBox" })
            app.MapPost("/crosspromo/index.php/admin/dashboard/" + page, async (HttpRequest request) =>
                Results.Json(apps.GetValueOrDefault((await request.ReadFormAsync())["bundle_id"].ToString()) ?? new()));
        app.MapGet("/crosspromo/promo.png", () => Results.File(Path.Combine(AppContext.BaseDirectory, "promo.png"), "image/png"));
        app.Start();
        return app;
    }

    static void Main(string[] args) => Start(args).WaitForShutdown();
}
