using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class RemoteLogTests : IDisposable
{
    readonly HttpListener http = new HttpListener();
    readonly List<string> got = new List<string>();
    readonly string url;

    public RemoteLogTests()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        http.Prefixes.Add(url);
        http.Start();
        new Thread(() =>
        {
            for (int i = 0; i < 20 && http.IsListening; i++)
            {
                HttpListenerContext context;
                try { context = http.GetContext(); } catch (Exception) { return; }
                lock (got) got.Add(context.Request.Url.PathAndQuery + " " + new StreamReader(context.Request.InputStream).ReadToEnd());
                context.Response.OutputStream.Write("saved"u8);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        Play.Scene("Horde");
        Host.Set(UnityEngine.Object.FindObjectOfType<SendLog>(), "postDataURL", url + "log");
        Host.Set(SendToGoogle.Instance, "BASE_URL", url + "form");
    }

    public void Dispose() => http.Close();

    string[] Forms() { lock (got) return got.Where(r => r.StartsWith("/form ")).ToArray(); }

    [Fact]
    public void SendLogPostsItsLogAndLogsTheReplyOrTheError()
    {
        Host.Step(2);
        Assert.Matches(@"^/log\?var=\S+ action=Horde\+started$", Assert.Single(got));
        Assert.True(Play.Logged("saved"));

        http.Close();
        UnityEngine.Object.FindObjectOfType<SendLog>().SendPlayerAILog();
        Host.Step();
        Assert.Contains(Host.Log, l => l.StartsWith("There was an error saving data: "));
    }

    [Fact]
    public void SetDataPostsTheTwentyFourEntries()
    {
        SendToGoogle.Instance.SetData("Horde", "95.5", "1", "2", "14", "9", "3", "420", "0.4", "30.2", "12.5",
            "10;40", "(1, 0, 2)", "20.1", "8", "(3, 0, 1)", "(3, 0, 1);(5, 0, 2)", "4.5", "2.2", "map?x=1&y=2", "0.38");
        string[] fields = Assert.Single(Forms()).Substring(6).Split('&');
        Assert.Equal(24, fields.Length);
        Assert.Equal("entry.643253983=" + Application.identifier, fields[0]);
        Assert.Equal("entry.1536995864=" + Application.version, fields[1]);
        Assert.Equal("entry.728566669=" + ReadLoadBVC.BVC, fields[2]);
        Assert.Equal("entry.1891192937=Horde", fields[3]);
        Assert.Equal("entry.1043418432=map%3Fx%3D1%26y%3D2", fields[22]);
        Assert.Equal("entry.1856912743=0.38", fields[23]);
    }

    [Fact]
    public void SendsWithinTwoSecondsAreDroppedAndUSendsTheLastStored()
    {
        Host.Press(KeyCode.U);
        Host.Step();
        Host.Run(1.9f);
        SendToGoogle.Instance.SetData("x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x");
        Assert.All(Assert.Single(Forms()).Substring(6).Split('&'), f => Assert.EndsWith("=no+data", f));

        Host.Run(0.2f);
        Host.Press(KeyCode.U);
        Host.Step();
        Assert.Equal(2, Forms().Length);
        Assert.EndsWith("entry.1856912743=x", Forms()[1]);
    }
}
