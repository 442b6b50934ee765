/*
 * Points SendLog and SendToGoogle at a local HttpListener and checks what they post. It covers
 * SendLog's body and its logged reply or error, the 24 form entries SetData sends in order, and
 * the dropping of sends made within two seconds. The constructor takes a free port and starts a
 * background thread that records each request's path and body in got. It then loads Horde and
 * rewrites both target URLs through Host.Set. Dispose closes the listener, which makes GetContext
 * throw, and the thread then returns.
 */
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
        // Binding port 0 makes the OS choose a free port; the probe is stopped so HttpListener can
        // take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        http.Prefixes.Add(url);
        http.Start();
        new Thread(() =>
        {
            // Serves at most 20 requests and stops as soon as the listener is closed.
            for (int i = 0; i < 20 && http.IsListening; i++)
            {
                HttpListenerContext context;
                try { context = http.GetContext(); } catch (Exception) { return; }
                // got is read by the test thread too, so every access is under its lock.
                lock (got) got.Add(context.Request.Url.PathAndQuery + " " + new StreamReader(context.Request.InputStream).ReadToEnd());
                // Every request is answered "saved", which SendLog is expected to write to the
                // log.
                context.Response.OutputStream.Write("saved"u8);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        Play.Scene("Horde");
        Host.Set(UnityEngine.Object.FindObjectOfType<SendLog>(), "postDataURL", url + "log");
        Host.Set(SendToGoogle.Instance, "BASE_URL", url + "form");
    }

    public void Dispose() => http.Close();

    /// <summary>
    /// Form posts are stored as "/form " plus the body, which is why callers cut the first six
    /// characters.
    /// </summary>
    string[] Forms() { lock (got) return got.Where(r => r.StartsWith("/form ")).ToArray(); }

    [Fact]
    public void SendLogPostsItsLogAndLogsTheReplyOrTheError()
    {
        Host.Step(2);
        // After two steps the single post must go to /log with a var query value and the body
        // action=Horde+started.
        Assert.Matches(@"^/log\?var=\S+ action=Horde\+started$", Assert.Single(got));
        Assert.True(Play.Logged("saved"));

        // With the listener closed the next post fails, and SendPlayerAILog must log the error
        // message.
        http.Close();
        UnityEngine.Object.FindObjectOfType<SendLog>().SendPlayerAILog();
        Host.Step();
        Assert.Contains(Host.Log, l => l.StartsWith("There was an error saving data: "));
    }

    [Fact]
    public void SetDataPostsTheTwentyFourEntriesInOrder()
    {
        string[] ids = { "643253983", "1536995864", "728566669", "1891192937", "273792491", "940789225", "1285771376", "1112704049",
            "751195323", "1485494873", "1709031375", "464646996", "1428747630", "48208257", "149706360", "1962661042", "260279047",
            "1016256643", "611810427", "2089447108", "1097706292", "1118889163", "1043418432", "1856912743" };
        string[] values = { Application.identifier, Application.version, ReadLoadBVC.BVC, "Horde", "95.5", "1", "2", "14", "9", "3", "420", "0.4",
            "30.2", "12.5", "10;40", "(1, 0, 2)", "20.1", "8", "(3, 0, 1)", "(3, 0, 1);(5, 0, 2)", "4.5", "2.2", "map?x=1&y=2", "0.38" };
        // Invokes SetData by reflection with the last 21 values. The form must begin with the
        // three fields from Application and ReadLoadBVC, then carry all 21 in order, each
        // URL-encoded.
        typeof(SendToGoogle).GetMethod("SetData").Invoke(SendToGoogle.Instance, values.Skip(3).ToArray<object>());
        // Encoding keeps a value like map?x=1&y=2 from adding '&' separators, so the split still
        // yields one field per id.
        Assert.Equal(ids.Select((id, i) => "entry." + id + "=" + WebUtility.UrlEncode(values[i])), Assert.Single(Forms()).Substring(6).Split('&'));
    }

    [Fact]
    public void SendsWithinTwoSecondsAreDroppedAndUSendsTheLastStored()
    {
        // U sends the stored data; nothing has been stored yet, so every field must read "no
        // data".
        Host.Press(KeyCode.U);
        Host.Step();
        Host.Run(1.9f);
        // This call comes 1.9 s after the U send, so it is dropped and only the first form is
        // recorded.
        SendToGoogle.Instance.SetData("x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x", "x");
        Assert.All(Assert.Single(Forms()).Substring(6).Split('&'), f => Assert.EndsWith("=no+data", f));

        // At 2.1 s after the first send, U resends the last stored data, which is the dropped
        // call's values ending in x.
        Host.Run(0.2f);
        Host.Press(KeyCode.U);
        Host.Step();
        Assert.Equal(2, Forms().Length);
        Assert.EndsWith("entry.1856912743=x", Forms()[1]);
    }
}
