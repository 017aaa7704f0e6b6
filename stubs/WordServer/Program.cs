// Stand-in for the game's word server, on 127.0.0.1. Usage: WordServer PORT DATA_FOLDER, with the
// setting WORDGAME_KEY holding the key that signs challenge words. Under .../Skript/ it answers:
//   addword.php / removeword.php ?lang=English&word=w&hash=md5(w + key): the word (lowercase)
//     goes into DATA/dictionary/english/in.txt (add) or out.txt (remove) and leaves the other;
//   dictionary/<language>/in.txt and out.txt: those lists, one word a line;
//   version.txt: the published major version, DATA/version.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

static class WordServer
{
    static string data;
    static string key;

    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: WordServer PORT DATA_FOLDER");
            return 2;
        }
        data = args[1];
        key = Environment.GetEnvironmentVariable("WORDGAME_KEY") ?? "";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
        listener.Start();
        Console.WriteLine("word server listening on http://127.0.0.1:" + args[0]);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            int status = 200;
            string body;
            try
            {
                body = Answer(context.Request, ref status);
            }
            catch (Exception e)
            {
                status = 500;
                body = e.Message;
            }
            Console.WriteLine(status + " " + context.Request.RawUrl);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    static string Answer(HttpListenerRequest request, ref int status)
    {
        string path = request.Url.AbsolutePath;
        string[] parts = path.Trim('/').Split('/');
        if (path.EndsWith("/version.txt"))
            return File.ReadAllText(Path.Combine(data, "version.txt"));
        if (parts.Length >= 3 && parts[parts.Length - 3] == "dictionary" && Name(parts[parts.Length - 2]) && (parts[parts.Length - 1] == "in.txt" || parts[parts.Length - 1] == "out.txt"))
        {
            string file = Path.Combine(data, "dictionary", parts[parts.Length - 2], parts[parts.Length - 1]);
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }
        bool add = path.EndsWith("/addword.php");
        if (add || path.EndsWith("/removeword.php"))
        {
            string lang = request.QueryString["lang"] ?? "", word = request.QueryString["word"] ?? "", hash = request.QueryString["hash"] ?? "";
            if (!Name(lang) || word == "" || hash != Md5(word + key))
            {
                status = 403;
                return "refused";
            }
            string folder = Path.Combine(data, "dictionary", lang.ToLowerInvariant());
            Directory.CreateDirectory(folder);
            word = word.ToLowerInvariant();
            Write(Path.Combine(folder, add ? "in.txt" : "out.txt"), word, true);
            Write(Path.Combine(folder, add ? "out.txt" : "in.txt"), word, false);
            return "ok";
        }
        status = 404;
        return "not found";
    }

    static bool Name(string s) => s.Length > 0 && s.All(char.IsLetter);

    static string Md5(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();

    static void Write(string file, string word, bool present)
    {
        List<string> words = File.Exists(file) ? File.ReadAllText(file).Split('\n', StringSplitOptions.RemoveEmptyEntries).ToList() : new List<string>();
        words.Remove(word);
        if (present)
            words.Add(word);
        File.WriteAllText(file, string.Concat(words.Select(w => w + "\n")));
    }
}
