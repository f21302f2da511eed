// Stand-in for the game's file server: a small HTTP server on 127.0.0.1 that serves the files under
// files/ (the remote settings at Explosions/<platform>/1.1/default/settings.txt) and stores what
// createfile.php?filename=..&data=.. sends into a file of that name under uploads/.
//   dotnet run --project stubs/server -- [port]        (default port 8765)
// The game reaches it when GAME_SERVER_URL=http://127.0.0.1:<port>/ is set.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public sealed class FileServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly string root;

    public string Url { get; private set; }
    public string UploadFolder { get; private set; }

    public FileServer(int port)
    {
        root = Path.Combine(AppContext.BaseDirectory, "files");
        UploadFolder = Path.Combine(root, "..", "uploads");
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            Answer(context);
        }
    }

    private void Answer(HttpListenerContext context)
    {
        string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
        int status = 200;
        string body;
        if (path == "createfile.php")
        {
            string name = Path.GetFileName(context.Request.QueryString["filename"] ?? "");
            if (name.Length == 0) { status = 400; body = "no filename"; }
            else
            {
                Directory.CreateDirectory(UploadFolder);
                File.WriteAllText(Path.Combine(UploadFolder, name), context.Request.QueryString["data"] ?? "");
                body = "saved " + name;
            }
        }
        else
        {
            string file = Path.GetFullPath(Path.Combine(root, path));
            if (file.StartsWith(Path.GetFullPath(root)) && File.Exists(file)) body = File.ReadAllText(file);
            else { status = 404; body = "<Error><Code>NoSuchKey</Code></Error>"; }
        }
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        context.Response.StatusCode = status;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    public void Dispose()
    {
        listener.Close();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
        using (FileServer server = new FileServer(port))
        {
            Console.WriteLine("Serving " + server.root + " at " + server.Url + " (Ctrl+C to stop)");
            Task.Delay(-1).Wait();
        }
    }
}
