// Stand-in for the Nakama game server (heroiclabs Nakama): a small loopback HTTP + WebSocket
// server with only what the game's Nakama client calls need: device authentication over REST and
// the realtime socket (relayed matches joined by id, match data relay, presence events). Accounts
// and matches live in memory and are gone when it stops.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace NakamaServer
{
    public static class Program
    {
        private class Account
        {
            public string UserId;
            public string Username;
        }

        private static readonly Dictionary<string, Account> s_DevicesToAccounts = new Dictionary<string, Account>();

        public static async Task<int> Main(string[] args)
        {
            WebApplication app = await Start(args);
            await app.WaitForShutdownAsync();
            return 0;
        }

        /// <summary>
        /// Starts the server with the command line's options and returns it once it accepts
        /// connections (its Urls hold the bound address); a test may start it in its own process.
        /// </summary>
        public static async Task<WebApplication> Start(string[] args)
        {
            int port = int.Parse(Option(args, "--port", "NAKAMA_PORT", "7350"));
            string serverKey = Option(args, "--server-key", "NAKAMA_SERVER_KEY", "defaultkey");
            string signingKey = Option(args, "--encryption-key", "NAKAMA_ENCRYPTION_KEY", "defaultencryptionkey");
            int tokenExpirySec = int.Parse(Option(args, "--token-expiry-sec", "NAKAMA_TOKEN_EXPIRY_SEC", "3600"));
            // Nakama sets the refresh token's lifetime on its own, but here it is derived: the
            // access lifetime or one day, whichever is longer, so the default 3600 gives 86400.
            int refreshExpirySec = Math.Max(tokenExpirySec, 86400);

            var tokens = new Tokens(signingKey);
            var realtime = new Realtime();

            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = Array.Empty<string>() });
            builder.Logging.ClearProviders();
            // Only the loopback address is bound, so other machines cannot connect, whereas Nakama
            // listens on every interface by default.
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
            WebApplication app = builder.Build();
            app.UseWebSockets();

            app.MapPost("/v2/account/authenticate/device", async context =>
            {
                if (!HasServerKey(context.Request, serverKey))
                {
                    await Error(context, 401, 16, "Server key invalid");
                    return;
                }
                JsonNode body;
                try
                {
                    body = JsonNode.Parse(await new StreamReader(context.Request.Body).ReadToEndAsync());
                }
                catch (Exception)
                {
                    body = null;
                }
                string deviceId = (string)body?["id"];
                if (deviceId == null || Encoding.UTF8.GetByteCount(deviceId) < 10 || Encoding.UTF8.GetByteCount(deviceId) > 128)
                {
                    await Error(context, 400, 3, "Device ID invalid, must be 10-128 bytes.");
                    return;
                }
                bool create = context.Request.Query["create"] != "false";
                string username = context.Request.Query["username"];

                Account account;
                bool created = false;
                lock (s_DevicesToAccounts)
                {
                    if (!s_DevicesToAccounts.TryGetValue(deviceId, out account) && create)
                    {
                        account = new Account
                        {
                            UserId = Guid.NewGuid().ToString(),
                            Username = string.IsNullOrEmpty(username) ? RandomUsername() : username,
                        };
                        s_DevicesToAccounts.Add(deviceId, account);
                        created = true;
                    }
                }
                if (account == null)
                {
                    await Error(context, 404, 5, "User account not found.");
                    return;
                }
                Console.WriteLine($"[nakama] device authenticated: user {account.UserId} ({account.Username}), created={created}");
                await Json(context, 200, new JsonObject
                {
                    ["created"] = created,
                    ["token"] = tokens.Issue(account.UserId, account.Username, tokenExpirySec),
                    ["refresh_token"] = tokens.Issue(account.UserId, account.Username, refreshExpirySec),
                });
            });

            app.Map("/ws", async context =>
            {
                TokenClaims claims = tokens.Check(context.Request.Query["token"]);
                if (claims == null)
                {
                    await Error(context, 401, 16, "Auth token invalid");
                    return;
                }
                if (!context.WebSockets.IsWebSocketRequest)
                {
                    await Error(context, 400, 3, "Expected a WebSocket upgrade");
                    return;
                }
                using var socket = await context.WebSockets.AcceptWebSocketAsync();
                await realtime.Run(socket, claims);
            });

            await app.StartAsync();
            string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            // Tests wait for this line; with --port 0 it is the only place the chosen port shows.
            Console.WriteLine("Nakama stand-in listening on " + address);
            return app;
        }

        /// <summary>"--name VALUE" on the command line, else the environment variable, else the default.</summary>
        private static string Option(string[] args, string name, string environmentVariable, string fallback)
        {
            int index = Array.IndexOf(args, name);
            if (index >= 0 && index + 1 < args.Length)
                return args[index + 1];
            return Environment.GetEnvironmentVariable(environmentVariable) ?? fallback;
        }

        /// <summary>The client sends the server key as the user name of HTTP basic auth.</summary>
        private static bool HasServerKey(HttpRequest request, string serverKey)
        {
            string header = request.Headers.Authorization;
            if (header == null || !header.StartsWith("Basic "))
                return false;
            try
            {
                string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6)));
                return pair.Split(':')[0] == serverKey;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private static string RandomUsername()
        {
            const string letters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
            return new string(Enumerable.Range(0, 10).Select(_ => letters[Random.Shared.Next(letters.Length)]).ToArray());
        }

        private static Task Error(HttpContext context, int status, int code, string message)
        {
            return Json(context, status, new JsonObject { ["error"] = message, ["code"] = code, ["message"] = message });
        }

        private static Task Json(HttpContext context, int status, JsonObject body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            return context.Response.WriteAsync(body.ToJsonString());
        }
    }
}
