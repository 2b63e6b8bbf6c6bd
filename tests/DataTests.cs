/*
 * Checks that PieceData turns its row arrays into a two-dimensional grid, and that WebManager
 * passes downloaded JSON and images to callbacks, with null on an error. Serve starts a local HTTP
 * listener that answers a fixed number of requests. Web loads the "Web" scene, adds a WebManager
 * and starts play. RunUntil then steps frames until both callbacks have fired or time runs out.
 * Each web test sends a failing request first and a good one second.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BELMEZA;
using LitJson;
using UnityEngine;
using Xunit;

public class DataTests : SceneTest
{
    [Fact]
    public void PieceDataCopiesCellsAndCountsZeros()
    {
        var data = new PieceData
        {
            gridXSize = 2,
            newYSixeOFArray = 3,
            cells = new[] { new PieceData.CellRow { row = new[] { 0, 1, 0 } }, new PieceData.CellRow { row = new[] { 2, 0, 3 } } },
        };

        // Entry [i, j] of the result is cells[i].row[j], so two rows of three give a 2 by 3 array.
        Assert.Equal(new[,] { { 0, 1, 0 }, { 2, 0, 3 } }, data.GetCells());
        Assert.Equal(3, data.GetCountActiveCells());
    }

    /// <summary>A server of the test's own on 127.0.0.1 that answers each path once, then stops.</summary>
    static string Serve(int requests, Func<string, (int, byte[])> answer)
    {
        // Listening on port 0 lets the system pick a free port; the listener is stopped once its
        // port is read so that HttpListener can take that port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string prefix = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
        free.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        // GetContext blocks, so requests are served on a background task while the test thread
        // keeps running frames.
        System.Threading.Tasks.Task.Run(() =>
        {
            // Exactly this many requests are served before the listener stops; if fewer arrive,
            // the task stays blocked on GetContext.
            for (int i = 0; i < requests; i++)
            {
                HttpListenerContext context = listener.GetContext();
                (int status, byte[] body) = answer(context.Request.Url.AbsolutePath);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(body);
                // Closing the response sends the status and body and ends the request, which lets
                // the client's download finish.
                context.Response.Close();
            }
            listener.Stop();
        });
        return prefix;
    }

    static WebManager Web()
    {
        // The component is added after the scene loads and before play begins, so it is in place
        // when the first frame runs.
        Engine.Load("Web");
        WebManager web = new GameObject("WebManager").AddComponent<WebManager>();
        Engine.Play();
        return web;
    }

    /// <summary>Runs frames until done, or for at most that many milliseconds of the wall clock.</summary>
    static void RunUntil(Func<bool> done, int milliseconds = 5000)
    {
        // done is checked before each frame, and the 1 ms sleep gives the server task time between
        // frames; on timeout it just returns, and the asserts that follow report the failure.
        for (var clock = Stopwatch.StartNew(); !done() && clock.ElapsedMilliseconds < milliseconds; System.Threading.Thread.Sleep(1))
            Engine.Frame();
    }

    [Fact]
    public void HttpGetHandsOnParsedJsonAndNullOnAnError()
    {
        string url = Serve(2, path => path == "/level" ? (200, Encoding.UTF8.GetBytes("{\"level\": 3, \"name\": \"one\"}")) : (404, new byte[0]));
        WebManager web = Web();
        // failed starts non-null so the wait can tell when the error callback has set it to null.
        JsonData data = null, failed = new JsonData();

        // Serve answers any path other than /level with 404 and an empty body.
        web.httpGet(url + "missing", reply => failed = reply);
        web.httpGet(url + "level", reply => data = reply);
        RunUntil(() => data != null && failed == null);

        Assert.Equal(3, (int)data["level"]);
        Assert.Equal("one", (string)data["name"]);
        Assert.Null(failed);
    }

    [Fact]
    public void LoadUrlImgHandsOnTheDownloadedTextureAndNullOnAnError()
    {
        byte[] image = { 137, 80, 78, 71, 1, 2, 3 };
        string url = Serve(2, path => path == "/image.png" ? (200, image) : (404, new byte[0]));
        WebManager web = Web();
        Texture2D texture = null, failed = null;
        // failed is null both before and after the error callback, so answered records that the
        // callback ran.
        bool answered = false;

        web.loadURLImg(url + "missing.png", loaded => (failed, answered) = (loaded, true));
        web.loadURLImg(url + "image.png", loaded => texture = loaded);
        RunUntil(() => texture != null && answered);

        // The texture's raw data must be the served bytes, unchanged.
        Assert.Equal(image, texture.GetRawTextureData());
        Assert.Null(failed);
    }
}
