/*
 * Base for integration tests that boot the real Program in one shared WebApplicationFactory and
 * post JSON to protocol routes. Tests run one at a time because they share the Statics contexts.
 * Helpers sign up a user with a fresh random mail, gunzip base64 payloads, and read a file from
 * the main branch of the git directory in Statics.remoteUrl.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Text;
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

// Statics 를 공유하므로 한 번에 하나씩
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Server.Tests;

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<WebApplicationFactory<Program>>
{
}

/// <summary>
/// Program.cs 그대로 띄운 서버 (엑셀 패치 포함) 에 요청
/// </summary>
[Collection("server")]
public abstract class ServerTest
{
    protected readonly HttpClient client;

    protected ServerTest(WebApplicationFactory<Program> factory)
    {
        client = factory.CreateClient();
    }

    protected JObject Post(int protocol, string json)
    {
        // Blocks on Result; every reply, errors included, is parsed as a JSON object.
        var response = client.PostAsync("/" + protocol, new StringContent(json)).Result;
        return JObject.Parse(response.Content.ReadAsStringAsync().Result);
    }

    protected JObject Post(int protocol, object body)
    {
        return Post(protocol, JsonConvert.SerializeObject(body));
    }

    protected JObject SignUp()
    {
        return Post(101, new { mail = Guid.NewGuid() + "@test", uuid = "" });
    }

    protected static string Decompress(string data)
    {
        using var gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(data)), CompressionMode.Decompress);
        return new StreamReader(gzip, Encoding.UTF8).ReadToEnd();
    }

    protected static string RemoteFile(string path)
    {
        // Only stdout is captured, so a path git can't show yields an empty string.
        var git = Process.Start(new ProcessStartInfo("git", $"--git-dir \"{Server.System.Statics.remoteUrl}\" show main:{path}") { RedirectStandardOutput = true })!;
        var output = git.StandardOutput.ReadToEnd();
        git.WaitForExit();
        return output;
    }
}
