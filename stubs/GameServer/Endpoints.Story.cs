using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>
    /// The story scripts: Data/Story/KEY.json and KEY.html, served as the static server's
    /// /d/{hash}.json and /t/{hash}.html, the hash being the one AdvManager computes for the key
    /// (GameDataManager.calcMd5 of the key followed by its suffix). A key with no script gets 404.
    /// </summary>
    sealed partial class Endpoints
    {
        /// <summary>What AdvManager appends to each key before hashing it.</summary>
        const string StorySuffix = "SALT_PLACEHOLDER";

        static readonly Dictionary<string, byte[]> StoryScripts = new[] { ".json", ".html" }
            .SelectMany(extension => StaticFiles.ReadResources("Data/Story/", extension).Select(script => (
                Name: Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(script.Key + StorySuffix))) + extension,
                Text: Encoding.UTF8.GetBytes(script.Value))))
            .ToDictionary(script => script.Name, script => script.Text);

        void MapStory(IEndpointRouteBuilder app)
        {
            app.MapGet("/d/{file}", StoryScript);
            app.MapGet("/t/{file}", StoryScript);
        }

        /// <summary>
        /// AdvManager: GET {url_static}/d/{hash}.json?v=asset_ver (the talk of a scene, "swr_talk_" and the
        /// six-digit scene id; a duty talk, "swr_duty_" and the five-digit conversation id) and
        /// /t/{hash}.html (the strong enemy's line, "swr_powerful_EPISODE_FIELD").
        /// </summary>
        static Task StoryScript(HttpContext ctx)
        {
            string file = (string)ctx.Request.RouteValues["file"];
            bool json = ctx.Request.Path.StartsWithSegments("/d");
            if (!file.EndsWith(json ? ".json" : ".html") || !StoryScripts.TryGetValue(file, out byte[] text))
            {
                ctx.Response.StatusCode = StatusCodes.Status404NotFound;
                return Task.CompletedTask;
            }
            ctx.Response.ContentType = json ? "application/json; charset=utf-8" : "text/html; charset=utf-8";
            return ctx.Response.Body.WriteAsync(text).AsTask();
        }
    }
}
