/*
 * Runs the site once for a whole test collection. It picks two free loopback ports and starts
 * serve.sh with them as PORT and FCGI_PORT. It then polls until Doc/api.htm answers, and kills the
 * process on Dispose. Test classes call Get, Json and Post through the shared HttpClient, make
 * unique user names with NewName, and check image sizes with JpegSize.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Xunit;

namespace ObvaVik.WebAPI.Tests
{
    /// <summary>
    /// Starts serve.sh on free loopback ports, waits until the site answers, and ends it after the tests.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// Walks up from the test binary folder to the first folder holding serve.sh, and every
        /// file path in the tests is built from it.
        /// </summary>
        public static readonly string Root = FindRoot();

        private readonly Process serve;

        public readonly HttpClient Client;

        public SiteFixture()
        {
            // Port 0 lets the system pick a free port. Both listeners stay open until both ports
            // are read, so they cannot receive the same port, and both are stopped before serve.sh
            // starts so it can bind them.
            TcpListener[] listeners = { new TcpListener(IPAddress.Loopback, 0), new TcpListener(IPAddress.Loopback, 0) };
            foreach (TcpListener listener in listeners)
            {
                listener.Start();
            }
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(Root, "serve.sh")) { RedirectStandardOutput = true, RedirectStandardError = true };
            info.Environment["PORT"] = ((IPEndPoint)listeners[0].LocalEndpoint).Port.ToString();
            info.Environment["FCGI_PORT"] = ((IPEndPoint)listeners[1].LocalEndpoint).Port.ToString();
            Client = new HttpClient { BaseAddress = new Uri(string.Format("http://127.0.0.1:{0}/", info.Environment["PORT"])) };
            foreach (TcpListener listener in listeners)
            {
                listener.Stop();
            }
            serve = Process.Start(info);
            // Output and error are read and dropped, so the child never stalls on a full pipe.
            serve.OutputDataReceived += (s, e) => { };
            serve.ErrorDataReceived += (s, e) => { };
            serve.BeginOutputReadLine();
            serve.BeginErrorReadLine();
            // Polls every half second for up to 240 tries, about two minutes. .Result wraps a
            // refused connection in AggregateException, which here just means the site is not up
            // yet.
            for (int i = 0; i < 240; i++)
            {
                try
                {
                    if (Client.GetAsync("Doc/api.htm").Result.IsSuccessStatusCode)
                    {
                        return;
                    }
                }
                catch (AggregateException)
                {
                }
                Thread.Sleep(500);
            }
            // Kills the process before throwing, because a constructor that throws leaves no
            // fixture to dispose.
            Dispose();
            throw new TimeoutException("serve.sh did not answer");
        }

        public string Get(string pathAndQuery)
        {
            // GetStringAsync throws on a non-success status, so a failing page fails the test at
            // once.
            return Client.GetStringAsync(pathAndQuery).Result;
        }

        public JsonElement Json(string pathAndQuery)
        {
            // An empty body throws here, so tests that expect no answer use Get instead.
            return JsonDocument.Parse(Get(pathAndQuery)).RootElement;
        }

        public string Post(string pathAndQuery, byte[] body)
        {
            // Returns the body whatever the status code is, so failure answers such as F: can be
            // checked.
            return Client.PostAsync(pathAndQuery, new ByteArrayContent(body)).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// A user name that no earlier run has used.
        /// </summary>
        public static string NewName(string name)
        {
            // Appends the current UTC tick count to name, which rises every 100 nanoseconds.
            return name + DateTime.UtcNow.Ticks;
        }

        /// <summary>
        /// Registers a new user with password pw and e-mail {name}@example.org.
        /// </summary>
        public string Register(string name)
        {
            string userName = NewName(name);
            Assert.Equal("T", Get(string.Format("Register.aspx?UserName={0}&Password=pw&Email={0}@example.org", userName)));
            return userName;
        }

        /// <summary>
        /// Width and height of a JPEG file, read from its SOF marker.
        /// </summary>
        public static int[] JpegSize(string path)
        {
            byte[] b = File.ReadAllBytes(path);
            int i = 2;
            // Starting after the two-byte SOI marker, skips whole segments by their two-byte
            // big-endian length until the marker byte is SOF0 to SOF3. For example, a segment at i
            // = 2 with length 16 moves i to 20.
            while (b[i + 1] < 0xC0 || b[i + 1] > 0xC3)
            {
                i += 2 + (b[i + 2] << 8 | b[i + 3]);
            }
            // In the SOF segment the height sits at offsets 5 and 6 and the width at 7 and 8, so
            // the array holds width first, then height.
            return new[] { b[i + 7] << 8 | b[i + 8], b[i + 5] << 8 | b[i + 6] };
        }

        public void Dispose()
        {
            // kill sends the default SIGTERM to serve.sh, and the fixture then waits up to 20
            // seconds for it to exit.
            Process.Start("kill", serve.Id.ToString()).WaitForExit();
            serve.WaitForExit(20000);
        }

        private static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "serve.sh")))
            {
                // If no folder up to the root holds serve.sh, GetDirectoryName returns null and
                // Path.Combine throws, which ends the loop.
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }
    }

    /// <summary>
    /// Every class marked with Collection("Site") shares one SiteFixture, built before the first of
    /// them runs and disposed after the last.
    /// </summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
