// Stand-in for the sign-in service: listens on a loopback port and is reached as the game's HTTP
// proxy. It answers the login post with {"result":"1"} when the name and password match one of
// the accounts it was started with (name=password arguments), else {"result":"0"}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

public static class LoginServer
{
    public static void Main(string[] args)
    {
        var accounts = new Dictionary<string, string>();
        for (int i = 1; i < args.Length; i++)
        {
            string[] pair = args[i].Split('=', 2);
            accounts[pair[0]] = pair[1];
        }
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("sign-in stand-in on 127.0.0.1:" + args[0]);
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                try
                {
                    Answer(client.GetStream(), accounts);
                }
                catch (Exception e)
                {
                    Console.WriteLine("bad request: " + e.Message);
                }
            }
        }
    }

    static void Answer(Stream stream, Dictionary<string, string> accounts)
    {
        var head = new List<byte>();
        while (head.Count < 4 || Encoding.ASCII.GetString(head.GetRange(head.Count - 4, 4).ToArray()) != "\r\n\r\n")
        {
            int b = stream.ReadByte();
            if (b < 0) return;
            head.Add((byte)b);
        }
        string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
        int length = 0;
        foreach (string line in lines)
        {
            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
        }
        byte[] body = new byte[length];
        for (int read = 0; read < length; ) read += stream.Read(body, read, length - read);

        string target = lines[0].Split(' ')[1];
        string path = target.StartsWith("http") ? new Uri(target).AbsolutePath : target;
        string status = "200 OK", reply = "";
        if (path != "/mc/userController/login")
        {
            status = "404 Not Found";
        }
        else
        {
            JsonElement json = JsonDocument.Parse(body).RootElement;
            string name = json.GetProperty("userName").GetString(), password = json.GetProperty("password").GetString();
            bool ok = accounts.TryGetValue(name, out string known) && known == password;
            reply = ok ? "{\"result\":\"1\"}" : "{\"result\":\"0\"}";
            Console.WriteLine("login " + name + ": " + (ok ? "accepted" : "refused"));
        }
        byte[] content = Encoding.UTF8.GetBytes(reply);
        byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
        stream.Write(header, 0, header.Length);
        stream.Write(content, 0, content.Length);
    }
}
