/*
 * Boots the client against the test server and checks where each start-up path ends: the loaded
 * scenes, the logged requests (as "METHOD path status" strings) and the values saved through
 * GameDataManager. Each test sets up its case first (saved account values, an extra trusted root,
 * the server's maintenance flag, taps on the start screen), then boots and asserts on the outcome.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine.EventSystems;
using Xunit;
using LoadedScenes = UnityEngine.SceneManagement.SceneManager;

namespace Tests
{
    public class BootTests : ServerTest
    {
        [Fact]
        public void NewPlayerGetsAGuestAccountLogsInAndReachesTheNextScene()
        {
            // With nothing saved beforehand, boot takes the guest path: the client creates an
            // account with /sp/guest and then logs in with it.
            Boot();

            Assert.Equal(new[] { "World" }, LoadedScenes.LoadedScenes);
            Assert.Contains("POST /sp/guest 200", Requests);
            Assert.Contains("GET /login/sp/ 200", Requests);
            // The new guest account is kept locally, so a later boot can log in with it instead of
            // creating another.
            Assert.Equal("Guest", GameDataManager.Load<string>("PlayType"));
            Assert.NotEmpty(GameDataManager.Load<string>("passwd"));
        }

        [Fact]
        public void RegisteredPlayerLogsIntoItsWorldAndStartsTheGame()
        {
            var scene = BootRegistered();

            Assert.Contains("POST /login/sp/ 200", Requests);
            Assert.Contains("POST /login/start 200", Requests);
            Assert.True(Player.isGamePlay);
            // The id the boot code records as the playing user must match the one its auth step
            // received.
            Assert.Equal(scene.Auth.UserId, TORVATRA.Game.Touken.Boot.Auth.playingUserId);
        }

        [Fact]
        public void SavedAccountWithAWrongPasswordEndsOnTheErrorScene()
        {
            // A saved guest account whose password the server rejects.
            GameDataManager.Save("PlayType", "Guest");
            GameDataManager.Save("sp_id", "100000001");
            GameDataManager.Save("passwd", "wrong");

            var scene = Boot();

            Assert.Equal(new[] { "Error" }, LoadedScenes.LoadedScenes);
            Assert.True(scene.Auth.HasError);
            // A failed login ends on the Error scene and does not fall back to creating a fresh
            // guest account.
            Assert.DoesNotContain(Requests, r => r.Contains("/sp/guest"));
        }

        [Fact]
        public void BootReachesTheNextSceneWithAnotherLocalhostRootTrusted()
        {
            // Another CN=localhost root, as a development certificate or a killed stand-in leaves one, read by .NET before the boot.
            using var rsa = RSA.Create(2048);
            var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            // Marks it as a certificate authority with no path length limit, and flags the
            // extension as critical.
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            // Its key identifiers, as such roots carry them: .NET on OpenSSL 3.0.19 trusts no root of the store without them.
            var keyId = new X509SubjectKeyIdentifierExtension(request.PublicKey, false);
            request.CertificateExtensions.Add(keyId);
            request.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromSubjectKeyIdentifier(keyId));
            // The validity starts a day back, so the certificate is already valid when the chain
            // is built.
            using var other = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
            using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            // ReadWrite is needed both for the Add here and for the Remove in the finally block.
            store.Open(OpenFlags.ReadWrite);
            store.Add(other);
            try
            {
                using var chain = new X509Chain();
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                // Waits until .NET builds a chain for the new root, so it is already trusted when
                // the boot's own requests run.
                Assert.True(Scene.RunUntil(() => chain.Build(other)));

                Boot();

                Assert.Equal(new[] { "World" }, LoadedScenes.LoadedScenes);
            }
            finally
            {
                // Removing the root keeps the user's store as it was for the other tests.
                store.Remove(other);
            }
        }

        [Fact]
        public void ANewInstallsTakeoverButtonOpensTheLinkage()
        {
            var scene = StartBoot();
            Assert.True(Scene.RunUntil(() => scene.GameSettingView.activeInHierarchy));
            // The consent toggle is ticked first; the takeover button is expected to become
            // interactable only after it.
            SimulatedInput.Tap(scene.Boot.ConsentCheckTg.gameObject);
            // As a person taps it: once the splash's fade is off the screen.
            Assert.True(Scene.RunUntil(() => scene.Boot.HostPlayBt.interactable
                && !global::SceneManager.Instance.Mask.activeSelf));

            SimulatedInput.Tap(scene.Boot.HostPlayBt.gameObject);

            // Waits for the first scene load, then requires that scene to be Linkage and nothing
            // else.
            Assert.True(Scene.RunUntil(() => LoadedScenes.LoadedScenes.Count > 0));
            Assert.Equal(new[] { "Linkage" }, LoadedScenes.LoadedScenes);
            Assert.DoesNotContain(Requests, r => r.Contains("/sp/guest"));
        }

        [Fact]
        public void ABootAgainstTheServerInMaintenanceReachesTheMaintenanceScene()
        {
            Server.Maintenance = true;

            Boot();

            Assert.Equal(new[] { "Maintenance" }, LoadedScenes.LoadedScenes);
            // Even in maintenance, the version check gets a 200 reply.
            Assert.Contains("POST /ver 200", Requests);
        }
    }
}
