/*
 * Drives the static request, hashing, panel and dictionary helpers through a test scene, with a
 * local HttpListener standing in for the server. Each request goes through Send, which starts the
 * helper's coroutine on scene.pilot and hands back the list passed to its callback. The listener
 * task records the verb, path with query, Authorization header and body of each request so that
 * the order and content of all five calls can be checked once the calls finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class HelperTests
{
    /// <summary>
    /// Binding to port 0 lets the OS pick an unused port; the listener is stopped so the test can
    /// bind that port again or leave it closed.
    /// </summary>
    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>
    /// The callback's list is read straight after StartCoroutine returns, so the result is non-null
    /// only if scene.pilot runs the request to its end inside that call.
    /// </summary>
    static List<object> Send(Scene scene, Func<Action<List<object>>, IEnumerator> request)
    {
        List<object> answer = null;
        scene.pilot.StartCoroutine(request(result => answer = result));
        return answer;
    }

    [Fact]
    public void RequestsSendVerbQueryBodyAndTypedTokenAndCallBackWithResponseFirst()
    {
        using Scene scene = new Scene();
        scene.inventory.bearerInputfield.text = "secret";
        // Setting text does not raise onEndEdit, so the handler is invoked by hand; the "Bearer
        // secret" header asserted below depends on it.
        scene.inventory.bearerInputfield.onEndEdit.Invoke("secret");

        int port = FreePort();
        string url = "http://127.0.0.1:" + port + "/items";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        List<string> seen = new List<string>();
        // The background loop serves exactly five requests, one per call below, and blocks in
        // GetContext between them; each reply names the verb so the callbacks can be told apart.
        Task.Run(() =>
        {
            for (int i = 0; i < 5; i++)
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                seen.Add(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " " + context.Request.Headers["Authorization"] + " " + body);
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("ok " + context.Request.HttpMethod));
                context.Response.Close();
            }
        });

        // The extra list is appended after the response text, and getData entries become the query
        // "?a=1&b=2".
        Assert.Equal(new object[] { "ok GET", "mine" }, Send(scene, done => Helper.ApiRequest(ApiRequestID.GET, url, done, new List<object> { "mine" }, getData: new[] { "a=1", "b=2" })));
        Assert.Equal(new object[] { "ok POST" }, Send(scene, done => Helper.ApiRequest(ApiRequestID.POST, url, done, postData: "{\"n\":1}")));
        Assert.Equal(new object[] { "ok PATCH" }, Send(scene, done => Helper.ApiRequest(ApiRequestID.PATCH, url, done, postData: "{\"n\":2}")));
        Assert.Equal(new object[] { "ok DELETE" }, Send(scene, done => Helper.ApiRequest(ApiRequestID.DELETE, url, done)));
        WWWForm form = new WWWForm();
        form.AddField("name", "part 1");
        // The form body is URL-encoded, so the space in "part 1" arrives as "%20".
        Assert.Equal(new object[] { "ok POST", 7 }, Send(scene, done => Helper.ApiRequestForm(form, url, done, new List<object> { 7 })));

        listener.Stop();
        // GET and DELETE carry no body, which leaves a trailing space in their entries.
        Assert.Equal(new[]
        {
            "GET /items?a=1&b=2 Bearer secret ",
            "POST /items Bearer secret {\"n\":1}",
            "PATCH /items Bearer secret {\"n\":2}",
            "DELETE /items Bearer secret ",
            "POST /items Bearer secret name=part%201",
        }, seen);
    }

    [Fact]
    public void RequestToClosedPortStillCallsBack()
    {
        using Scene scene = new Scene();
        // No listener is started on this port, so the connection is refused.
        string url = "http://127.0.0.1:" + FreePort() + "/items";
        List<object> answer = null;
        string log = Given.Log(() => answer = Send(scene, done => Helper.ApiRequest(ApiRequestID.GET, url, done)));
        // Even on failure the callback gets one empty-string element.
        Assert.Equal(new object[] { "" }, answer);
        Assert.Contains("NetworkError", log);
    }

    [Fact]
    public void Md5PanelSwitchAndMultiKeyDictionary()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "abc");
        // The standard MD5 digest of "abc", in lowercase hex.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Helper.CalculateMD5(path));

        using Scene scene = new Scene();
        GameObject first = new GameObject("First");
        GameObject second = new GameObject("Second");
        second.SetActive(false);
        scene.inventory.currentPanel = first;
        // The current panel is hidden, the new one shown and stored as current.
        Helper.ChangeImageButtonsPanels(second);
        Assert.False(first.activeSelf);
        Assert.True(second.activeSelf);
        Assert.Same(second, scene.inventory.currentPanel);

        MultiKeyDictionary<string, int, string> map = new MultiKeyDictionary<string, int, string>();
        Assert.False(map.ContainsKey("a", 1));
        // Indexing an absent outer key yields an inner dictionary that the assignment fills,
        // without adding the key first.
        map["a"][1] = "x";
        Assert.True(map.ContainsKey("a", 1));
        Assert.False(map.ContainsKey("a", 2));
        Assert.Equal("x", map["a"][1]);
    }
}
