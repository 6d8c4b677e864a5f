using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Host;
using Microsoft.AspNetCore.Builder;
using Nakama;
using Nakama.TinyJson;
using Unity.Netcode;
using Unity.Services.Authentication;
using Unity.Services.Lobbies.Models;
using Unity.Services.Relay;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Netcode online match: Lobby and Relay set-up on the in-process services.</summary>
    public class LobbyTests : GameTest
    {
        [Fact]
        public void QuickMatchWithNoLobbyHostsOneHoldingItsRelayCode()
        {
            BootToMainMenu();
            Click("QuickMatch");
            Assert.True(Engine.RunUntil(() => NetworkManager.Singleton.IsHost, 2), "not hosting");

            Lobby lobby = Scenes.Menu.matchMaker.Get<Lobby>("_connectedLobby");
            Assert.Equal(AuthenticationService.Instance.PlayerId, lobby.HostId);
            Assert.NotNull(Task.Run(() => RelayService.Instance.JoinAllocationAsync(lobby.Data["j"].Value)).Result);
            Assert.NotNull(NetworkManager.Singleton.SpawnManager.GetLocalPlayerObject().GetComponent<NetworkPlayerRepresenter>());

            // One client only: the host waits in the menu for a second player.
            GameHost.Wait(2);
            Assert.Equal(Scenes.MainMenu, GameHost.Scene());
        }

        [Fact]
        public void QuickMatchAfterABotMatchStillHosts()
        {
            // The bot match has signed in already (RelayManager); QuickMatch keeps that sign-in.
            MatchTests.StartMatch();
            Click("Leave");
            Assert.True(Engine.RunUntil(() => GameHost.Find("Continue") != null, 3));
            Click("Continue");
            Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.MainMenu, 5));
            GameHost.Wait(1);
            Click("QuickMatch");
            Assert.True(Engine.RunUntil(() => NetworkManager.Singleton.IsHost, 2), "not hosting");
        }
    }

    /// <summary>The Nakama dodge mode against the stand-in server; the test's own client plays the other process.</summary>
    public class DodgeTests : GameTest
    {
        [Fact]
        public void TwoSessionsMeetAndPlayARound()
        {
            WebApplication server = Task.Run(() => NakamaServer.Program.Start(new[] { "--port", "0" })).Result;
            int port = new Uri(server.Urls.First()).Port;
            var states = new ConcurrentQueue<IMatchState>();
            ISocket socket = null;
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // A player whose language writes decimals with a comma.
                CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
                BootToMainMenu(() => Assets.Data<NakamaConnection>("NakamaConnection").Port = port);
                Assert.Null(GameHost.Type("NameField", "Ann"));
                Click("SubmitName");

                // The game joins the match named by its process's first argument; under the test
                // runner that is the runner's own, so the other player joins that id.
                string[] args = Environment.GetCommandLineArgs();
                Assert.True(args.Length > 1);
                var client = new Client("http", "127.0.0.1", port, "defaultkey");
                socket = Socket.From(client);
                socket.ReceivedMatchState += states.Enqueue;
                IMatch match = Task.Run(async () =>
                {
                    await socket.ConnectAsync(await client.AuthenticateDeviceAsync(Guid.NewGuid().ToString()));
                    return await socket.JoinMatchAsync(args[1]);
                }).Result;
                string me = match.Self.SessionId;

                Click("PlayDodge");
                Assert.Equal("DodgeGame", GameHost.Scene());
                Assert.True(Until(() => GameHost.Find("Opponent") != null), "the other session was not spawned");
                GameHost.Wait(0.1f);
                Assert.True(SpinWait.SpinUntil(() => Has(states, 10, "playerId", me) && Has(states, 11, "step", "0") && Has(states, 12) && Has(states, 7), 10000),
                    "no spawn, lobby-ready, map or game-time messages");
                Assert.Null(GameHost.Find("SearchPanel"));

                socket.SendMatchStateAsync(match.Id, OpCodes.VelocityAndPosition,
                    new Dictionary<string, string> { ["position.x"] = "3.5", ["position.y"] = "4", ["localeuler.y"] = "0" }.ToJson());
                Assert.True(Until(() => GameHost.Find("RemoteBall").transform.localPosition == new Vector3(3.5f, 4, 0)), "the remote ball did not follow");

                Renderer body = GameHost.Find("Character").GetComponent<Renderer>();
                Assert.True(Engine.RunUntil(() => body.enabled && GameHost.Find("pair0") != null, 20), "the round did not begin");
                // A wave goes out as ball spawn data, under its own op code, not as ball input.
                Assert.True(SpinWait.SpinUntil(() => Has(states, OpCodes.BallSpawn), 5000), "no ball-spawn message");
                Assert.False(Has(states, OpCodes.BallInput), "a wave was sent as ball input");
                Assert.True(Engine.RunUntil(() => !body.enabled, 10), "the opponent was not hit");
                Assert.True(SpinWait.SpinUntil(() => Has(states, 3, "playerId", me), 5000), "no died message");
                Assert.True(Engine.RunUntil(() => body.enabled, 3), "the opponent did not blink back");

                // Paused until past its deadline, the clock still ends the round as it resumes.
                Assert.True(Engine.RunUntil(() => TextOf("Clock") == "5", 60), "the round clock did not run");
                SessionManager.Instance.PauseTimer();
                GameHost.Wait(8);
                SessionManager.Instance.ResumeTimer();
                Assert.True(Engine.RunUntil(() => GameHost.Find("RoundOver") != null, 1), "the round clock did not end");
                Assert.Equal("0", TextOf("Clock"));
                Assert.True(SpinWait.SpinUntil(() => Has(states, 9, "gameEnd", "True"), 5000), "no game-end message");

                Task.Run(() => socket.LeaveMatchAsync(match.Id)).Wait();
                Assert.True(Until(() => GameHost.Find("Opponent") == null), "the leaving session stayed");
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                Task.Run(async () =>
                {
                    if (socket != null) await socket.CloseAsync();
                    ISocket game = Assets.Data<NakamaConnection>("NakamaConnection").Socket;
                    if (game != null) await game.CloseAsync();
                    await server.DisposeAsync();
                }).Wait();
            }
        }

        /// <summary>Runs frames, each followed by a pause of real time so network answers arrive, for up to 10 s of real time.</summary>
        private static bool Until(Func<bool> condition)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > 10) return false;
                Engine.Step();
                Thread.Sleep(10);
            }
            return true;
        }

        private static bool Has(IEnumerable<IMatchState> states, long opCode, string key = null, string value = null) =>
            states.Any(s => s.OpCode == opCode && (key == null ||
                Encoding.UTF8.GetString(s.State).FromJson<Dictionary<string, string>>()[key] == value));
    }
}
