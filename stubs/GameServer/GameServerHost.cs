using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace GameServer
{
    /// <summary>
    /// A stand-in for the game server, the world servers and the static file server, all at one
    /// HTTPS address on 127.0.0.1 with a self-signed certificate made at the first start. From then until
    /// the process exits, the certificate stands as a root in the current user's Root store, as a local
    /// development certificate is trusted, so the client's own certificate checks pass.
    /// </summary>
    public sealed class GameServerHost : IDisposable
    {
        readonly WebApplication app;

        /// <summary>"https://127.0.0.1:PORT", without a trailing slash.</summary>
        public string BaseUrl { get; }

        /// <summary>The accounts and players' state, for a test to set what no call of its own makes (changes under Store.Gate).</summary>
        public Store Store { get; }

        /// <summary>
        /// The certificate of every server this process starts, trusted until the process exits. One for
        /// all, since .NET caches the trusted roots it has read for some seconds and would miss a root
        /// added for each new server.
        /// </summary>
        public static X509Certificate2 Certificate => certificate.Value;

        static readonly Lazy<X509Certificate2> certificate = new Lazy<X509Certificate2>(MakeTrustedCertificate);

        /// <summary>
        /// In maintenance, as a game server under maintenance, every game request but the version check (/ver, which
        /// only hands out the servers) is answered with status 97 alone, which the client takes to its scene
        /// Maintenance; the static files are still served. The start sets it from its settings file.
        /// </summary>
        public bool Maintenance { get; set; }

        /// <summary>One line per answered request: "METHOD /path STATUS", e.g. "POST /login/start 200".</summary>
        public event Action<string> Requested;

        /// <summary>
        /// Starts the server. With a dataDir, issued accounts and players are kept in a file there
        /// and a later server on the same folder knows them. Port 0 takes a free port.
        /// </summary>
        public static GameServerHost Start(string dataDir = null, int port = 0)
        {
            return new GameServerHost(dataDir, port);
        }

        GameServerHost(string dataDir, int port)
        {
            Store = new Store(dataDir);
            var endpoints = new Endpoints(Store, new StaticFiles());

            // The empty builder reads no settings files or environment variables and logs nothing.
            var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
            builder.Services.AddRoutingCore();
            bool defaultPortFree = PortFree(443);
            builder.WebHost.UseKestrelCore().ConfigureKestrel(kestrel =>
            {
                kestrel.Listen(IPAddress.Loopback, port, listen => listen.UseHttps(Certificate));
                // The client drops the port of the world URL it is given (UrlUtil.ChangeSchemeHttps), so the
                // world server is also reached at HTTPS's default port where that port can be had.
                if (defaultPortFree && port != 443) kestrel.Listen(IPAddress.Loopback, 443, listen => listen.UseHttps(Certificate));
            });
            app = builder.Build();

            app.Use(async (ctx, next) =>
            {
                try
                {
                    await next(ctx);
                }
                catch (Exception) when (!ctx.Response.HasStarted)
                {
                    ctx.Response.StatusCode = StatusCodes.Status500InternalServerError;
                }
                Requested?.Invoke(ctx.Request.Method + " " + ctx.Request.Path + " " + ctx.Response.StatusCode);
            });
            app.Use((ctx, next) => Maintenance && ctx.Request.Path != "/ver" && !ctx.Request.Path.Value.Contains("/asset/android/")
                ? Json.Reply(ctx, new { status = Status.Maintenance })
                : next(ctx));
            endpoints.Map(app);

            app.StartAsync().GetAwaiter().GetResult();
            var addresses = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses;
            BaseUrl = addresses.First(a => !a.EndsWith(":443")).TrimEnd('/');
        }

        /// <summary>Adds the certificate to, or removes it from, the current user's trusted roots.</summary>
        static void Trust(X509Certificate2 certificate, bool trusted)
        {
            using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            using var publicPart = X509CertificateLoader.LoadCertificate(certificate.RawData);
            if (trusted) store.Add(publicPart);
            else store.Remove(publicPart);
        }

        /// <summary>Whether a chain of the certificate builds, that is, whether it stands as a trusted root.</summary>
        static bool Trusted(X509Certificate2 certificate)
        {
            using var chain = new X509Chain();
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            return chain.Build(certificate);
        }

        static bool PortFree(int port)
        {
            try
            {
                var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, port);
                probe.Start();
                probe.Stop();
                return true;
            }
            catch (System.Net.Sockets.SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// RSA 2048, valid from yesterday for a year, for 127.0.0.1 and localhost, able to stand as its
        /// own root (a CA that signs itself), trusted until the process exits. Exported to
        /// PKCS#12 and loaded back, as Kestrel on Linux needs a key it can export.
        /// </summary>
        static X509Certificate2 MakeTrustedCertificate()
        {
            using var rsa = RSA.Create(2048);
            // A subject of its own (a root of another process, or another CN=localhost root left in the store, is
            // then never taken for this one's issuer), and its key identifier, which ties it to itself as its root.
            var request = new CertificateRequest("CN=localhost, O=Game server stand-in " + Guid.NewGuid().ToString("N"), rsa,
                HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(IPAddress.Loopback);
            names.AddDnsName("localhost");
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.KeyCertSign, true));
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            var keyId = new X509SubjectKeyIdentifierExtension(request.PublicKey, false);
            request.CertificateExtensions.Add(keyId);
            request.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromSubjectKeyIdentifier(keyId));
            using var made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
            var certificate = X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pkcs12), null, X509KeyStorageFlags.Exportable);
            Trust(certificate, true);
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => Trust(certificate, false);
            // The trusted roots are read here, once, before the first connections (their handshakes, run at
            // once on several threads, otherwise met the root unread now and then); where .NET's cache of
            // them has not seen the new root yet, this waits for it, 10 s at the most.
            for (int tries = 0; !Trusted(certificate) && tries < 100; tries++) System.Threading.Thread.Sleep(100);
            return certificate;
        }

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }
    }
}
