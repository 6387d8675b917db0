// Stands in for Google's reCAPTCHA (v3) service, on 127.0.0.1:5601 unless --urls says otherwise.
//   GET /token?action=login           hands out a token, as Google's page script gives one to the client
//   GET|POST /recaptcha/api/siteverify  answers as Google does: a token issued here passes once,
//                                     any other fails. With --Secret=VALUE the secret must match it.
using System.Collections.Concurrent;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var tokens = new ConcurrentDictionary<string, string>();
var used = new ConcurrentDictionary<string, bool>();

app.MapGet("/token", (string action) =>
{
    var token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    tokens[token] = action ?? "login";
    return token;
});

app.MapMethods("/recaptcha/api/siteverify", new[] { "GET", "POST" }, async (HttpRequest request) =>
{
    var values = request.HasFormContentType ? await request.ReadFormAsync() : null;
    string Value(string name) => values?[name].FirstOrDefault() ?? request.Query[name].FirstOrDefault();
    string secret = Value("secret"), token = Value("response"), action = null;

    string error = string.IsNullOrEmpty(secret) ? "missing-input-secret"
        : app.Configuration["Secret"] is { Length: > 0 } expected && expected != secret ? "invalid-input-secret"
        : string.IsNullOrEmpty(token) ? "missing-input-response"
        : used.ContainsKey(token) ? "timeout-or-duplicate"
        : !tokens.TryRemove(token, out action) ? "invalid-input-response"
        : null;
    if (error != null)
        return Results.Json(new Dictionary<string, object> { ["success"] = false, ["error-codes"] = new[] { error } });

    used[token] = true;
    return Results.Json(new Dictionary<string, object>
    {
        ["success"] = true,
        ["challenge_ts"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"),
        ["hostname"] = request.Host.Host,
        ["score"] = 0.9,
        ["action"] = action,
        ["error-codes"] = Array.Empty<string>()
    });
});

app.Run(app.Configuration["urls"] ?? "http://127.0.0.1:5601");
